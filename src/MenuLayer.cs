/*
 * Creates HUD and main-menu instances from prefab fields as children of this layer at z = -1. The
 * main menu is destroyed and recreated on every show, while the HUD instance is kept and toggled
 * active unless CloseHUD destroys it.
 */
using UnityEngine;

public class MenuLayer : MonoBehaviour {

	public MainMenuGUI p_MainMenuGUI;
	public HUD p_HUD;

	/// <summary>
	/// Runtime instances, kept out of serialization.
	/// </summary>
	[System.NonSerialized]
	public MainMenuGUI mainMenuGUI;
	[System.NonSerialized]
	public HUD hud;
	
	public void ShowMainMenuGUI()
	{
		CloseMainMenuGUI();

		mainMenuGUI = Instantiate(p_MainMenuGUI) as MainMenuGUI;				
		mainMenuGUI.transform.parent = transform;
		mainMenuGUI.transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	public void CloseMainMenuGUI()
	{
		if (mainMenuGUI != null)
			Destroy(mainMenuGUI.gameObject);

		mainMenuGUI = null;
	}
	
	public void ShowHUD()
	{
		if (hud != null)
			hud.gameObject.SetActive(true);
		else
		{
			hud = Instantiate(p_HUD) as HUD;				
			hud.transform.parent = transform;
			hud.transform.localPosition = new Vector3(0f, 0f, -1f);
		}
	}

	public void CloseHUD()
	{
		if (hud != null)
		{
			Destroy(hud.gameObject);
			hud = null;
		}
	}

	public void HideHUD()
	{
		if (hud != null)
			hud.gameObject.SetActive(false);
	}
}
