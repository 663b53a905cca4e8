// Stand-in for the Unity engine (UnityEngine): the UnityEngine.SceneManagement namespace, which the scripts import but do not use.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
