// Stand-in for the Unity engine (not Unity's code): songs loaded from a path or file:// address
// (mp3 through NLayer, 16-bit PCM WAV read here), sources that play in real time, and the
// listener's spectrum, computed from the samples at the play position.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Hamming, BlackmanHarris }

    public class AudioClip : Object
    {
        internal float[] samples;
        public int frequency;
        public float length => (float)samples.Length / frequency;

        /// <summary>Reads the song, mixed down to one channel.</summary>
        internal static AudioClip Load(string address)
        {
            string path = Uri.UnescapeDataString(address.StartsWith("file://") ? address.Substring(7) : address);
            AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            int channels;
            List<float> all = new List<float>();
            if (path.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase))
            {
                using NLayer.MpegFile mp3 = new NLayer.MpegFile(path);
                clip.frequency = mp3.SampleRate;
                channels = mp3.Channels;
                float[] buffer = new float[4096 * channels];
                for (int n; (n = mp3.ReadSamples(buffer, 0, buffer.Length)) > 0;) all.AddRange(buffer.Take(n));
            }
            else
            {
                using BinaryReader wav = new BinaryReader(File.OpenRead(path));
                wav.ReadBytes(12);
                channels = 1;
                while (true)
                {
                    string id = Encoding.ASCII.GetString(wav.ReadBytes(4));
                    int size = wav.ReadInt32();
                    if (id == "data")
                    {
                        for (int i = 0; i < size / 2; i++) all.Add(wav.ReadInt16() / 32768f);
                        break;
                    }
                    if (id == "fmt ")
                    {
                        wav.ReadInt16();
                        channels = wav.ReadInt16();
                        clip.frequency = wav.ReadInt32();
                        size -= 8;
                    }
                    wav.ReadBytes(size + (size & 1));
                }
            }
            clip.samples = new float[all.Count / channels];
            for (int i = 0; i < clip.samples.Length; i++)
                for (int c = 0; c < channels; c++) clip.samples[i] += all[i * channels + c] / channels;
            return clip;
        }
    }

    /// <summary>The engine's loader for an address; the file is read when the clip is asked for.</summary>
    public class WWW
    {
        readonly string url;
        public WWW(string url) { this.url = url; }
        public AudioClip GetAudioClip(bool threeD, bool stream) => AudioClip.Load(url);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }

        public void Stop() => isPlaying = false;

        internal void Advance()
        {
            if (!isPlaying || AudioListener.pause) return;
            // Each call moves the play position a fixed 0.02 s, unlike Unity, where the position
            // follows the audio actually played.
            time += 0.02f;
            isPlaying = time < clip.length;
        }
    }

    public static class AudioListener
    {
        public static bool pause;

        /// <summary>
        /// Magnitudes of the Fourier transform of the 2 * numSamples samples at the play position of
        /// the playing source, bin k being k * frequency / (2 * numSamples) Hz; zeros when none plays.
        /// </summary>
        public static float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
        {
            float[] spectrum = new float[numSamples];
            // The channel argument is ignored, and only the first playing source is read, from its
            // one-channel clip. Unity instead analyses the listener's mixed output of all sources
            // on the given channel.
            AudioSource source = Host.Live<AudioSource>().FirstOrDefault(s => s.isPlaying);
            if (source == null) return spectrum;
            int n = 2 * numSamples, start = (int)(source.time * source.clip.frequency);
            double[] re = new double[n], im = new double[n];
            for (int k = 0; k < n; k++)
            {
                double a = 2 * Math.PI * k / (n - 1);
                double w = window == FFTWindow.Hamming ? 0.54 - 0.46 * Math.Cos(a)
                    : window == FFTWindow.BlackmanHarris ? 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a)
                    : 1;
                re[k] = start + k < source.clip.samples.Length ? source.clip.samples[start + k] * w : 0;
            }
            Fft(re, im);
            for (int k = 0; k < numSamples; k++) spectrum[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / numSamples);
            return spectrum;
        }

        /// <summary>In-place radix-2 transform; the length is a power of two.</summary>
        static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            for (int len = 2; len <= n; len <<= 1)
                for (int i = 0; i < n; i += len)
                    for (int k = 0; k < len / 2; k++)
                    {
                        double angle = -2 * Math.PI * k / len, wr = Math.Cos(angle), wi = Math.Sin(angle);
                        int a = i + k, b = a + len / 2;
                        double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
                        re[b] = re[a] - xr;
                        im[b] = im[a] - xi;
                        re[a] += xr;
                        im[a] += xi;
                    }
        }
    }
}
