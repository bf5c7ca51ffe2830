// Stand-in for Unity's SceneManager: a single load ends the frame, destroys every root object not kept by
// DontDestroyOnLoad and builds the named scene with the builder the player registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { Host.LoadSingle (sceneName); }
	}
}
