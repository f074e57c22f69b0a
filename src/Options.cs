/*
 * Options popup that toggles the sound and music settings stored on User and returns to the main
 * menu. Each setting has an on and an off button sharing one handler; only the one matching the
 * current setting is active, and a tap flips the setting and refreshes which button shows. Escape
 * and the continue button both run Exit.
 */
using UnityEngine;


public class Options : GUILayer
{
	public UIButton	btnContinue;
	public UIButton btnSoundsOn;
	public UIButton btnSoundsOff;
	public UIButton btnMusicOn;
	public UIButton btnMusicOff;
	public SpriteText lblCredits;


	public void Awake()
	{
		// Makes Escape run Exit through GUILayer.Update.
		InitBackButton(Exit);
		InitLabels();
		SetButtonHandlers();
		InitSoundButtons();
		PositionThis();
	}

	#region Init
	private void InitLabels()
	{
		lblCredits.Text = "Alan NORTH\nBen EASTON\nCarl WESTER\nDan SOUTHBY\nEd GREYFORD\nFrank HILLMAN\nGus BROOKE\nHal MEADOWS\nIan FIELDING";
	}

	private void SetButtonHandlers()
	{
		btnContinue.SetInputDelegate(OnBtn_Continue_Input);
		btnSoundsOn.SetInputDelegate(OnBtn_Sounds_Input);
		btnSoundsOff.SetInputDelegate(OnBtn_Sounds_Input);
		btnMusicOn.SetInputDelegate(OnBtn_Music_Input);
		btnMusicOff.SetInputDelegate(OnBtn_Music_Input);
	}

	private void InitSoundButtons()
	{
		// Exactly one button of each pair is active, matching the stored flag.
		btnSoundsOn.gameObject.SetActive(User.IsSoundEnabled);
		btnSoundsOff.gameObject.SetActive(!User.IsSoundEnabled);

		btnMusicOn.gameObject.SetActive(User.IsMusicEnabled);
		btnMusicOff.gameObject.SetActive(!User.IsMusicEnabled);
	}

	/// <summary>
	/// screenWidth is half the screen, so the sound buttons go a quarter width left of centre and
	/// the music buttons a quarter right; on a 960-wide screen that is x = -240 and 240.
	/// </summary>
	private void PositionThis()
	{
		float screenWidth = GfxSettings.Instance().GetScreenWidth() * 0.5f;

		Vector3 pos = btnSoundsOn.transform.localPosition;
		pos.x = -screenWidth * 0.5f;
		btnSoundsOn.transform.position = pos;

		pos = btnSoundsOff.transform.localPosition;
		pos.x = -screenWidth * 0.5f;
		btnSoundsOff.transform.position = pos;

		pos = btnMusicOn.transform.localPosition;
		pos.x = screenWidth * 0.5f;
		btnMusicOn.transform.position = pos;

		pos = btnMusicOff.transform.localPosition;
		pos.x = screenWidth * 0.5f;
		btnMusicOff.transform.position = pos;
	}
	#endregion //Init

	#region Button input handlers
	private void OnBtn_Continue_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				Exit();

				break;
		}
	}

	private void Exit()
	{
		SoundManager.PlayButtonTapSound();

		// Closes this popup first, then builds a fresh main menu.
		CGame.popupLayer.CloseOptionsGUI();
		CGame.menuLayer.ShowMainMenuGUI();
	}

	private void OnBtn_Sounds_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				// Flips the flag before the refresh so the visible button reflects the new state.
				User.IsSoundEnabled = !User.IsSoundEnabled;

				SoundManager.PlayButtonTapSound();				
				InitSoundButtons();

				break;
		}
	}

	private void OnBtn_Music_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				User.IsMusicEnabled = !User.IsMusicEnabled;
				SoundManager.PlayButtonTapSound();

				// Music is only started when turned on; SetVolume runs in both directions to apply
				// the new setting.
				if (User.IsMusicEnabled)
					SoundManager.instance.PlayMusic(false);

				SoundManager.instance.SetVolume();

				InitSoundButtons();

				break;
		}
	}
	#endregion // Button input handlers
}
