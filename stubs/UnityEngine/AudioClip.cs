// Stand-in for the Unity engine (UnityEngine): a blank audio clip of a given length.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }

		public float length
		{
			get { return (float)samples / frequency; }
		}

		// Unity's factory; e.g. Create("hit", 44100 * 2, 1, 44100, false) is a 2-second clip.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}
}
