/*
 * Base for GUI screens that runs a registered back action when Escape is pressed and the subclass
 * reports itself as the top layer.
 */
using UnityEngine;

public abstract class GUILayer : MonoBehaviour
{

	public delegate void dClick();

	//Delegates
	private dClick _click;
	protected bool hasPurchased;

	#region GUI functions
	protected void InitBackButton(dClick click)
	{
		Debug.Log(name);
		// A null argument keeps any handler registered earlier.
		if (click != null)
			_click = click;
	}
	#endregion

	protected virtual bool IsTopLayer()
	{
		return true;
	}

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (_click != null && IsTopLayer())
				_click();
		}
	}
}
