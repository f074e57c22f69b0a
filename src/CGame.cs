/*
 * Sets up the UI at start: Awake publishes the static instance, creates the popup and menu layers,
 * then resets the game, which closes the HUD.
 */
using UnityEngine;


public class CGame : MonoBehaviour {
	
	public static CGame instance;
	public Camera GUICamera;
	public static PopupLayer popupLayer;
	public static MenuLayer menuLayer;
	public PopupLayer p_PopupLayer;
	public MenuLayer p_MenuLayer;
	
	void Awake () {
		instance = this;
		InitLayers();
		InitGame();
	}
	
	void InitLayers()
	{

		// Position is set before parenting, which keeps world position.
		popupLayer = Instantiate(p_PopupLayer) as PopupLayer;
        popupLayer.transform.localPosition = new Vector3(0,0,-100);
		popupLayer.transform.parent = transform;

		menuLayer = Instantiate(p_MenuLayer) as MenuLayer;
        menuLayer.transform.localPosition = new Vector3(0,0,-1);
		menuLayer.transform.parent = transform;
	
	}
	
	public void InitGame()
	{
		// menuLayer must already exist here, so Awake runs InitLayers first.
		DestroyGame();

	}
	
	public void DestroyGame()
	{
		menuLayer.CloseHUD();
	}

}
