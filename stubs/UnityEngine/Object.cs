// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): instance ids,
// destroyed objects comparing equal to null, components, activation, messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID () { return id; }

		public override bool Equals (object other) { return ReferenceEquals (this, other) || (other == null && destroyed); }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b))
				return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }

		public static void Destroy (Object obj) { Host.QueueDestroy (obj); }
		public static void DestroyImmediate (Object obj) { Host.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all [0] : null;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Host.Objects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType (go))
					found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
						found.Add (c);
			}
			return found.ToArray ();
		}

		public static Object Instantiate (Object original) { return Cloner.Clone (original, null, Quaternion.identity, false); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone (original, position, rotation, true); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone (original, null, Quaternion.identity, false); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone (original, position, rotation, true); }

		/// <summary>A shallow copy with its own id, for assets such as meshes and materials.</summary>
		internal virtual Object CloneAsset ()
		{
			Object copy = (Object)MemberwiseClone ();
			copy.id = ++nextId;
			copy.destroyed = false;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal Transform transformRef;
		internal bool activeSelfValue = true;
		internal bool keep;
		internal bool isAsset;
		/// <summary>
		/// Any string can be set here; Unity gives an error for a tag that is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) : this (name, new Type[0]) { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			isAsset = Host.BuildingAsset;
			transformRef = new Transform ();
			Attach (transformRef);
			if (!isAsset)
				Host.Register (this);
			foreach (Type t in types)
				AddComponent (t);
		}

		public Transform transform { get { return transformRef; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || isAsset)
					return false;
				for (Transform t = transformRef; t != null; t = t.parentRef)
					if (!t.gameObject.activeSelfValue)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			if (value == activeSelfValue)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			bool now = activeInHierarchy;
			if (!was && now)
				Host.Activate (this);
			else if (was && !now)
				Host.Deactivate (this);
		}

		void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (GetComponent (req.m_Type0) == null)
					AddComponent (req.m_Type0);
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			Host.Created (c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add ((T)(object)c);
			return list.ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : default(T);
		}

		/// <summary>This object and its descendants, active ones only, as Unity's default.</summary>
		public T[] GetComponentsInChildren<T> ()
		{
			List<T> list = new List<T> ();
			Collect (this, list);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy)
				return;
			list.AddRange (go.GetComponents<T> ());
			foreach (Transform child in go.transformRef.children.ToArray ())
				Collect (child.gameObject, list);
		}

		public void SendMessage (string methodName) { Messages.Send (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { Messages.Send (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Messages.Send (this, methodName, value, true, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { Messages.Send (this, methodName, null, false, options); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { Messages.Upwards (this, methodName, value, true, options); }
		public void BroadcastMessage (string methodName) { Messages.Broadcast (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) { Messages.Broadcast (this, methodName, value, true, options); }

		/// <summary>The first active object with that name; a name with '/' is a path from a root.</summary>
		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.TrimStart ('/').Split (new[] { '/' }, 2);
				foreach (GameObject go in Host.Objects ())
					if (go.transformRef.parentRef == null && go.name == parts [0] && go.activeInHierarchy) {
						Transform t = go.transformRef.Find (parts [1]);
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Host.Objects ())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in Host.Objects ())
				if (go.tag == tag && go.activeInHierarchy)
					list.Add (go);
			return list.ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transformRef; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }

		public void SendMessage (string methodName) { owner.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { owner.SendMessage (methodName, value, options); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards (methodName, value, options); }
		public void BroadcastMessage (string methodName) { owner.BroadcastMessage (methodName); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool enabledCalled;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (awoken && owner.activeInHierarchy)
					Host.SetEnabled (this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Coroutines.Start (this, routine); }
		public void StopCoroutine (IEnumerator routine) { Coroutines.Stop (this, routine); }

		public static void print (object message) { Debug.Log (message); }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Only one required type here; Unity's attribute also has constructors naming two or three
		/// types, kept in m_Type1 and m_Type2.
		/// </summary>
		public Type m_Type0;
		public RequireComponent (Type type) { m_Type0 = type; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
