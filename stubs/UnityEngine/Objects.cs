// Stand-in for the Unity engine (not here): objects, hierarchy and the frame loop calling scripts by name.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		internal virtual bool alive => !destroyed;

		public static implicit operator bool (Object obj) => obj != null && obj.alive;

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here; any other Object fails the cast, where Unity
			// copies any Object.
			var go = ((GameObject)original).Clone (null);
			(go.transform.position, go.transform.rotation) = (position, rotation);
			return go;
		}

		/// <summary>
		/// Destroy acts at once, removing the object and its children mid-frame, while Unity waits
		/// until the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) => ((GameObject)obj).Kill ();

		public static T[] FindObjectsOfType<T> () =>
			Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object {
		internal List<Component> components = new ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && alive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new () {
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

		internal void Send (string method, params object[] args) {
			foreach (var script in components.OfType<MonoBehaviour> ().ToList ())
				script.Send (method, args);
		}

		internal GameObject Clone (Transform parent) {
			var go = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			(go.transform.position, go.transform.rotation, go.transform.parent) = (transform.position, transform.rotation, parent);
			go.components.AddRange (components.Skip (1).Select (c => c.Copy (go)));
			foreach (var child in transform.children)
				child.gameObject.Clone (go.transform);
			return go;
		}

		internal void Kill () {
			destroyed = true;
			Engine.objects.Remove (this);
			foreach (var child in transform.children)
				child.gameObject.Kill ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool alive => gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component Copy (GameObject owner) {
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	// Positions are kept in world space; moving a transform moves its children by as much.
	public class Transform : Component {
		internal List<Transform> children = new ();
		Transform up;
		Vector3 place;
		/// <summary>
		/// Rotation is a plain field: changing it neither turns nor moves the children, unlike a
		/// Unity transform.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get => up;
			set {
				up?.children.Remove (this);
				(up = value)?.children.Add (this);
			}
		}

		public Vector3 position {
			get => place;
			set {
				foreach (var child in children)
					child.position += value - place;
				place = value;
			}
		}

		public Transform GetChild (int index) => children[index];
		public void Rotate (float x, float y, float z) => rotation *= Quaternion.Euler (x, y, z);
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));

		public void CancelInvoke (string methodName) => Engine.invokes.RemoveAll (i => i.script == this && i.method == methodName);

		internal void Send (string method, object[] args) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
	}

	public static class Engine {
		internal static List<GameObject> objects = new ();
		internal static List<(MonoBehaviour script, string method, float time)> invokes = new ();

		public static void Frame () {
			foreach (var script in Object.FindObjectsOfType<MonoBehaviour> ()) {
				if (!script.gameObject.activeInHierarchy)
					continue;
				if (!script.started) {
					script.started = true;
					script.Send ("Start", null);
				}
				script.Send ("Update", null);
			}
			Time.time += Time.deltaTime;
			foreach (var call in invokes.Where (i => i.time <= Time.time).ToList ())
				if (invokes.Remove (call))
					call.script.Send (call.method, null);
			Physics.Step ();
			Input.down.Clear ();
		}
	}
}
