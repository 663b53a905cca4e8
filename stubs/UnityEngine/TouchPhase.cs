// Stand-in for the Unity engine (UnityEngine): what a finger is doing.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
		Canceled
	}
}
