/*
 * Makes and removes the pause, results and options popups, each a copy of its prefab field, placed
 * under this object at local depth -1. Every Show method calls the matching Close first, and every
 * Close destroys the live copy and sets its reference to null, so a Close can be called again with
 * nothing open. ShowResultsGUI is a coroutine that opens its popup only once the robots'
 * animations have ended.
 */
using UnityEngine;
using System.Collections;

public class PopupLayer : MonoBehaviour {

	public PauseGUI p_PauseGUI;
	public ResultsGUI p_ResultsGUI;
	public Options p_Options;

	/// <summary>
	/// These hold the live copies, null while closed; the p_ fields above are the prefabs they are
	/// copied from.
	/// </summary>
	[System.NonSerialized]
	public PauseGUI pauseGUI;
	[System.NonSerialized]
	public ResultsGUI resultsGUI;
	[System.NonSerialized]
	public Options options;

	#region Pause
	public void ShowPauseGUI()
	{
		// Any existing popup is destroyed first, so at most one instance exists.
		ClosePauseGUI();

		pauseGUI = Instantiate(p_PauseGUI) as PauseGUI;
		pauseGUI.transform.parent = transform;
		pauseGUI.transform.localPosition = new Vector3(0f, 0f, -1f);
		// Init runs only after the copy is parented and placed.
		pauseGUI.Init();
	}

	public void ClosePauseGUI()
	{
		if (pauseGUI != null)
			Destroy(pauseGUI.gameObject);

		pauseGUI = null;
	}
	#endregion // Pause

	#region Results
	/// <summary>
	/// Coroutine: waits until no robot plays an animation any more (their die animation), then
	/// opens the results popup.
	/// </summary>
	public IEnumerator ShowResultsGUI(Results results)
	{
		GameObject[] bots = Gamelogic.instance.player.bots;
		for (int i = 0; i < bots.Length; i++)
		{
			// Robots are waited on in turn, one frame per yield; a robot whose animation ends
			// before the loop reaches it adds no wait.
			while (bots[i].animation.isPlaying)
				yield return 0;
		}

		CloseResultsGUI();

		resultsGUI = Instantiate(p_ResultsGUI) as ResultsGUI;
		resultsGUI.transform.parent = transform;
		resultsGUI.transform.localPosition = new Vector3(0f, 0f, -1f);
		resultsGUI.Init(results);
	}

	public void CloseResultsGUI()
	{
		if (resultsGUI != null)
			Destroy(resultsGUI.gameObject);

		resultsGUI = null;
	}
	#endregion // Results

	#region Options
	public void ShowOptionsGUI()
	{
		CloseOptionsGUI();

		options = Instantiate(p_Options) as Options;
		options.transform.parent = transform;
		options.transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	public void CloseOptionsGUI()
	{
		if (options != null)
			Destroy(options.gameObject);

		options = null;
	}
	#endregion // Options
}
