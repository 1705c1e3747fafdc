// A stand-in for the Unity engine: scenes. There are no scene files: a scene is the code that the
// host registered under its name (Engine.AddScene), run when the scene activates. Objects made
// meanwhile belong to it, and unloading it destroys them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal System.Action complete;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; private set; }

		internal void Process()
		{
			if (!allowSceneActivation) return;
			complete();
			isDone = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool IsValid() { return name != null; }
		public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
	}

	public static class SceneManager
	{
		internal static readonly List<Scene> loaded = new List<Scene>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static Scene active;

		/// <summary>
		/// This stub runs the scene code and wakes its objects within the call, while Unity
		/// completes LoadScene in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (mode == LoadSceneMode.Single) loaded.ToList().ForEach(Unload);
			Scene scene = new Scene { name = sceneName };
			loaded.Add(scene);
			if (!active.IsValid() || !loaded.Contains(active)) active = scene;
			Engine.building = scene;
			Engine.scenes[sceneName]();
			Engine.building = null;
			foreach (Component component in Engine.components.Where(c => c.gameObject.scene == scene).ToList())
				if (component.gameObject.activeInHierarchy) Engine.Wake(component);
			Debug.Log("Scene loaded: " + sceneName);
		}

		/// <summary>Done at the end of a frame in which allowSceneActivation is set.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Queue(() => LoadScene(sceneName, mode));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Queue(() => Unload(GetSceneByName(sceneName))); }

		public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }
		public static Scene GetActiveScene() { return active; }

		public static bool SetActiveScene(Scene scene)
		{
			if (!loaded.Contains(scene)) return false;
			active = scene;
			Debug.Log("Active scene: " + scene.name);
			return true;
		}

		static AsyncOperation Queue(System.Action complete)
		{
			AsyncOperation operation = new AsyncOperation { complete = complete };
			operations.Add(operation);
			return operation;
		}

		internal static void Process()
		{
			foreach (AsyncOperation operation in operations.ToList()) operation.Process();
			operations.RemoveAll(o => o.isDone);
		}

		static void Unload(Scene scene)
		{
			if (!loaded.Remove(scene)) return;
			foreach (GameObject gameObject in Engine.objects.Where(o => o.scene == scene && o.transform.parent == null).ToList()) Engine.DestroyNow(gameObject);
			if (active == scene) active = loaded.FirstOrDefault();
			Debug.Log("Scene unloaded: " + scene.name);
		}
	}
}
