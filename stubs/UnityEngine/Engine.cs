// A stand-in for the Unity engine: the host's frame loop, with time, input, cursor, application,
// screen and console. `Engine` holds the host's own calls, which Unity has no need of.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Scene? building;
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static int frameCount;
		internal static double now, fixedNow;
		internal static bool inFixedStep;

		/// <summary>Registers the code that builds a scene, run when the scene loads.</summary>
		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Down during the next frame.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }

		/// <summary>Held until changed.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
		}

		/// <summary>One frame of 1/60 s: the physics steps, Update, coroutines, LateUpdate, then the
		/// destroyed objects and the scene loads.</summary>
		public static void Frame()
		{
			frameCount++;
			now += 1 / 60.0;
			down = pressed;
			pressed = new HashSet<KeyCode>();
			RunStarts();
			while (fixedNow + Time.fixedDeltaTime <= now + 1e-6)
			{
				fixedNow += Time.fixedDeltaTime;
				inFixedStep = true;
				Each("FixedUpdate");
				Physics.Step();
				inFixedStep = false;
			}
			RunStarts();
			Each("Update");
			foreach (Coroutine coroutine in coroutines.ToList())
				if (!coroutine.done && Ready(coroutine)) Step(coroutine);
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			foreach (Object obj in toDestroy.ToList()) DestroyNow(obj);
			toDestroy.Clear();
			SceneManager.Process();
		}

		/// <summary>Drops every object, scene, input and the clock.</summary>
		public static void Reset()
		{
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			scenes.Clear();
			SceneManager.loaded.Clear();
			SceneManager.operations.Clear();
			pressed.Clear();
			down.Clear();
			axes.Clear();
			frameCount = 0;
			now = fixedNow = 0;
			Cursor.lockState = CursorLockMode.None;
			Screen.SetResolution(1920, 1080, true);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return components.OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour behaviour in Live())
				if (!behaviour.started && behaviour.awoken && !behaviour.destroyed)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour behaviour in Live())
				if (behaviour.started && !behaviour.destroyed) behaviour.Call(message);
		}

		/// <summary>Awake, then OnEnable, when a component comes alive; held while a scene builds.</summary>
		internal static void Wake(Component component)
		{
			if (building != null || component.awoken || !(component is MonoBehaviour behaviour)) return;
			behaviour.awoken = true;
			behaviour.Call("Awake");
			if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) behaviour.Call("OnEnable");
		}

		internal static void ActiveChanged(GameObject gameObject, bool active)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (active && !behaviour.awoken) Wake(behaviour);
				else if (behaviour.awoken && behaviour.enabled) behaviour.Call(active ? "OnEnable" : "OnDisable");
				if (!active) coroutines.ForEach(c => c.done |= c.owner == behaviour);
			}
			foreach (Transform child in gameObject.transform.children.ToList())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject gameObject)
			{
				if (gameObject.activeInHierarchy) ActiveChanged(gameObject, false);
				gameObject.transform.SetParent(null, true);
				foreach (Transform t in gameObject.transform.Hierarchy().ToList())
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					t.gameObject.components.ForEach(c => c.destroyed = true);
				}
				components.RemoveAll(c => c.destroyed);
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.enabled && component.gameObject.activeInHierarchy)
					behaviour.Call("OnDisable");
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				components.Remove(component);
			}
			obj.destroyed = true;
			coroutines.ForEach(c => c.done |= c.owner.destroyed);
		}

		static bool Ready(Coroutine coroutine)
		{
			if (frameCount <= coroutine.waitFrame) return false;
			switch (coroutine.waitingFor)
			{
				case WaitForSeconds _: return now >= coroutine.resumeAt - 1e-6;
				case Coroutine other: return other.done;
				case AsyncOperation operation: return operation.isDone;
				default: return true;
			}
		}

		/// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
		internal static void Step(Coroutine coroutine)
		{
			while (!coroutine.done)
			{
				IEnumerator top = coroutine.stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.stack.Pop();
					coroutine.done = coroutine.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.waitingFor = top.Current;
				coroutine.waitFrame = frameCount;
				if (top.Current is WaitForSeconds wait) coroutine.resumeAt = now + wait.seconds;
				return;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 with no setter here, whereas Unity's fixedDeltaTime can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>Reads fixedDeltaTime inside the physics steps.</summary>
		public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : 1 / 60f; } }
		public static float time { get { return (float)Engine.now; } }
	}

	/// <summary>
	/// Only these keys exist here, unlike Unity's full KeyCode, so Program rejects any other key
	/// name as an unknown command.
	/// </summary>
	public enum KeyCode { Backspace, Return, Escape, Space, UpArrow, DownArrow, S, W, Mouse0 }

	public static class Input
	{
		/// <summary>
		/// An axis that was never set reads 0 here, whereas Unity throws an ArgumentException for
		/// an axis name that its input settings don't define.
		/// </summary>
		public static float GetAxis(string axisName) { return Engine.axes.TryGetValue(axisName, out float value) ? value : 0; }
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	/// <summary>The host is a Linux PC.</summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static Resolution[] resolutions
		{
			// A fixed list of three here, whereas Unity reports the modes the monitor supports.
			get { return new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The size changes at once here, whereas Unity applies a resolution change when the
			// current frame ends.
			Screen.width = width;
			Screen.height = height;
			Debug.Log("Screen: " + width + "x" + height + (fullscreen ? ", full screen" : ", windowed"));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
