/*
 * Pause popup with menu and resume buttons, each closing the popup and then setting Gamelogic's
 * state. Init must be called explicitly to register the handlers and make Escape resume.
 */
using UnityEngine;

public class PauseGUI : GUIPopup
{
	public UIButton btn_menu;
	public UIButton btn_resume;

	public SpriteText lbl_pause_title;


	public void Init()
	{
		InitBackButton(Resume);
		InitButtons();
		PositionThis();
	}
	
	#region Init
	private void InitButtons()
	{
		btn_menu.SetInputDelegate(OnBtn_Menu_Input);
		btn_resume.SetInputDelegate(OnBtn_Resume_Input);
	}
	
	private void PositionThis()
	{
		// Half the screen width; the menu button goes a quarter width left of centre, resume a
		// quarter right.
		float screenWidth = GfxSettings.Instance().GetScreenWidth() / 2;

		Vector3 pos = btn_menu.transform.localPosition;
		pos.x = -screenWidth * 0.5f;
		btn_menu.transform.position = pos;

		pos = btn_resume.transform.localPosition;
		pos.x = screenWidth * 0.5f;
		btn_resume.transform.position = pos;
	}
	#endregion //Init
	
	#region Button input handlers
	private void OnBtn_Menu_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				SoundManager.PlayButtonTapSound();

				CGame.popupLayer.ClosePauseGUI();
				// The popup is closed before the state changes, here to Menu and in Resume to
				// Ingame.
				Gamelogic.instance.State = eGamelogicState.Menu;

				break;
		}
	}

	private void OnBtn_Resume_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				Resume();

				break;
		}
	}

	/// <summary>
	/// Shared by the resume button and Escape.
	/// </summary>
	private void Resume()
	{
		SoundManager.PlayButtonTapSound();

		CGame.popupLayer.ClosePauseGUI();
		Gamelogic.instance.State = eGamelogicState.Ingame;
	}
	#endregion // Button input handlers	
}
