// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): the named scene is built by the Engine on the next frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}
	}
}
