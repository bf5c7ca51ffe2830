// Stand-in for the Unity player loop: the life cycle of components (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy), end-of-frame destruction, scene loading and time.
// The console player (stubs/Player) and the tests drive it one frame at a time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Seconds of game time per frame.</summary>
		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested;
		/// <summary>Every line the engine prints (Debug.Log and the rest) goes here.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Scene builders by scene name, registered by the player.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		internal static bool BuildingAsset;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Object> destroyQueue = new List<Object> ();
		static List<Component> pendingAwake;
		static string pendingScene;
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo> ();

		internal static void Register (GameObject go) { objects.Add (go); }
		internal static IEnumerable<GameObject> Objects ()
		{
			foreach (GameObject go in objects.ToArray ())
				if (!go.destroyed)
					yield return go;
		}

		/// <summary>Destroys every object and starts time again: a fresh engine for a test.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in Objects ())
				if (go.transform.parentRef == null)
					DestroyNow (go);
			objects.Clear ();
			destroyQueue.Clear ();
			loading.Clear ();
			Coroutines.Clear ();
			pendingScene = null;
			pendingAwake = null;
			Time.time = 0;
			Time.deltaTime = FrameTime;
			QuitRequested = false;
			Input.Clear ();
		}

		/// <summary>Builds a scene: its objects are all made, then each Awake runs.</summary>
		public static void BuildScene (string name)
		{
			Action build;
			if (!Scenes.TryGetValue (name, out build)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded: no builder is registered");
				return;
			}
			Batch (build);
		}

		/// <summary>Runs the action with Awake held back, then wakes what it made.</summary>
		internal static void Batch (Action action)
		{
			List<Component> outer = pendingAwake;
			pendingAwake = new List<Component> ();
			List<Component> made = pendingAwake;
			try {
				action ();
			} finally {
				pendingAwake = outer;
			}
			foreach (Component c in made)
				if (!c.destroyed && !c.awoken && c.owner.activeInHierarchy)
					Wake (c);
		}

		internal static void Created (Component c)
		{
			if (pendingAwake != null)
				pendingAwake.Add (c);
			else if (c.owner.activeInHierarchy)
				Wake (c);
		}

		static void Wake (Component c)
		{
			c.awoken = true;
			Call (c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && !b.destroyed && b.enabled && !b.enabledCalled && b.owner.activeInHierarchy) {
				b.enabledCalled = true;
				Call (b, "OnEnable");
			}
		}

		internal static void Activate (GameObject go)
		{
			if (pendingAwake != null) {
				foreach (Component c in go.GetComponentsInChildren<Component> ())
					if (!c.awoken && !pendingAwake.Contains (c))
						pendingAwake.Add (c);
				return;
			}
			foreach (Component c in go.components.ToArray ()) {
				if (c.destroyed)
					continue;
				if (!c.awoken)
					Wake (c);
				else if (c is Behaviour && ((Behaviour)c).enabled && !((Behaviour)c).enabledCalled)
					SetEnabled ((Behaviour)c, true);
			}
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf && go.activeInHierarchy)
					Activate (child.gameObject);
		}

		internal static void Deactivate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ())
				if (c is Behaviour && ((Behaviour)c).enabledCalled)
					SetEnabled ((Behaviour)c, false);
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf)
					Deactivate (child.gameObject);
		}

		internal static void SetEnabled (Behaviour b, bool on)
		{
			if (!b.awoken) {
				if (on)
					Wake (b);
				return;
			}
			if (b.enabledCalled == on)
				return;
			b.enabledCalled = on;
			// This stops coroutines even when only the component is disabled, unlike Unity, where
			// disabling a MonoBehaviour leaves its coroutines running and only deactivating its
			// GameObject or destroying it stops them.
			if (!on && b is MonoBehaviour)
				Coroutines.StopAll ((MonoBehaviour)b);
			Call (b, on ? "OnEnable" : "OnDisable");
		}

		internal static void QueueDestroy (Object obj)
		{
			if (!ReferenceEquals (obj, null) && !obj.destroyed && !destroyQueue.Contains (obj))
				destroyQueue.Add (obj);
		}

		internal static void DestroyNow (Object obj)
		{
			if (ReferenceEquals (obj, null) || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy)
					Deactivate (go);
				DestroyTree (go);
				Transform parent = go.transform.parentRef;
				if (parent != null)
					parent.children.Remove (go.transform);
				go.transform.parentRef = null;
				return;
			}
			Component c = obj as Component;
			if (c != null) {
				// Destroying a Transform is ignored here with no message, while Unity refuses it
				// and logs an error.
				if (c is Transform)
					return;
				if (c is Behaviour && ((Behaviour)c).enabledCalled)
					SetEnabled ((Behaviour)c, false);
				if (c.awoken)
					Call (c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove (c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree (GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components.ToArray ()) {
				if (c is MonoBehaviour)
					Coroutines.StopAll ((MonoBehaviour)c);
				if (c.awoken && !(c is Transform))
					Call (c, "OnDestroy");
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToArray ())
				DestroyTree (child.gameObject);
			objects.Remove (go);
		}

		internal static void LoadSingle (string name) { pendingScene = name; }

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, loading, destruction.</summary>
		public static void Step ()
		{
			Time.deltaTime = FrameTime;
			Input.BeginFrame ();
			List<MonoBehaviour> live = Live ();
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs (b)) {
					b.started = true;
					Call (b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, unlike Unity, where it runs on its own
			// fixed time step, zero or more times per frame.
			foreach (string phase in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in live)
					if (b.started && Runs (b))
						Call (b, phase);
			Coroutines.Resume ();
			foreach (MonoBehaviour b in live)
				if (b.started && Runs (b))
					Call (b, "LateUpdate");
			foreach (AsyncOperation op in loading.ToArray ())
				op.Advance ();
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue [0];
				destroyQueue.RemoveAt (0);
				DestroyNow (obj);
			}
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject go in Objects ())
					if (go.transform.parentRef == null && !go.keep)
						DestroyNow (go);
				BuildScene (name);
			}
			// Time always advances by the fixed FrameTime, whatever real time the frame took,
			// unlike Unity, where deltaTime and time follow the measured frame duration.
			Time.time += FrameTime;
		}

		static bool Runs (MonoBehaviour b) { return !b.destroyed && b.enabled && b.owner.activeInHierarchy; }

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in Objects ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && c.awoken)
							list.Add ((MonoBehaviour)c);
			return list;
		}

		/// <summary>A method of the component's class or a base class, private ones included.</summary>
		internal static MethodInfo Find (Type type, string method, int args)
		{
			string key = type.FullName + "." + method + "/" + args;
			MethodInfo found;
			if (methodCache.TryGetValue (key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method && m.GetParameters ().Length == args && !m.IsGenericMethod) {
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			methodCache [key] = found;
			return found;
		}

		/// <summary>Calls a life-cycle method; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static void Call (Component c, string method)
		{
			MethodInfo m = Find (c.GetType (), method, 0);
			if (m != null)
				Invoke (c, m, null);
		}

		internal static object Invoke (Component c, MethodInfo m, object[] args)
		{
			try {
				object result = m.Invoke (c, args);
				if (result is System.Collections.IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine ((System.Collections.IEnumerator)result);
				return result;
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				Debug.LogError (inner.GetType ().Name + ": " + inner.Message + "\n" + inner.StackTrace);
				return null;
			}
		}
	}
}
