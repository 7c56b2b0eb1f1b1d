// A plain stand-in for the Unity engine, which can't be had here: the members the scripts call, and
// the engine's part that the start and the tests play (AddComponent, SetActive, SendMessage). It has
// no scene, hierarchy, frames or rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		static readonly List<Object> objects = new List<Object> ();

		protected Object () {
			objects.Add (this);
		}

		/// <summary>
		/// Searches every object ever created, oldest first, inactive ones included, unlike Unity,
		/// which skips inactive objects.
		/// </summary>
		public static T FindObjectOfType<T> () where T : Object {
			return objects.OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {

		readonly List<Component> components = new List<Component> ();

		public bool activeSelf { get; private set; } = true;

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			// Awake runs even on an inactive object here, while Unity waits until the object is
			// activated.
			component.Send ("Awake");
			if (activeSelf) {
				component.Send ("OnEnable");
			}
			return component;
		}

		public T GetComponentInChildren<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			if (activeSelf != value) {
				activeSelf = value;
				SendMessage (value ? "OnEnable" : "OnDisable");
			}
		}

		/// <summary>
		/// A component without the method is silently skipped, while Unity's SendMessage logs an
		/// error by default.
		/// </summary>
		public void SendMessage (string methodName) {
			foreach (Component component in components.ToArray ()) {
				component.Send (methodName);
			}
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		internal void Send (string methodName) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class MonoBehaviour : Component {

		// Runs the routine to its end at once: the stand-in has no frames to spread it over.
		public void StartCoroutine (IEnumerator routine) {
			while (routine.MoveNext ()) {
			}
		}
	}

	public class Camera : Component {
	}

	public class Sprite : Object {
	}

	public class WaitForSeconds {

		public WaitForSeconds (float seconds) {
		}
	}

	public static class PlayerPrefs {

		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			int value;
			ints.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static bool HasKey (string key) {
			return ints.ContainsKey (key);
		}
	}

	public static class Debug {

		public static void Log (object message) {
			System.Console.WriteLine (message);
		}
	}

	public static class Mathf {

		public static int FloorToInt (float f) {
			return (int)System.Math.Floor (f);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Slider : Component {
		public float value;
	}
}

namespace UnityEngine.SceneManagement {
}
