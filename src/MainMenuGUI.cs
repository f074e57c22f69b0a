using UnityEngine;


public class MainMenuGUI : GUILayer
{
	public UIButton btnPlay;
	public UIButton btnOptions;


	public void Awake()
	{
		SetButtonHandlers();

		// Play stays hidden until Gamelogic shows it, once the robots' start animation is over.
		btnPlay.gameObject.SetActive(false);
	}

	#region Init
	private void SetButtonHandlers()
	{
		btnPlay.SetInputDelegate(OnBtn_Play_Input);
		btnOptions.SetInputDelegate(OnBtn_Options_Input);
	}
	#endregion //Init

	public void ShowPlayButton(bool show)
	{
		btnPlay.gameObject.SetActive(show);
	}

	#region Button input handlers
	private void OnBtn_Play_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				SoundManager.PlayButtonTapSound();

				User.PlayCount++;
				Gamelogic.instance.State = eGamelogicState.Ingame;

				break;
		}
	}

	/// <summary>
	/// Swaps the main menu for Options; Options.Exit goes back the same way.
	/// </summary>
	private void OnBtn_Options_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				SoundManager.PlayButtonTapSound();

				CGame.menuLayer.CloseMainMenuGUI();
				CGame.popupLayer.ShowOptionsGUI();

				break;
		}
	}
	#endregion // Button input handlers
}
