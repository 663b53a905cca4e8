// Stand-in for the Unity engine (UnityEngine): plays a clip silently; the play position follows Time.time and the pitch.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		bool playing;
		float startedAt, startPosition;

		float Elapsed
		{
			get { return startPosition + (Time.time - startedAt) * pitch; }
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Elapsed < clip.length); }
		}

		// Position in seconds; it wraps while looping.
		public float time
		{
			get { return !isPlaying ? 0f : loop ? Elapsed % clip.length : Elapsed; }
			set
			{
				startPosition = value;
				startedAt = Time.time;
			}
		}

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
		}

		// Starts the clip from the beginning.
		public void Play()
		{
			time = 0;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
