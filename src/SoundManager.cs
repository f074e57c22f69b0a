using UnityEngine;

/// <summary>
/// Plays the effect sounds and the music, on two audio sources of its own object.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public enum eSoundClip { Game_CorrectTiles_1, Game_WrongTiles, Game_CheckPoint, Game_Highscore, Button_Tap }

	/// <summary>
	/// Indexed by eSoundClip.
	/// </summary>
	public AudioClip[] clips;
	public AudioClip music;
	/// <summary>
	/// The track's own tempo, at which it plays with pitch 1.
	/// </summary>
	public float musicBPM = 90.0f;

	[System.NonSerialized]
	public AudioSource musicSource;
	private AudioSource fxSource;

	private float tempoPitch = 1f;
	private bool fading;
	private float fadeTarget;

	void Awake()
	{
		instance = this;

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.clip = music;
		musicSource.loop = true;

		fxSource = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		if (!fading)
			return;

		// Volume moves toward the target by 1 per second, so a full fade takes about a second.
		float d = fadeTarget - musicSource.volume;
		if (Mathf.Abs(d) <= Time.deltaTime)
		{
			musicSource.volume = fadeTarget;
			fading = false;
		}
		else
			musicSource.volume += Mathf.Sign(d) * Time.deltaTime;
	}

	#region Effects
	public static void PlayButtonTapSound()
	{
		instance.Play(eSoundClip.Button_Tap);
	}

	/// <summary>
	/// Nothing plays when sounds are off; stopOthers cuts the effect sounds still playing first.
	/// </summary>
	public void Play(eSoundClip clip, float volume = 1, bool stopOthers = false)
	{
		if (!User.IsSoundEnabled)
			return;

		if (stopOthers)
			fxSource.Stop();

		fxSource.PlayOneShot(clips[(int)clip], volume);
	}
	#endregion // Effects

	#region Music
	/// <summary>
	/// Starts the music from the beginning when fromStart or when it isn't playing, else lets it
	/// go on; the volume is reset either way.
	/// </summary>
	public void PlayMusic(bool fromStart)
	{
		if (fromStart || !musicSource.isPlaying)
		{
			musicSource.Stop();
			musicSource.Play();
		}

		SetVolume();
	}

	public void PauseMusic()
	{
		musicSource.Pause();
	}

	public void ResumeMusic()
	{
		if (!musicSource.isPlaying)
			musicSource.Play();
	}

	/// <summary>
	/// Fades the music to silence, or back to the SetVolume level, over about a second; a new call
	/// replaces the fade in progress.
	/// </summary>
	public void FadeMusic(bool fadeOut)
	{
		fadeTarget = fadeOut || !User.IsMusicEnabled ? 0f : 1f;
		fading = true;
	}

	/// <summary>
	/// Plays the music at the given tempo.
	/// </summary>
	public void SetMusicBPM(float bpm)
	{
		tempoPitch = bpm / musicBPM;
		musicSource.pitch = tempoPitch;
	}

	/// <summary>
	/// Slows the music with the game's time scale (tutorial slowdown, pause).
	/// </summary>
	public void SetMusicPitchByTimescale()
	{
		musicSource.pitch = tempoPitch * Time.timeScale;
	}

	/// <summary>
	/// Full volume when music is on, silent when off; stops a fade in progress.
	/// </summary>
	public void SetVolume()
	{
		fading = false;
		musicSource.volume = User.IsMusicEnabled ? 1f : 0f;
	}
	#endregion // Music
}
