// Stand-in for the Unity engine's objects and components: only the members that the scripts, the
// example host and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? b && ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Removes and marks the object at once, so it is gone for the rest of the calling code;
		/// Unity instead defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject go) {
				foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
				go.transform.parent = null;
				go.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(go);
			} else if (o is Component c) {
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject", params Type[] types) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(typeof(Transform));
			foreach (Type type in types) AddComponent(type);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag. Unlike Unity, no OnEnable or OnDisable is sent, and Awake waits for
		/// the next frame.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Unlike Unity, adding a component to an active object runs no Awake or OnEnable here;
		/// Awake comes with the next Engine.Frame.
		/// </summary>
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// Unlike Unity's default, this also searches inactive children, and the object itself when
		/// it is inactive.
		/// </summary>
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			bool received = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) received |= Engine.Send(b, methodName);
			if (!received && options == SendMessageOptions.RequireReceiver) MonoBehaviour.print("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		/// <summary>Finds an object by name, active or not, for the host.</summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	/// <summary>Holds world position and rotation; a new parent keeps them, as the engine does by default.</summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public class RectTransform : Transform {}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print(object message) { Engine.Print(message); }

		public void Invoke(string methodName, float time) {
			Engine.Step(this, Delayed(time, methodName));
		}

		System.Collections.IEnumerator Delayed(float time, string methodName) {
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}

		public void StartCoroutine(string methodName, object value = null) {
			object[] args = value == null ? new object[0] : new[] { value };
			Engine.Step(this, (System.Collections.IEnumerator)Engine.Run(this, Engine.Method(GetType(), methodName), args));
		}
	}

	public class Camera : Behaviour {
		/// <summary>The camera of the active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o ? o.GetComponent<Camera>() : null;
			}
		}
	}

	public class Animator : Behaviour {}

	public class Collider : Component {}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Records whether it plays and prints each sound it is asked for.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			MonoBehaviour.print("Play " + clip.name);
		}

		public void Pause() {
			isPlaying = false;
			MonoBehaviour.print("Pause " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			MonoBehaviour.print("PlayOneShot " + clip.name + " volume " + volumeScale);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			MonoBehaviour.print("PlayClipAtPoint " + clip.name + " at " + position + " volume " + volume);
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}
}
