// Stand-in for the Unity engine (UnityEngine): audio clips and sources. There is no sound device:
// starting a clip writes a line naming it, and a source keeps its play position in real time so that
// its spectrum can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FFTWindow { Rectangular }

	public class AudioClip : Object
	{
		internal float[] data;
		internal int channels, frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool threeD, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples * channels], channels = channels, frequency = frequency };
		}

		public void SetData(float[] samples, int offsetSamples)
		{
			Array.Copy(samples, 0, data, offsetSamples * channels, Math.Min(samples.Length, data.Length - offsetSamples * channels));
		}

		internal float length { get { return (float)data.Length / channels / frequency; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;

		float position;
		bool playing, paused;
		List<float> shotsLeft = new List<float>();

		public bool isPlaying { get { return playing || shotsLeft.Count > 0; } }

		/// <summary>
		/// Starts the clip from its beginning, or where Pause left it.
		/// </summary>
		public void Play()
		{
			if (!paused)
				position = 0;
			paused = false;
			playing = true;
			Console.WriteLine("[sound] plays " + clip.name);
		}

		public void Pause()
		{
			paused = playing;
			playing = false;
		}

		/// <summary>
		/// Stops the clip and the one-shots still playing.
		/// </summary>
		public void Stop()
		{
			playing = paused = false;
			shotsLeft.Clear();
		}

		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			shotsLeft.Add(shot.length);
			Console.WriteLine("[sound] plays " + shot.name);
		}

		void Update()
		{
			float step = PlayerLoop.frameTime * pitch;
			for (int i = shotsLeft.Count - 1; i >= 0; i--)
				if ((shotsLeft[i] -= step) <= 0)
					shotsLeft.RemoveAt(i);
			if (!playing)
				return;
			position += step;
			if (position >= clip.length)
			{
				playing = loop;
				position = loop ? position % clip.length : 0;
			}
		}

		/// <summary>
		/// Magnitudes of a plain DFT of 2 * samples.Length of the clip's samples from the play
		/// position, scaled by the volume; zeros when nothing plays.
		/// </summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			Array.Clear(samples, 0, samples.Length);
			if (!playing)
				return;
			int n = samples.Length * 2;
			int start = (int)(position * clip.frequency);
			int count = clip.data.Length / clip.channels;
			var cos = new double[n];
			var sin = new double[n];
			for (int i = 0; i < n; i++)
			{
				cos[i] = Math.Cos(2 * Math.PI * i / n);
				sin[i] = Math.Sin(2 * Math.PI * i / n);
			}
			for (int k = 0; k < samples.Length; k++)
			{
				double re = 0, im = 0;
				for (int j = 0; j < n; j++)
				{
					double x = clip.data[(start + j) % count * clip.channels + channel];
					re += x * cos[j * k % n];
					im -= x * sin[j * k % n];
				}
				samples[k] = (float)(Math.Sqrt(re * re + im * im) * 2 / n) * volume;
			}
		}
	}
}
