/*
 * Checks the track, sound and music rules by launching the game through Player and then reading
 * the managers directly. Player.Start clears saved settings and sends console output to
 * Player.Output, so each test's text asserts see only its own run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the features rest on: the track's rows, sound and music settings, and the music's bands.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// A looping clip of a constant plus sines that fall exactly on the given bins of the
	/// analyser's 512-sample window.
	/// </summary>
	public static AudioClip Tone(float constant, float amplitude, params int[] bins)
	{
		// 86 windows of 512 samples, just under a second at 44100 Hz; bin b completes b whole
		// cycles per window.
		var data = new float[512 * 86];
		for (int i = 0; i < data.Length; i++)
			data[i] = constant + bins.Sum(bin => amplitude * (float)Math.Sin(2 * Math.PI * bin * i / 512));
		AudioClip clip = AudioClip.Create("tone", data.Length, 1, 44100, false, false);
		clip.SetData(data, 0);
		return clip;
	}

	static string Pattern(Row row)
	{
		// Each tile's type indexes ".RGB", so a row reads like "GRB".
		return string.Concat(row.tiles.Select(tile => ".RGB"[(int)tile.type]));
	}

	[Fact]
	public void MapGenerator_LaysWholeSamplesAheadFindsRowsAndDropsThoseBehind()
	{
		Player.Start(false);
		MapGenerator map = Gamelogic.instance.mapGenerator;
		Assert.Equal(15, map.GetRowCountFront(0));
		string[] samples = map.GetDifficulty(0).samples.Select(sample => string.Join(" ", sample.rows)).ToArray();
		// Rows 1 to 15, three at a time, must each match a difficulty-0 sample, so samples are
		// laid whole from the first row.
		for (int k = 1; k <= 15; k += 3)
			Assert.Contains(string.Join(" ", new[] { k, k + 1, k + 2 }.Select(i => Pattern(map.GetRowAtDistance(i * MapGenerator.ROW_LENGTH)))), samples);
		Row second = map.GetRowAtDistance(8);
		// A row answers from its start up to the next row's start, and 3.9 lies before the first
		// row.
		Assert.Same(second, map.GetRowAtDistance(11.9f));
		Assert.Null(map.GetRowAtDistance(3.9f));
		Assert.Equal("2.0 0.0 8.0", Player.Rounded(second.tiles[2].transform.position));

		// A new difficulty starts a sample of its own right after the rows already laid.
		Player.Play();
		// Distance of the furthest laid row: at distance 10 with 15 rows ahead, 4 apart, (int)(2.5
		// + 15) * 4 = 68.
		float lastLaid = (int)(Gamelogic.instance.distance / MapGenerator.ROW_LENGTH + map.GetRowCountFront(Gamelogic.instance.distance)) * MapGenerator.ROW_LENGTH;
		Player.Do("wait 2");
		Assert.Equal("...", Pattern(map.GetRowAtDistance(lastLaid + 4)));
		Assert.Equal("GRB", Pattern(map.GetColoredRowDataAfterDistance(lastLaid + 4)));

		Player.Do("wait 5");
		Assert.Null(map.GetRowAtDistance(Gamelogic.instance.distance - 16));
		// Rows behind lose their tiles, so the count stays between 15 and 19 rows of three.
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<Tile>().Length, 3 * 15, 3 * (15 + 1 + 3));
	}

	[Fact]
	public void SoundManager_PlaysNoEffectWhenSoundsAreOff()
	{
		Player.Start(true);
		User.IsSoundEnabled = false;
		SoundManager.instance.Play(SoundManager.eSoundClip.Game_Highscore);
		Assert.DoesNotContain("Game_Highscore", Player.Output.ToString());
	}

	[Fact]
	public void SoundManager_MusicPitchFollowsTheTempoAndTheTimeScale()
	{
		Player.Start(true);
		SoundManager.instance.SetMusicBPM(135);
		// Pitch 1.5 at 135 BPM means a base tempo of 90, and a time scale of 0.5 then halves it.
		Assert.Equal(1.5f, SoundManager.instance.musicSource.pitch, 3);
		Time.timeScale = 0.5f;
		SoundManager.instance.SetMusicPitchByTimescale();
		Assert.Equal(0.75f, SoundManager.instance.musicSource.pitch, 3);
	}

	[Fact]
	public void MusicAnalyzer_SumsTheSpectrumIntoOctaveBandsThatMutedMusicSilences()
	{
		Player.Start(true);
		SoundManager.instance.musicSource.clip = Tone(0, 0.5f, 20);
		Program.Frames(2);
		// A 0.5 sine at bin 20 shows in band 4 alone.
		Assert.Equal(0.5f, MusicAnalyzer.Instance.GetFreq(4), 2);
		Assert.Equal(0, MusicAnalyzer.Instance.GetFreq(0), 2);
		Assert.Equal(0, MusicAnalyzer.Instance.GetFreq(6), 2);

		User.IsMusicEnabled = false;
		SoundManager.instance.SetVolume();
		Program.Frames(2);
		Assert.Equal(0, MusicAnalyzer.Instance.GetFreq(4));
	}
}
