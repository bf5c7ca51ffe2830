// Stand-in for Unity's Camera and Physics: projection between screen and world (orthographic and
// perspective), and ray and sphere casts against enabled box and sphere colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		/// <summary>
		/// An enabled camera tagged MainCamera; of several (Unity leaves which one open), the one
		/// made last, so a scene loaded on top of another looks through its own camera.
		/// </summary>
		public static Camera main {
			get {
				Camera[] all = allCameras;
				for (int i = all.Length - 1; i >= 0; i--)
					if (all [i].tag == "MainCamera")
						return all [i];
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera> ();
				foreach (GameObject go in Host.Objects ())
					if (go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera> ())
							if (c.enabled)
								list.Add (c);
				return list.ToArray ();
			}
		}

		float Focal () { return Screen.height / 2f / (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2f); }
		float PixelsPerUnit () { return Screen.height / 2f / orthographicSize; }

		public Vector3 WorldToScreenPoint (Vector3 world)
		{
			Vector3 p = Quaternion.Inverse (transform.rotation) * (world - transform.position);
			float k = orthographic ? PixelsPerUnit () : (p.z == 0 ? 0 : Focal () / p.z);
			return new Vector3 (Screen.width / 2f + p.x * k, Screen.height / 2f + p.y * k, p.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 screen)
		{
			float k = orthographic ? 1f / PixelsPerUnit () : screen.z / Focal ();
			Vector3 p = new Vector3 ((screen.x - Screen.width / 2f) * k, (screen.y - Screen.height / 2f) * k, screen.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay (Vector3 screen)
		{
			if (orthographic)
				return new Ray (ScreenToWorldPoint (new Vector3 (screen.x, screen.y, nearClipPlane)), transform.forward);
			Vector3 dir = new Vector3 ((screen.x - Screen.width / 2f) / Focal (), (screen.y - Screen.height / 2f) / Focal (), 1f);
			return new Ray (transform.position, transform.rotation * dir);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hit) { return Cast (ray.origin, ray.direction, 0f, float.PositiveInfinity, out hit); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) { return Cast (origin, direction, 0f, float.PositiveInfinity, out hit); }
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hit) { return Cast (origin, direction, radius, float.PositiveInfinity, out hit); }
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { return Cast (origin, direction, radius, maxDistance, out hit); }

		/// <summary>The nearest enabled collider of an active object along the ray; a sphere cast grows each collider by the radius.</summary>
		static bool Cast (Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			direction = direction.normalized;
			float best = maxDistance;
			foreach (GameObject go in Host.Objects ()) {
				if (!go.activeInHierarchy)
					continue;
				foreach (Collider c in go.GetComponents<Collider> ()) {
					if (!c.enabled)
						continue;
					float d = c is SphereCollider ? Sphere ((SphereCollider)c, origin, direction, radius) : Box (c as BoxCollider, origin, direction, radius);
					if (d >= 0 && d <= best) {
						best = d;
						hit.collider = c;
						hit.distance = d;
						hit.point = origin + direction * d;
					}
				}
			}
			return hit.collider != null;
		}

		static float Sphere (SphereCollider s, Vector3 o, Vector3 d, float grow)
		{
			Vector3 ls = s.transform.lossyScale;
			float r = s.radius * Math.Max (Math.Abs (ls.x), Math.Max (Math.Abs (ls.y), Math.Abs (ls.z))) + grow;
			Vector3 oc = o - s.transform.TransformPoint (s.center);
			float b = Vector3.Dot (oc, d);
			float disc = b * b - (Vector3.Dot (oc, oc) - r * r);
			if (disc < 0)
				return -1f;
			float sq = (float)Math.Sqrt (disc);
			// As in Unity, a cast that starts inside a collider does not hit it
			float t = -b - sq;
			return t < 0 ? -1f : t;
		}

		/// <summary>A slab test in the box's own space, scale included.</summary>
		static float Box (BoxCollider box, Vector3 o, Vector3 d, float grow)
		{
			if (box == null)
				return -1f;
			Transform t = box.transform;
			Vector3 lo = t.InverseTransformPoint (o);
			Vector3 ld = t.InverseTransformPoint (o + d) - lo;
			Vector3 ls = t.lossyScale;
			Vector3 half = box.size / 2f + new Vector3 (Grow (grow, ls.x), Grow (grow, ls.y), Grow (grow, ls.z));
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] oo = { lo.x - box.center.x, lo.y - box.center.y, lo.z - box.center.z };
			float[] dd = { ld.x, ld.y, ld.z };
			float[] hh = { Math.Abs (half.x), Math.Abs (half.y), Math.Abs (half.z) };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (dd [i]) < 1e-9f) {
					if (oo [i] < -hh [i] || oo [i] > hh [i])
						return -1f;
					continue;
				}
				float t1 = (-hh [i] - oo [i]) / dd [i];
				float t2 = (hh [i] - oo [i]) / dd [i];
				tMin = Math.Max (tMin, Math.Min (t1, t2));
				tMax = Math.Min (tMax, Math.Max (t1, t2));
			}
			if (tMax < tMin || tMax < 0)
				return -1f;
			// ld is the world direction's length in local units, so t is already a world distance; as in
			// Unity, a cast that starts inside the box does not hit it
			return tMin >= 0 ? tMin : -1f;
		}

		static float Grow (float grow, float scale) { return scale == 0 ? 0 : grow / Math.Abs (scale); }
	}
}
