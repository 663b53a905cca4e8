// Stand-in for the Unity engine (UnityEngine): a running coroutine, resumed by Engine.Frame.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal float until;
		internal bool done;
	}
}
