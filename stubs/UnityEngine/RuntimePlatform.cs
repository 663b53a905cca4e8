// Stand-in for the Unity engine (UnityEngine): the platforms the scripts test for (Unity's numbers).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}
}
