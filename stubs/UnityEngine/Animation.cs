// Stand-in for the Unity engine (UnityEngine): legacy animation; clips play for their length, nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		const float FramesPerSecond = 30f;

		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		float end = float.NegativeInfinity;

		public bool isPlaying
		{
			get { return enabled && Time.time < end; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			Add(newName, clip.length);
		}

		// A sub-clip from firstFrame to lastFrame of clip.
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			Add(newName, (lastFrame - firstFrame) / FramesPerSecond);
		}

		void Add(string name, float length)
		{
			clips.RemoveAll(c => c.name == name);
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clips.Add(clip);
		}

		public AnimationClip GetClip(string name)
		{
			return clips.Find(c => c.name == name);
		}

		public bool Play(string name)
		{
			AnimationClip clip = GetClip(name);
			if (clip == null)
				return false;
			end = Time.time + clip.length;
			return true;
		}
	}
}
