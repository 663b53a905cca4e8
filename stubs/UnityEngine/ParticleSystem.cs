// Stand-in for the Unity engine (UnityEngine): a blank particle system; it plays for duration (or until Stop) plus startLifetime.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Emits for duration seconds after Play (or until Stop); isPlaying stays true startLifetime
		// seconds more while the last particles fade.
		public float duration = 1f;
		public float startLifetime = 0.5f;
		float emitEnd = float.NegativeInfinity;

		public bool isPlaying
		{
			get { return Time.time < emitEnd + startLifetime; }
		}

		public void Play()
		{
			emitEnd = Time.time + duration;
		}

		public void Stop()
		{
			emitEnd = Math.Min(emitEnd, Time.time);
		}
	}
}
