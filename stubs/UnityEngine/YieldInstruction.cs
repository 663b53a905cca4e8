// Stand-in for the Unity engine (UnityEngine): base of what a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
