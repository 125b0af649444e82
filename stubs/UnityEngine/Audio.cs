// Stand-in for the Unity engine (UnityEngine.dll): audio. Nothing reaches a sound device; sources
// keep their play position in game time, and the listener's spectrum is computed from the sample
// data of what is playing.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data;
		int channels, frequency;
		public int samples { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }

		/// <summary>
		/// A clip of lengthSamples samples per channel; silence until SetData fills it.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}

		/// <summary>
		/// Interleaved samples from offsetSamples on.
		/// </summary>
		public bool SetData(float[] data, int offsetSamples)
		{
			if (this.data == null) this.data = new float[samples * channels];
			int start = offsetSamples * channels;
			Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
			return true;
		}

		internal bool silent { get { return data == null; } }
		internal int rate { get { return frequency; } }

		internal float Sample(long index, int channel)
		{
			return index < 0 || index >= samples ? 0 : data[index * channels + Math.Min(channel, channels - 1)];
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing, paused;
		float startTime, pausedAt;

		/// <summary>
		/// Starts the clip from the beginning, or resumes it where Pause left it.
		/// </summary>
		public void Play()
		{
			startTime = Time.time - (paused ? pausedAt : 0);
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			pausedAt = Time.time - startTime;
			paused = true;
			playing = false;
		}

		public void Stop() { playing = paused = false; }

		/// <summary>
		/// True from Play until the clip's length has passed, unless it loops.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }

		internal long position
		{
			get
			{
				long index = (long)((Time.time - startTime) * clip.rate);
				return loop && clip.samples > 0 ? index % clip.samples : index;
			}
		}
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public static class AudioListener
	{
		/// <summary>
		/// Magnitude spectrum of what the playing sources sound at their play positions, times
		/// their volume: samples.Length bins (a power of two, 64..8192) from 0 to half the rate.
		/// </summary>
		public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length, size = 2 * n;
			double[] re = new double[size], im = new double[size];
			Array.Clear(samples, 0, n);
			bool sounding = false;
			foreach (GameObject go in Host.objects)
			{
				if (!go.Runs) continue;
				foreach (Component c in go.components)
				{
					AudioSource s = c as AudioSource;
					if (s == null || !s.enabled || !s.isPlaying || s.clip.silent) continue;
					sounding = true;
					long end = s.position;
					for (int i = 0; i < size; i++)
					{
						long index = end - size + i;
						if (s.loop && index < 0) index += s.clip.samples;
						re[i] += s.volume * s.clip.Sample(index, channel);
					}
				}
			}
			if (!sounding) return;
			for (int i = 0; i < size; i++) re[i] *= Window(window, i, size);
			Transform(re, im);
			for (int k = 0; k < n; k++) samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / n);
		}

		static double Window(FFTWindow window, int i, int size)
		{
			double c = 2 * Math.PI * i / (size - 1);
			switch (window)
			{
				case FFTWindow.Triangle: return 1 - Math.Abs(2.0 * i / (size - 1) - 1);
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(c);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(c);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(c) + 0.08 * Math.Cos(2 * c);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(c) + 0.14128 * Math.Cos(2 * c) - 0.01168 * Math.Cos(3 * c);
				default: return 1;
			}
		}

		// In-place radix-2 FFT.
		static void Transform(double[] re, double[] im)
		{
			int size = re.Length;
			for (int i = 1, j = 0; i < size; i++)
			{
				int bit = size >> 1;
				for (; (j & bit) != 0; bit >>= 1) j ^= bit;
				j ^= bit;
				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			for (int len = 2; len <= size; len <<= 1)
			{
				double angle = -2 * Math.PI / len;
				for (int i = 0; i < size; i += len)
				{
					for (int k = 0; k < len / 2; k++)
					{
						double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
						int a = i + k, b = i + k + len / 2;
						double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
						re[b] = re[a] - xr; im[b] = im[a] - xi;
						re[a] += xr; im[a] += xi;
					}
				}
			}
		}
	}
}
