using UnityEngine;

public abstract class GUIPopup : GUILayer
{
	public Renderer blackGUI;

	/// <summary>
	/// Shows a dark, 70% opaque backdrop stretched over the whole screen just behind the popup.
	/// </summary>
	protected void BlackGUIBehind()
	{
		blackGUI.gameObject.SetActive(true);
		blackGUI.transform.localPosition = new Vector3(0f, 0f, 1f);
		blackGUI.transform.localScale = new Vector3(GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight(), 1f);
		blackGUI.material.color = new Color(0f, 0f, 0f, 0.7f);
	}
}
