// A stand-in for the Unity engine: objects, components, their life cycle and coroutines, with only
// the members that the game, its example and its tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>Happens at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.components.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull && bNull || ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public SceneManagement.Scene scene { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			scene = Engine.building ?? SceneManagement.SceneManager.GetActiveScene();
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
		}

		/// <summary>
		/// Only a plain name is matched here, while Unity's Find also reads a name containing '/'
		/// as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds what [RequireComponent] asks for first.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(require.type) == null) AddComponent(require.type);
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			if (transform != null && activeInHierarchy) Engine.Wake(component);
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>()
		{
			return transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) received |= behaviour.Call(methodName);
			// Unity reports a missing receiver as an error by default; this stub passes it to
			// Debug.Log.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal bool awoken, started;

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		/// <summary>
		/// This stub does not check whether the objects are active, while Unity's
		/// GetComponentInParent skips inactive objects by default.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() != null) return t.GetComponent<T>();
			return default(T);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Calls a message by name, found in this class or its bases, public or not. A method that
		/// returns an IEnumerator runs as a coroutine.
		/// </summary>
		internal bool Call(string name, params object[] args)
		{
			if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
			{
				for (Type t = GetType(); t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[(GetType(), name)] = method;
			}
			if (method == null) return false;
			if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				((MonoBehaviour)this).StartCoroutine(routine, name);
			return true;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>OnEnable and OnDisable follow it on an object that has woken.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs to the first yield at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		/// <summary>StopCoroutine with the same name stops it.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			Call(methodName);
			return Engine.coroutines.LastOrDefault(c => c.owner == this && c.name == methodName);
		}

		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { owner = this, name = methodName };
			coroutine.stack.Push(routine);
			Engine.coroutines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this && c.name == methodName)) coroutine.done = true;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int waitFrame;
		internal double resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class TextAreaAttribute : PropertyAttribute { }
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}
