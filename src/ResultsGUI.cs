/*
 * End-of-run popup showing score, best and stage, with menu, restart and share actions.
 * Init(Results) stores the results, wires the buttons, lays them out and submits the score to two
 * leaderboards. Restart is a continue that resumes from the last stage, granted either directly or
 * through the purchase-success event, which Start subscribes to and OnDestroy unsubscribes from. A
 * static flag records whether a continue was used so the hardcore board only receives scores from
 * runs without one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultsGUI : GUIPopup
{
	public UIButton btn_menu;
	public UIButton btn_restart;
	public UIButton btn_share;

	public SpriteText lbl_score;
	public SpriteText lbl_bestscore;
	public SpriteText lbl_stage;

	private Results _results;

	private Color colorStage;

	/// <summary>
	/// Static, so it is shared across popup instances; set when a continue is granted and cleared
	/// after the next score submission.
	/// </summary>
	private static bool usedContinue = false;

	/// <summary>
	/// Counts results screens across all instances and sets how often the fullscreen ad appears.
	/// </summary>
	public static int counter = 0;
	void Start()
	{
		InitBackButton(BackToMenu);		
		colorStage = lbl_stage.Color;

		PluginManager.iap.OnPurchaseSuccess += OnContinuePurchased;
	}
	
	public void Init(Results results)
	{
		// Shows the ad when counter is 0, 3, 6 and so on, that is on the 1st, 4th and 7th results
		// screen.
		if (counter % 3 == 0)
			PluginManager.ads.ShowFullscreenAd();
		counter++;

		// Must be set before the private Init, which reads _results.Stage for the layout.
		_results = results;

		Init();
		lbl_score.Text = _results.Score + string.Empty;
		lbl_bestscore.Text = _results.Best + string.Empty;

		// A stage of -1 leaves the stage label blank.
		if (_results.Stage == -1)
			lbl_stage.Text = string.Empty;
		else
			lbl_stage.Text = "STAGE " + _results.Stage;

		BlackGUIBehind();
	}

	private void Init()
	{
		btn_menu.SetInputDelegate(OnBtn_Menu_Input);
		btn_restart.SetInputDelegate(OnBtn_Restart_Input);
		btn_share.SetInputDelegate(OnBtn_Share_Input);

		float screenWidth = GfxSettings.Instance().GetScreenWidth() * 0.5f;
		Vector3 pos;
		// Past stage 1 the menu and restart buttons sit a quarter width left and right of centre;
		// otherwise restart is hidden and menu is centred.
		if (_results.Stage > 1)
		{
			pos = btn_menu.transform.localPosition;
			pos.x = -screenWidth * 0.5f;
			btn_menu.transform.position = pos;

			pos = btn_restart.transform.localPosition;
			pos.x = screenWidth * 0.5f;
			btn_restart.transform.position = pos;

			pos = btn_share.transform.localPosition;
			pos.x = 0f;
			btn_share.transform.position = pos;

			pos = lbl_score.transform.localPosition;
			pos.x = 0f;
			lbl_score.transform.position = pos;

			pos = lbl_bestscore.transform.localPosition;
			pos.x = 0f;
			lbl_bestscore.transform.position = pos;

			pos = lbl_stage.transform.localPosition;
			pos.x = 0f;
			lbl_stage.transform.position = pos;
		}
		else
		{
			btn_restart.gameObject.SetActive(false);

			pos = btn_menu.transform.localPosition;
			pos.x = 0f;
			btn_menu.transform.position = pos;

			pos = btn_share.transform.localPosition;
			pos.x = 0f;
			btn_share.transform.position = pos;

			pos = lbl_score.transform.localPosition;
			pos.x = 0f;
			lbl_score.transform.position = pos;

			pos = lbl_bestscore.transform.localPosition;
			pos.x = 0f;
			lbl_bestscore.transform.position = pos;

			pos = lbl_stage.transform.localPosition;
			pos.x = 0f;
			lbl_stage.transform.position = pos;
		}

		PluginManager.social.SubmitScore(eLeaderboard.Distance, Gamelogic.instance.score);
		// The hardcore board only gets the score when no continue was used in this run.
		if (!usedContinue)
			PluginManager.social.SubmitScore(eLeaderboard.Distance_Hardcore, Gamelogic.instance.score);
		// The continue counted for this run only; the next run starts without one.
		usedContinue = false;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
			BackToMenu();

		// animate
		colorStage.a = 0.5f + 0.2f * Mathf.Sin(Time.time * 20f);
		lbl_stage.Color = colorStage;
	}

	#region Button input handlers
	private void OnBtn_Menu_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				BackToMenu();

				break;
		}
	}

	private void OnBtn_Restart_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				SoundManager.PlayButtonTapSound();

				usedContinue = false;
				// A nonzero Continue preference skips the purchase and grants the continue at
				// once; otherwise the purchase flow runs and OnContinuePurchased is reached
				// through OnPurchaseSuccess.
				if (PlayerPrefs.GetInt("Continue", 0) == 0)
				{

					PluginManager.analytics.TrackEvent(eEvent.contshow, new Dictionary<string, string> { { "playcount", User.PlayCount.ToString() } }, false);
					PluginManager.iap.PurchaseProduct(eIAP.Continue);
				}
				else
					OnContinuePurchased(eIAP.Continue);

				break;
		}
	}
	#endregion  //Button input handlers


	private void BackToMenu()
	{
		SoundManager.PlayButtonTapSound();

		CGame.popupLayer.CloseResultsGUI();
		Gamelogic.instance.State = eGamelogicState.Menu;
	}

	/// <summary>
	/// Closes this popup before continuing from the last stage, then marks the run as continued so
	/// the hardcore board skips it.
	/// </summary>
	void OnContinuePurchased(eIAP iap)
	{
		CGame.popupLayer.CloseResultsGUI();
		Gamelogic.instance.ContinueFromLastStage();
		PluginManager.analytics.TrackEvent(eEvent.contpurchased, new Dictionary<string, string> { { "playcount", User.PlayCount.ToString() } }, false);

		usedContinue = true;
	}

	void OnDestroy()
	{
		// Unsubscribing stops a destroyed popup from receiving later purchase events.
		PluginManager.iap.OnPurchaseSuccess -= OnContinuePurchased;
	}

	private void OnBtn_Share_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				SoundManager.PlayButtonTapSound();

				PluginManager.analytics.TrackEvent(eEvent.share, false);

				string link = "https://play.google.com/store/apps/details?id=com.zalderex.rgb";
				// Posts a message with the current score and a store link.
				Facebook.instance.postMessageWithLink("Just scored " + _results.Score.ToString() + " in R.G.B.!", link, "Get it from the Store!", null);

				break;
		}
	}
}
