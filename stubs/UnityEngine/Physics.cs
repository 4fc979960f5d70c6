// Stand-in for the Unity engine's physics (not here): moving bodies, box colliders, enter events, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Collider : Component {
		public bool isTrigger, enabled = true;

		internal virtual Vector3 extents => Vector3.zero;

		internal bool Overlaps (Collider other) {
			Vector3 gap = transform.position - other.transform.position, reach = extents + other.extents;
			return Math.Abs (gap.x) < reach.x && Math.Abs (gap.y) < reach.y && Math.Abs (gap.z) < reach.z;
		}

		internal bool Hit (Vector3 origin, Vector3 direction) {
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float step = direction[i] == 0 ? 1e-9f : direction[i];
				float a = (transform.position[i] - extents[i] - origin[i]) / step, b = a + 2 * extents[i] / step;
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			return near >= 0 && near <= far;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);

		internal override Vector3 extents => size * 0.5f;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override Vector3 extents => new Vector3 (radius, radius, radius);
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new ();

		// True when an enabled, solid collider lies on the ray; one the ray starts inside is not seen.
		public static bool Raycast (Vector3 origin, Vector3 direction) =>
			Object.FindObjectsOfType<Collider> ().Any (c => c.enabled && !c.isTrigger && c.Hit (origin, direction));

		internal static void Step () {
			foreach (var body in Object.FindObjectsOfType<Rigidbody> ())
				body.transform.position += body.velocity * Time.deltaTime;
			var colliders = Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			foreach (var a in colliders.Where (c => c.GetComponent<Rigidbody> ()))
				foreach (var b in colliders)
					if (a.gameObject != b.gameObject && a.Overlaps (b)) {
						now.Add ((a, b));
						if (!touching.Contains ((a, b)) && a && b)
							Enter (a, b);
					}
			touching = now;
		}

		static void Enter (Collider a, Collider b) {
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.Send ("OnTriggerEnter", b);
				b.gameObject.Send ("OnTriggerEnter", a);
				return;
			}
			// A solid contact just stops the body and leaves the two overlapping, where Unity's
			// solver pushes them apart.
			a.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			a.gameObject.Send ("OnCollisionEnter", new Collision { gameObject = b.gameObject });
			b.gameObject.Send ("OnCollisionEnter", new Collision { gameObject = a.gameObject });
		}
	}
}
