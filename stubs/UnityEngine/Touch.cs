// Stand-in for the Unity engine (UnityEngine): one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		internal Touch(TouchPhase phase, Vector2 position)
		{
			this.phase = phase;
			this.position = position;
		}

		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}
}
