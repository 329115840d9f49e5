// Stand-in for UnityEngine.SceneManagement: a scene is made by the builder that the host registered
// under its name; loading drops the old scene's objects but those kept with DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

		/// <summary>As in the engine, the scene is loaded at the end of the current frame.</summary>
		public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, null);

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(sceneName, op);
			return op;
		}
	}
}
