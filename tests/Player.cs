using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's commands as a player would, and keeps what it prints.
/// </summary>
static class Player
{
	public static StringWriter Output;

	public static Gamelogic Logic { get { return Gamelogic.instance; } }

	/// <summary>
	/// A fresh launch on a fresh install; tutorialPlayed stands for a player who has finished it before.
	/// </summary>
	public static void Start(bool tutorialPlayed)
	{
		Output = new StringWriter();
		Console.SetOut(Output);
		PlayerPrefs.DeleteAll();
		User.IsTutorialPlayed = tutorialPlayed;
		ResultsGUI.counter = 0;
		typeof(ResultsGUI).GetField("usedContinue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Program.Start();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.True(Program.Do(command), command);
	}

	public static void Play()
	{
		Do("wait 1.8", "tap btnPlay");
	}

	public static string Rounded(Vector3 v)
	{
		return string.Format("{0:0.0} {1:0.0} {2:0.0}", v.x, v.y, v.z);
	}

	public static string Lanes()
	{
		return string.Concat(Enumerable.Range(0, 3).Select(i => ".RGB"[(int)Logic.player.GetBotType(i)]));
	}

	/// <summary>
	/// Runs frames until the condition holds, failing after a minute of play.
	/// </summary>
	public static void Until(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 60 * 30, "timed out at " + Program.Describe());
			Program.Frames(1);
		}
	}

	/// <summary>
	/// Plays on, swapping the pair that brings the next coloured row's lanes right, until the condition holds.
	/// </summary>
	public static void AutoPlayUntil(Func<bool> condition)
	{
		Steer(true, condition);
	}

	/// <summary>
	/// Swaps while the next coloured row fits, until the robots run into one they don't fit.
	/// </summary>
	public static void Die()
	{
		Steer(false, () => Logic.State == eGamelogicState.Results);
	}

	static void Steer(bool fit, Func<bool> condition)
	{
		Until(() =>
		{
			if (condition())
				return true;
			Row row = Logic.mapGenerator.GetColoredRowDataAfterDistance(Logic.distance);
			if (Logic.State == eGamelogicState.Ingame && Logic.swapTo == 0 && row != null && Logic.player.IsMatchPattern(row) != fit)
				Do(!fit || SwapsNeeded(Swap(Lanes(), 0), row, 2) <= SwapsNeeded(Swap(Lanes(), 1), row, 2) ? "tap btnSwapLeft" : "tap btnSwapRight");
			return condition();
		});
	}

	static int SwapsNeeded(string lanes, Row row, int depth)
	{
		if (Enumerable.Range(0, 3).All(i => row.tiles[i].type == eTileType.none || lanes[i] == ".RGB"[(int)row.tiles[i].type]))
			return 0;
		return depth == 0 ? 9 : 1 + Math.Min(SwapsNeeded(Swap(lanes, 0), row, depth - 1), SwapsNeeded(Swap(lanes, 1), row, depth - 1));
	}

	static string Swap(string lanes, int pair)
	{
		return pair == 0 ? "" + lanes[1] + lanes[0] + lanes[2] : "" + lanes[0] + lanes[2] + lanes[1];
	}

	/// <summary>
	/// Runs frames until the robots have just passed a row, so the next is most of a row away.
	/// </summary>
	public static void JustPastRow()
	{
		Until(() => Logic.distance % MapGenerator.ROW_LENGTH < 0.5f);
	}
}
