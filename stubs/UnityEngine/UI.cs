// Stand-in for Unity's UI (Text, Image, RawImage, Button), UnityEvent and EventSystem: data holders; a
// Button's onClick keeps the persistent listeners a prefab gives it, and the player clicks it by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	/// <summary>A call that a prefab binds: the method of a component, found by name when invoked.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	public class UnityEvent
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall> ();
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { Listeners ().Add (call); }
		public void RemoveAllListeners () { Listeners ().Clear (); }

		List<UnityAction> Listeners ()
		{
			if (listeners == null)
				listeners = new List<UnityAction> ();
			return listeners;
		}

		public void Invoke ()
		{
			foreach (PersistentCall call in persistentCalls.ToArray ()) {
				Component c = call.target as Component;
				if (c == null)
					continue;
				MethodInfo m = Host.Find (c.GetType (), call.methodName, 0);
				if (m == null)
					Debug.LogError ("UnityEvent: " + c.GetType ().Name + " has no method " + call.methodName);
				else
					Host.Invoke (c, m, null);
			}
			foreach (UnityAction action in Listeners ().ToArray ())
				action ();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
