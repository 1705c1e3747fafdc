// A stand-in for the Unity engine: cameras, lights, canvases, texts and audio. Nothing is drawn; a
// sound is reported on the console, which stands for the host's speakers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasRenderer : Component
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>A blank placeholder with a name.</summary>
	public class AudioClip : Object
	{
		/// <summary>
		/// lengthSamples, channels, frequency and stream are ignored here, whereas Unity's Create
		/// makes a clip of that many samples.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public float spatialBlend;
		public bool playOnAwake = true;

		public void Play() { Report(clip, volume, loop ? "looping" : "playing"); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Report(clip, volume * volumeScale, "playing"); }

		static void Report(AudioClip clip, float volume, string how)
		{
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "Sound: {0} {1} at volume {2:0.00}", how, clip.name, volume));
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		void OnEnable() { current = this; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}

	public abstract class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>Stands in for the analytics service: sends nothing, and reports the event.</summary>
	public static class Analytics
	{
		/// <summary>
		/// Returns nothing here, whereas Unity's CustomEvent returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)));
		}
	}
}
