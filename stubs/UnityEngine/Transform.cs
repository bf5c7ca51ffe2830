// Stand-in for Unity's Transform: the hierarchy and the local and world pose of an object.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public Transform root {
			get {
				Transform t = this;
				while (t.parentRef != null)
					t = t.parentRef;
				return t;
			}
		}

		/// <summary>A direct child by name; "a/b" walks down.</summary>
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.name == part) {
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform parent {
			get { return parentRef; }
			set { SetParent (value); }
		}

		/// <summary>Moves under the new parent and keeps the world pose.</summary>
		public void SetParent (Transform newParent)
		{
			SetParent (newParent, true);
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentRef)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentRef != null)
				parentRef.children.Remove (this);
			parentRef = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive)
				Host.Activate (gameObject);
			else if (wasActive && !isActive)
				Host.Deactivate (gameObject);
		}

		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 lossyScale {
			get { return parentRef == null ? localScale : Vector3.Scale (parentRef.lossyScale, localScale); }
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentRef == null ? inParent : parentRef.TransformPoint (inParent);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (inParent - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}

		public Vector3 position {
			get { return parentRef == null ? localPosition : parentRef.TransformPoint (localPosition); }
			set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse (parentRef.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate (Vector3 axis, float angle) { Rotate (axis, angle, Space.Self); }

		public void Rotate (Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
			else
				rotation = Quaternion.AngleAxis (angle, axis) * rotation;
		}

		/// <summary>Turns about a world axis through the object's own position.</summary>
		public void RotateAround (Vector3 axis, float angle) { Rotate (axis, angle, Space.World); }

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position, Vector3.up); }
	}
}
