// Stand-in for Unity's Instantiate: a deep copy of an object tree. Serialized fields (public or
// [SerializeField]) are copied, references into the copied tree point at the copies, and Awake runs once
// the whole copy exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone (Object original, Vector3? position, Quaternion rotation, bool placed)
		{
			if (ReferenceEquals (original, null) || original.destroyed)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return original.CloneAsset ();
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = null;
			Host.Batch (() => {
				copy = CopyTree (source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>> (map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields (pair.Key, pair.Value, map);
				if (placed) {
					copy.transform.localPosition = position.Value;
					copy.transform.localRotation = rotation;
				}
			});
			return original is GameObject ? copy : map [original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (src.name);
			go.tag = src.tag;
			go.activeSelfValue = src.activeSelfValue;
			map [src] = go;
			map [src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) {
				t.parentRef = parent;
				parent.children.Add (t);
			}
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance (c.GetType (), true);
				nc.owner = go;
				go.components.Add (nc);
				map [c] = nc;
				if (c is Behaviour)
					((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				Host.Created (nc);
			}
			foreach (Transform child in src.transform.children)
				CopyTree (child.gameObject, t, map);
			return go;
		}

		/// <summary>
		/// The game's scripts keep their serialized fields; the engine's own components are data
		/// holders and keep all their fields.
		/// </summary>
		static void CopyFields (Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool engine = src.GetType ().Assembly == typeof(Cloner).Assembly;
			for (Type t = src.GetType (); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine ? !f.IsNotSerialized : Serialized (f))
						f.SetValue (dst, CopyValue (f.GetValue (src), map));
		}

		static bool Serialized (FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom (f.FieldType))
				return false;
			return f.IsPublic || f.IsDefined (typeof(SerializeField), true);
		}

		static object CopyValue (object value, Dictionary<Object, Object> map)
		{
			// A null reference stays null in the copy, while Unity gives a serialized field of a
			// plain [Serializable] class a new instance.
			if (value == null || value is string || value.GetType ().IsPrimitive || value.GetType ().IsEnum)
				return value;
			Object uo = value as Object;
			if (!ReferenceEquals (uo, null)) {
				Object mapped;
				return map.TryGetValue (uo, out mapped) ? mapped : uo;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (CopyValue (array.GetValue (i), map), i);
				return copy;
			}
			Type type = value.GetType ();
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance (type);
				foreach (object item in (IList)value)
					list.Add (CopyValue (item, map));
				return list;
			}
			if (type.IsValueType)
				return value;
			if (type.IsSerializable || type.Assembly == typeof(Cloner).Assembly) {
				object copy = Activator.CreateInstance (type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (copy, CopyValue (f.GetValue (value), map));
				return copy;
			}
			// Any other reference is shared with the original; Unity does not serialize such a
			// field, so there the copy keeps whatever its own field initializer gives.
			return value;
		}
	}
}
