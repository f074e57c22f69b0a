using UnityEngine;

/// <summary>
/// Sums the music's spectrum into 8 octave bands each frame, for the background to pulse with.
/// </summary>
public class MusicAnalyzer : MonoBehaviour
{
	public static MusicAnalyzer Instance;

	private float[] spectrum = new float[256];
	private float[] bands = new float[8];

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		SoundManager.instance.musicSource.GetSpectrumData(spectrum, 0, FFTWindow.Rectangular);

		// Band b sums bins 2^b - 1 up to 2^(b+1) - 1: bin 0, bins 1-2, 3-6, ... 127-254.
		int bin = 0;
		for (int b = 0; b < bands.Length; b++)
		{
			bands[b] = 0f;
			for (int end = (2 << b) - 1; bin < end; bin++)
				bands[b] += spectrum[bin];
		}
	}

	public float GetFreq(int band)
	{
		return bands[band];
	}
}
