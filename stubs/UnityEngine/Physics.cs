// Stand-in for the Unity engine: plain box physics. A collider is an axis-aligned box; a rigidbody moves by its velocity, held back by boxes that no rigidbody carries.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
		internal Vector3 min => transform.position - transform.size (size) * 0.5f;
		internal Vector3 max => transform.position + transform.size (size) * 0.5f;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float drag;
	}

	public class Collision {
		public Collider collider;
		public Transform transform => collider.transform;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> ignored = new (), contacts = new ();

		static List<Collider> Colliders () => Engine.Live ().SelectMany (o => o.components.OfType<Collider> ()).ToList ();

		public static void IgnoreCollision (Collider a, Collider b) {
			ignored.Add ((a, b));
			ignored.Add ((b, a));
		}

		// The nearest box that the ray enters within the distance; a box that holds the origin is passed through.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			hit = default;
			N.Vector3 o = origin, dir = N.Vector3.Normalize (direction);
			foreach (var c in Colliders ()) {
				N.Vector3 a = c.min, b = c.max;
				if (Enumerable.Range (0, 3).All (i => o[i] > a[i] && o[i] < b[i]))
					continue;
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (MathF.Abs (dir[i]) < 1e-6f) {
						if (o[i] < a[i] || o[i] > b[i])
							near = float.MaxValue;
						continue;
					}
					float t1 = (a[i] - o[i]) / dir[i], t2 = (b[i] - o[i]) / dir[i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far) {
					distance = near;
					hit.collider = c;
				}
			}
			return hit.collider is not null;
		}

		static bool Overlap (Collider a, Collider b) {
			Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
			return alo.x < bhi.x && blo.x < ahi.x && alo.y < bhi.y && blo.y < ahi.y && alo.z < bhi.z && blo.z < ahi.z;
		}

		// How many of the fixed boxes the collider runs into.
		static int Blocking (Collider c, List<Collider> fixedBoxes) => c is null || c.isTrigger ? 0
			: fixedBoxes.Count (s => !ignored.Contains ((c, s)) && Overlap (c, s));
		static bool Carried (Transform t) => t is not null && (t.gameObject.rigidbody is not null || Carried (t.parent));

		// Moves the rigidbodies, axis by axis, stopped by boxes that no rigidbody carries; then sends a message to both
		// objects of each pair of boxes that starts to overlap.
		internal static void Step () {
			var fixedBoxes = Colliders ().Where (s => !s.isTrigger && !Carried (s.transform)).ToList ();
			foreach (var body in Engine.Live ().SelectMany (o => o.components.OfType<Rigidbody> ())) {
				foreach (var axis in new[] { new Vector3 (1, 0, 0), Vector3.up, Vector3.forward }) {
					var step = Vector3.Scale (body.velocity * Time.deltaTime, axis);
					int before = Blocking (body.collider, fixedBoxes);
					body.transform.position += step;
					if (Blocking (body.collider, fixedBoxes) > before) {
						body.transform.position -= step;
						body.velocity -= Vector3.Scale (body.velocity, axis);
					}
				}
				body.velocity = body.velocity * Math.Max (0, 1 - body.drag * Time.deltaTime);
			}
			var all = Colliders ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (ignored.Contains ((a, b)) || !Overlap (a, b))
						continue;
					now.Add ((a, b));
					now.Add ((b, a));
					if (contacts.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Engine.Send (a.gameObject, "OnTriggerEnter", b);
						Engine.Send (b.gameObject, "OnTriggerEnter", a);
					} else {
						Engine.Send (a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send (b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			contacts = now;
		}
	}
}
