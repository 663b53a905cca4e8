// Stand-in for the Unity engine (UnityEngine): the running player: a phone, with a save folder set by the host.
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string persistentDataPath
		{
			get { return Engine.PersistentDataPath; }
		}
	}
}
