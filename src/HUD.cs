/*
 * Lays out the in-game overlay from half-screen sizes, shows distance and stage, and turns taps on
 * the left and right lower halves of the screen into a swap direction on Gamelogic. Awake wires
 * the button delegates, positions the widgets, writes a score of 0 and hides both the black
 * overlay and the tutorials. The pause button switches the game state, and AnimateBlackness is a
 * coroutine that fades the black overlay out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD : GUILayer
{
	public UIButton btnSwapLeft;
	public UIButton btnSwapRight;
	public UIButton btnPause;

	public SpriteText lblDistance;
	public SpriteText lblStage;

	public Transform vignette;

	public Renderer blackness;

	public GameObject leftTutorial;
	public GameObject rightTutorial;

	/// <summary>
	/// Starts at -1, which no score passed in Awake matches, so the first SetScore(0) still writes
	/// the label.
	/// </summary>
	private int lastScore = -1;

	public void Awake()
	{
		SetButtonHandlers();
		PositionThis();

		SetScore(0);
		blackness.gameObject.SetActive(false);
		HideTutorial();
	}

	#region Init
	private void SetButtonHandlers()
	{
		btnPause.SetInputDelegate(OnBtn_Pause_Input);
		btnSwapLeft.SetInputDelegate(On_SwapLeft_Input);
        btnSwapRight.SetInputDelegate(On_SwapRight_Input);
	}

	/// <summary>
	/// scrW and scrH are half the screen size, with the origin at the centre. On 960x640 each swap
	/// button is 480 wide and 512 tall (80% of the height), centred at x = ±240 and y = -320 + 256
	/// = -64, so its bottom edge sits on the screen's bottom edge.
	/// </summary>
	private void PositionThis()
	{
		float scrW = GfxSettings.Instance().GetScreenWidth() * 0.5f;
		float scrH = GfxSettings.Instance().GetScreenHeight() * 0.5f;

		btnSwapLeft.width = btnSwapRight.width = scrW;
		btnSwapLeft.height = btnSwapRight.height = scrH * 1.6f;


		btnSwapLeft.transform.localPosition = new Vector3(-scrW * 0.5f, -scrH + btnSwapLeft.height * 0.5f, 0);
		btnSwapRight.transform.localPosition = new Vector3(scrW * 0.5f, -scrH + btnSwapRight.height * 0.5f, 0);

		// Pause button and distance label are placed 50 units in from the top corners.
		btnPause.transform.localPosition = new Vector3(scrW - 50, scrH - 50, -1);

		lblDistance.transform.localPosition = new Vector3(-scrW + 20, scrH - 50, -1);
		lblStage.transform.localPosition = new Vector3(0, scrH - 150, -1);

		vignette.transform.localPosition = new Vector3(0, -scrH + 128, -1);
		// The vignette is 256 tall, centred 128 above the bottom edge, and 100 wider than the
		// screen.
		vignette.transform.localScale = new Vector3(scrW * 2 + 100, 256, 1);
	}

	#endregion //Init

	public void SetScore(int score)
	{
		// Skips rebuilding the label when the value is unchanged; negative scores display as 0.
		if (lastScore != score)
		{
			lastScore = score;
			lblDistance.Text = Mathf.Max(score, 0) + string.Empty;
		}
	}

	public void SetStage(int st)
	{
		lblStage.Text = "STAGE " + st;
		lblStage.animation.Play();
	}

	public void ShowTutorial(int t)
	{
		// Only one tutorial shows at a time; calls while either is visible are ignored until
		// HideTutorial.
		if (leftTutorial.activeSelf || rightTutorial.activeSelf)
			return;

		// Values below 2 pick the left tutorial, all others the right.
		if (t < 2)
			leftTutorial.SetActive(true);
		else
			rightTutorial.SetActive(true);
	}

	public void HideTutorial()
	{
		leftTutorial.SetActive(false);
		rightTutorial.SetActive(false);
	}

	public void ShowPause(bool p)
	{
		btnPause.gameObject.SetActive(p);
	}

	#region Button input handlers
	private void OnBtn_Pause_Input(ref POINTER_INFO ptr)
	{
		// Pause reacts to release and tap, while the swap buttons react to tap only.
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				// A button with release disabled ignores the event.
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				Gamelogic.instance.State = eGamelogicState.Pause;

				break;
		}
	}

	private void On_SwapLeft_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				// -1 requests a swap to the left; the right button sets 1.
				Gamelogic.instance.swapTo = -1;
				// The integer Range excludes its upper bound, so about 1 tap in 100 is sent to
				// analytics.
				if (Random.Range(0, 100) == 2)
					PluginManager.analytics.TrackEvent(eEvent.tap, new Dictionary<string, string> { { "type", "tap" } }, false);

				break;

		}
	}

    private void On_SwapRight_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;

				Gamelogic.instance.swapTo = 1;

				if (Random.Range(0, 100) == 2)
					PluginManager.analytics.TrackEvent(eEvent.tap, new Dictionary<string, string> { { "type", "tap" } }, false);

				break;

		}
	}
	#endregion // Button input handlers


	/// <summary>
	/// Starts fully opaque and lowers alpha by 0.7 per second, one step per frame, so the fade
	/// lasts about 1 / 0.7 ≈ 1.43 seconds before the overlay is deactivated again.
	/// </summary>
	public IEnumerator AnimateBlackness()
	{
		blackness.gameObject.SetActive(true);

		Color c = Color.black;
		c.a = 1.0f;

		blackness.material.SetColor("_TintColor", c);

		while (c.a > 0)
		{
			c.a -= Time.deltaTime * 0.7f;
			blackness.material.SetColor("_TintColor", c);

			yield return 0;
		}

		blackness.gameObject.SetActive(false);
	}
}
