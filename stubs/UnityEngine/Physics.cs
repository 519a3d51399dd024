// Stand-in for Unity's physics and camera (UnityEngine): box colliders, raycasts by layer mask, trigger events,
// a perspective camera and the renderer's shadow mode. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal bool live => this && enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Distance along the ray to the box, or -1 when it misses or starts inside.</summary>
		internal float Intersect(Ray ray) {
			Vector3 p = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - transform.InverseTransformPoint(ray.origin);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float pi = i == 0 ? p.x : i == 1 ? p.y : p.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float h = (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
				if (Math.Abs(di) < 1e-9f) { if (pi < -h || pi > h) return -1; continue; }
				float t1 = (-h - pi) / di, t2 = (h - pi) / di;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin >= 0 && tmin <= tmax ? tmin : -1;
		}

		/// <summary>
		/// Returns an axis-aligned box around the rotated corners, so triggers here overlap more
		/// loosely than in Unity, which tests the oriented boxes themselves.
		/// </summary>
		internal (Vector3 min, Vector3 max) Bounds() {
			var corners = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				corners.Add(transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return (new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z)),
				new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z)));
		}
	}

	public static class Physics {
		static HashSet<(BoxCollider, BoxCollider)> __touching = new HashSet<(BoxCollider, BoxCollider)>();

		static IEnumerable<BoxCollider> Live() => Engine.objects.ToList().SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.live);

		/// <summary>Finds the nearest active collider on the mask's layers along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = default;
			float best = maxDistance;
			foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				float t = c.Intersect(ray);
				if (t >= 0 && t <= best) { best = t; hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c }; }
			}
			return hitInfo.collider != null;
		}

		/// <summary>The physics pass: OnTriggerEnter, Stay and Exit between triggers and the colliders they overlap.</summary>
		internal static void Step() {
			// Unity sends trigger messages only when one of the two colliders has a Rigidbody;
			// this pass needs none. When both colliders are triggers, both orderings go into now,
			// so each side gets every message twice, where Unity sends it once.
			var bounds = Live().ToDictionary(c => c, c => c.Bounds());
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (var t in bounds.Keys.Where(c => c.isTrigger))
				foreach (var o in bounds.Keys.Where(o => o != t && !Related(t.transform, o.transform) && Overlap(bounds[t], bounds[o])))
					now.Add((t, o));
			foreach (var pair in now) Send(pair, __touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in __touching.Where(p => !now.Contains(p) && p.Item1.live && p.Item2.live).ToList()) Send(pair, "OnTriggerExit");
			__touching = now;
		}

		static void Send((BoxCollider t, BoxCollider o) pair, string message) {
			foreach (var b in pair.t.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, pair.o);
			foreach (var b in pair.o.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, pair.t);
		}

		/// <summary>Colliders of one block (one an ancestor of the other) don't trigger each other.</summary>
		static bool Related(Transform a, Transform b) {
			for (var t = a; t != null; t = t.parent) if (t == b) return true;
			for (var t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}

		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
			a.min.x < b.max.x - 1e-4f && b.min.x < a.max.x - 1e-4f && a.min.y < b.max.y - 1e-4f && b.min.y < a.max.y - 1e-4f
			&& a.min.z < b.max.z - 1e-4f && b.min.z < a.max.z - 1e-4f;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>
		/// Takes any enabled, active camera, unlike Unity's Camera.main, which takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);

		float tan => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 pos) {
			var local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 rel = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((rel.x / rel.z / (tan * aspect) + 1) / 2 * Screen.width, (rel.y / rel.z / tan + 1) / 2 * Screen.height, rel.z);
		}
	}

	public class Renderer : Component {
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
