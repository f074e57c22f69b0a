/*
 * Each test begins with Player.Start, drives frames through Player.Do commands such as tap, wait,
 * swipe, key and background, and then checks three things: the state in Gamelogic.instance, the
 * screen text from Program.Describe, and the log lines collected in Player.Output. The flag passed
 * to Player.Start selects the first run. As the Play test shows, false begins with the tutorial at
 * difficulty -1 and true begins at difficulty 1. That is why the tutorial tests pass false.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game offers, each played from the start.
/// </summary>
public class FeatureTests
{
	/// <summary>
	/// This is a property rather than a cached field. After a second Player.Start in the same test,
	/// it reads whatever Gamelogic.instance is at that moment.
	/// </summary>
	static Gamelogic Logic { get { return Gamelogic.instance; } }

	[Fact]
	public void Start_ShowsTheMainMenuAndRunsTheMenuTrack()
	{
		Player.Start(true);

		Assert.Equal(eGamelogicState.Menu, Logic.State);
		Assert.Equal("0.0 4.0 10.0", Player.Rounded(Camera.main.transform.localPosition));
		Assert.All(Logic.player.bots, bot => Assert.True(bot.animation.IsPlaying("start")));
		Assert.True(SoundManager.instance.musicSource.isPlaying);
		// The appended newline lets the check pass even when the buttons line ends the
		// description. It requires btnOptions to be the last button listed, so btnPlay is not yet
		// shown.
		Assert.Contains("buttons: btnOptions\n", Program.Describe() + "\n");

		// btnPlay must appear between 1.7 and 1.8 seconds after the start.
		Player.Do("wait 1.7");
		Assert.DoesNotContain("btnPlay", Program.Describe());
		Player.Do("wait 0.1");
		Assert.Contains("btnPlay", Program.Describe());
		Player.Do("wait 2");
		// After 3.8 seconds in all, the distance has reached 11 to 13 while the state is still
		// Menu.
		Assert.InRange(Logic.distance, 11, 13);
		Assert.Equal(eGamelogicState.Menu, Logic.State);
	}

	[Fact]
	public void Play_BlendsTheCameraToTheRunAndStartsTheTutorialThenStageOne()
	{
		Player.Start(false);
		Player.Play();

		Assert.Equal(eGamelogicState.Ingame, Logic.State);
		// A run started after Player.Start(false) begins at difficulty -1 and shows a distance of
		// 0.
		Assert.Equal(-1, Logic.currentDifficulty);
		Assert.Contains("lblDistance=\"0\"", Program.Describe());
		Assert.Equal(1, User.PlayCount);
		Player.Do("wait 2.1");
		Assert.Equal("0.0 6.0 -8.3", Player.Rounded(Camera.main.transform.localPosition));

		// Starting again with true makes the first run begin at difficulty 1.
		Player.Start(true);
		Player.Play();
		Assert.Equal(1, Logic.currentDifficulty);
	}

	[Fact]
	public void Swap_SwapsAPairWithAJumpButNotEarlyNorDuringASwap()
	{
		Player.Start(true);
		Player.Play();
		Player.Do("tap btnSwapLeft", "wait 1");
		// A swap tapped in the first second is ignored, so the lanes stay RGB.
		Assert.Equal("RGB", Player.Lanes());

		Player.Do("wait 2.1");
		Player.JustPastRow();
		// At 3.1 seconds, just past a row, a left swap exchanges the first two lanes (RGB becomes
		// GRB), and the first robot plays one of jump_right_1 to jump_right_3.
		Player.Do("tap btnSwapLeft");
		Assert.Equal("GRB", Player.Lanes());
		Assert.Contains(new[] { 1, 2, 3 }, i => Logic.player.bots[0].animation.IsPlaying("jump_right_" + i));
		// A second tap while that swap is still under way changes nothing.
		Player.Do("tap btnSwapRight");
		Assert.Equal("GRB", Player.Lanes());

		Player.Start(true);
		Player.Play();
		Player.Do("wait 3.1");
		Player.JustPastRow();
		// A right swipe exchanges the right pair instead: RGB becomes RBG.
		Player.Do("swipe right");
		Assert.Equal("RBG", Player.Lanes());
	}

	[Fact]
	public void Rows_AMatchScoresAndAMismatchEndsTheRun()
	{
		Player.Start(true);
		Player.Play();
		Player.Until(() => Logic.score == 1);

		Assert.Contains("lblDistance=\"1\"", Program.Describe());
		Assert.Contains("[sound] plays Game_CorrectTiles_1", Player.Output.ToString());
		// At least one robot's first BotElement must report a beat frequency above zero once a row
		// has scored.
		Assert.Contains(Logic.player.bots, bot => bot.transform.GetComponentsInChildren<BotElement>()[0].lastBeatFreq > 0);

		Player.Die();
		// The row is read after the death, at the distance where the run stopped, and a game-over
		// indicator must stand at its z.
		Row row = Logic.mapGenerator.GetRowAtDistance(Logic.distance);
		Assert.Contains("[sound] plays Game_WrongTiles", Player.Output.ToString());
		Assert.Contains(Logic.player.bots, bot => bot.animation.IsPlaying("die_1") || bot.animation.IsPlaying("die_2"));
		Assert.Contains(Logic.gameOverTileIndicators, indicator => indicator.transform.position.z == row.distance);
		// About 1.6 seconds after the death, the results screen lists btn_menu.
		Player.Do("wait 1.6");
		Assert.Contains("btn_menu", Program.Describe());
	}

	[Fact]
	public void Stages_FollowEachOtherFasterWithTheirMarker()
	{
		Player.Start(true);
		Player.Play();
		Player.AutoPlayUntil(() => Logic.currentDifficulty == 2);

		Assert.Contains("lblStage=\"STAGE 2\"", Program.Describe());
		Assert.Contains("[sound] plays Game_CheckPoint", Player.Output.ToString());
		// The stage marker must stand within 0.01 of the current distance plus stage 2's length in
		// rows times ROW_LENGTH.
		Assert.Contains(Logic.stageIndicator, marker => Math.Abs(marker.position.z - (Logic.distance + Logic.mapGenerator.GetDifficulty(2).length * MapGenerator.ROW_LENGTH)) < 0.01f);
		Player.AutoPlayUntil(() => Logic.speed > 6.5f);
		// Once the speed passes 6.5, the music pitch must be above 1.05.
		Assert.True(SoundManager.instance.musicSource.pitch > 1.05f);
	}

	[Fact]
	public void Tutorial_HaltsForAHintThatASwapClearsAndEndsInStageOne()
	{
		Player.Start(false);
		Player.Play();
		int hints = 0;
		Player.Until(() =>
		{
			HUD hud = CGame.menuLayer.hud;
			// A time scale of 0 with a hint visible means the tutorial has halted. Tapping the
			// swap button on the hint's side must restore scale 1 and hide both hints.
			if (Time.timeScale == 0 && (hud.leftTutorial.activeSelf || hud.rightTutorial.activeSelf))
			{
				hints++;
				Player.Do(hud.leftTutorial.activeSelf ? "tap btnSwapLeft" : "tap btnSwapRight");
				Assert.Equal(1, Time.timeScale);
				Assert.False(hud.leftTutorial.activeSelf || hud.rightTutorial.activeSelf);
			}
			return Logic.currentDifficulty == 1;
		});

		// Exactly three hints must appear before the run reaches stage 1.
		Assert.Equal(3, hints);
		Assert.True(User.IsTutorialPlayed);
		Assert.Contains("lblStage=\"STAGE 1\"", Program.Describe());
	}

	[Fact]
	public void Pause_FreezesTheRunUntilResumeOrMenu()
	{
		Player.Start(true);
		Player.Play();
		Player.Do("tap btnPause");
		Assert.Equal(eGamelogicState.Pause, Logic.State);
		// Pausing sets the time scale to 0.001, not 0, and stops the music.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.False(SoundManager.instance.musicSource.isPlaying);

		Player.Do("tap btn_resume");
		Assert.Equal(eGamelogicState.Ingame, Logic.State);
		Assert.True(SoundManager.instance.musicSource.isPlaying);

		// Sending the app to the background pauses the run, and Escape resumes it.
		Player.Do("background");
		Assert.Equal(eGamelogicState.Pause, Logic.State);
		Player.Do("key escape");
		Assert.Equal(eGamelogicState.Ingame, Logic.State);

		Player.Do("tap btnPause", "tap btn_menu");
		Assert.Equal(eGamelogicState.Menu, Logic.State);
		Assert.Contains("btnOptions", Program.Describe());

		// Back to the menu in the middle of a swap: the robots stand in their own lanes.
		Player.Play();
		Player.Do("wait 3.1");
		Player.JustPastRow();
		Player.Do("tap btnSwapLeft", "tap btnPause", "tap btn_menu", "wait 1");
		// Leaving for the menu during a swap puts the robots back in order RGB, at x =
		// -COLUMN_DISTANCE, 0 and COLUMN_DISTANCE.
		Assert.Equal("RGB", Player.Lanes());
		Assert.Equal(new[] { -MapGenerator.COLUMN_DISTANCE, 0, MapGenerator.COLUMN_DISTANCE }, Logic.player.bots.Select(b => b.transform.localPosition.x));
	}

	[Fact]
	public void Results_ShowTheRunSaveTheBestAndGoBackToTheMenu()
	{
		Player.Start(true);
		Player.Play();
		Player.Until(() => Logic.score == 3);
		Player.Die();
		Player.Do("wait 1.6");

		int score = Logic.score;
		string screen = Program.Describe();
		// This is the first scored run, so the best score equals this score and both labels show
		// the same number.
		Assert.Contains("lbl_score=\"" + score + "\" lbl_bestscore=\"" + score + "\" lbl_stage=\"STAGE 1\"", screen);
		Assert.Equal(score, User.Best);
		Assert.Contains("[social] score " + score + " sent to Distance\n", Player.Output.ToString());
		Assert.Contains("[social] score " + score + " sent to Distance_Hardcore", Player.Output.ToString());
		Assert.Contains("[ads] full-screen ad asked for", Player.Output.ToString());

		Player.Do("key escape");
		Assert.Equal(eGamelogicState.Menu, Logic.State);
		Player.Play();
		// Clearing the log leaves only lines from the second death. No ad request may appear among
		// them.
		Player.Output.GetStringBuilder().Clear();
		Player.Die();
		Player.Do("wait 1.6");
		Assert.DoesNotContain("[ads]", Player.Output.ToString());
		Player.Do("tap btn_menu");
		Assert.Equal(eGamelogicState.Menu, Logic.State);
	}

	[Fact]
	public void Continue_AsksBillingAndRestartsAtTheCheckpointOnlyWhenPaid()
	{
		Player.Start(true);
		Player.Play();
		Player.AutoPlayUntil(() => Logic.currentDifficulty == 2);
		int checkpoint = Logic.score;
		Player.Die();
		// Restart asks billing for Continue. The purchase is unpaid, so the state stays Results.
		Player.Do("wait 1.6", "tap btn_restart");

		Assert.Contains("[analytics] contshow playcount=1", Player.Output.ToString());
		Assert.Contains("[billing] purchase of Continue asked for: unpaid", Player.Output.ToString());
		Assert.Equal(eGamelogicState.Results, Logic.State);

		// Only the test stands in for a store that answers paid.
		var paid = (Action<eIAP>)typeof(IAPAdapter).GetField("OnPurchaseSuccess", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PluginManager.iap);
		// The run must then resume at difficulty 2 with the score it had when stage 2 began.
		paid(eIAP.Continue);
		Assert.Equal(eGamelogicState.Ingame, Logic.State);
		Assert.Equal(2, Logic.currentDifficulty);
		Assert.Equal(checkpoint, Logic.score);
		Assert.Contains("[analytics] contpurchased playcount=1", Player.Output.ToString());

		// The continued run stays off the hardcore board, and the next run is on it again.
		Player.Output.GetStringBuilder().Clear();
		Player.Die();
		Player.Do("wait 1.6", "key escape");
		Assert.DoesNotContain("Distance_Hardcore", Player.Output.ToString());
		Player.Play();
		Player.Die();
		Player.Do("wait 1.6");
		Assert.Contains("Distance_Hardcore", Player.Output.ToString());
	}

	[Fact]
	public void Share_PostsTheScoreWithTheStoreLink()
	{
		Player.Start(true);
		Player.Play();
		Player.Until(() => Logic.score == 2);
		Player.Die();
		Player.Do("wait 1.6", "tap btn_share");

		Assert.Contains("[analytics] share", Player.Output.ToString());
		Assert.Contains("[facebook] post \"Just scored " + Logic.score + " in ", Player.Output.ToString());
		// The post must carry the score and the store link text.
		Assert.Contains("with Get it from the Store! https://", Player.Output.ToString());
	}

	[Fact]
	public void Options_SwitchSoundsAndMusicAndGoBack()
	{
		Player.Start(true);
		Player.Do("tap btnOptions");
		Assert.Contains("lblCredits=", Program.Describe());

		Player.Do("tap btnSoundsOn");
		Assert.False(User.IsSoundEnabled);
		// Switching sounds off renames the button from btnSoundsOn to btnSoundsOff.
		Assert.Contains("btnSoundsOff", Program.Describe());
		Player.Do("tap btnMusicOn");
		Assert.False(User.IsMusicEnabled);
		// Music off sets the music volume to 0, and switching it back sets the volume to 1.
		Assert.Equal(0, SoundManager.instance.musicSource.volume);
		Player.Do("tap btnMusicOff");
		Assert.Equal(1, SoundManager.instance.musicSource.volume);

		Player.Do("tap btnContinue");
		Assert.Contains("buttons: btnOptions", Program.Describe());
		// Escape leaves the options screen for the menu, as btnContinue does.
		Player.Do("tap btnOptions", "key escape");
		Assert.Contains("buttons: btnOptions", Program.Describe());
	}

	[Fact]
	public void BestAndRecord_TheMarkerStandsWhereTheBestIsPassed()
	{
		Player.Start(true);
		User.Best = 4;
		Player.Play();
		Player.Until(() => Logic.score == 1);
		Row first = Logic.mapGenerator.GetRowAtDistance(Logic.distance);
		// With Best set to 4, the record marker must stand 0 to 0.5 beyond the first scored row's
		// distance plus 4 rows. For a first row at distance d, that range is d + 4 × ROW_LENGTH up
		// to that value plus 0.5.
		Assert.InRange(Logic.recordIndicator.transform.position.z - (first.distance + User.Best * MapGenerator.ROW_LENGTH), 0, 0.5f);

		// A score of 5 passes the best of 4, which plays the highscore sound and the marker's
		// RecordFX clip.
		Player.Until(() => Logic.score == 5);
		Assert.Contains("[sound] plays Game_Highscore", Player.Output.ToString());
		Assert.True(Logic.recordIndicator.animation.IsPlaying("RecordFX"));
	}

	[Fact]
	public void Background_PulsesWithTheMusicAndCubesRespawnAhead()
	{
		Player.Start(true);
		Player.Do("wait 0.5");
		EnvBlock[] blocks = UnityEngine.Object.FindObjectsOfType<EnvBlock>();
		// Before the clip is replaced, every element's z scale is still 0 after half a second.
		Assert.All(blocks, block => Assert.All(block.elements, e => Assert.Equal(0, e.localScale.z)));

		SoundManager.instance.musicSource.clip = RuleTests.Tone(0.5f, 0.5f, 20, 90);
		Player.Do("wait 0.5");
		// With the tone from RuleTests as the music clip, at least one element grows within half a
		// second.
		Assert.Contains(blocks, block => block.elements.Any(e => e.localScale.z > 0));

		Player.Play();
		Player.Do("wait 2.1");
		FloatingCube cube = UnityEngine.Object.FindObjectsOfType<FloatingCube>()[0];
		float camera = Camera.main.transform.position.z;
		// The cube is moved 10 units behind the camera. Within 0.1 seconds it must be more than
		// 150 units ahead of the camera.
		cube.transform.position = new Vector3(10, 0, camera - 10);
		Player.Do("wait 0.1");
		Assert.True(cube.transform.position.z > camera + 150);
	}

	[Fact]
	public void Services_AreToldOfTheFirstSignInAndEachNewStageOnce()
	{
		Player.Start(true);
		// Program.Start is called again on top of Player.Start. The Single checks require the
		// sign-in line and the stage 0 line to appear exactly once in the whole output.
		Program.Start();
		Player.Play();

		string output = Player.Output.ToString();
		Assert.Single(output.Split('\n'), line => line == "[analytics] login_social");
		Assert.Single(output.Split('\n'), line => line == "[analytics] stage_reached stage=0 playcount=0");
		Assert.Contains("[analytics] stage_reached stage=1 playcount=1", output);
	}
}
