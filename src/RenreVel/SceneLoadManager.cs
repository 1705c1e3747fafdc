using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenreVel
{
	/// <summary>
	/// Additive scene loads that can be started early and held before activation, kept by name.
	/// </summary>
	public static class SceneLoadManager
	{
		static Dictionary<string, AsyncOperation> preloads = new Dictionary<string, AsyncOperation>();

		public static void PreloadSceneAdditive(string sceneName)
		{
			AsyncOperation load = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			load.allowSceneActivation = false;
			preloads[sceneName] = load;
		}

		/// <summary>
		/// Preloads first if that wasn't done, lets the scene activate and waits until it has
		/// loaded or timeout seconds have passed.
		/// </summary>
		public static IEnumerator WaitLoadSceneAdditive(string sceneName, float timeout, bool setActive)
		{
			if(!preloads.ContainsKey(sceneName))
			{
				PreloadSceneAdditive(sceneName);
			}
			AsyncOperation load = preloads[sceneName];
			preloads.Remove(sceneName);
			load.allowSceneActivation = true;

			float startTime = Time.time;
			while(!load.isDone && Time.time - startTime < timeout)
			{
				yield return null;
			}

			if(setActive)
			{
				SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
			}
		}

		public static void UnloadScene(Scene scene)
		{
			SceneManager.UnloadSceneAsync(scene);
		}

		public static void UnloadScene(string sceneName)
		{
			SceneManager.UnloadSceneAsync(sceneName);
		}
	}
}
