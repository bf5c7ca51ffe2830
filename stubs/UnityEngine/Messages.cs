// Stand-in for Unity's SendMessage, SendMessageUpwards and BroadcastMessage: the named method, private
// ones included, is called on every MonoBehaviour of the objects, with 0 or 1 argument.
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		internal static void Send (GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver (go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + method + " has no receiver!");
		}

		internal static void Upwards (GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.transform; t != null; t = t.parentRef)
				received |= Deliver (t.gameObject, method, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + method + " has no receiver!");
		}

		internal static void Broadcast (GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!BroadcastTree (go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("BroadcastMessage " + method + " has no receiver!");
		}

		static bool BroadcastTree (GameObject go, string method, object value, bool hasValue)
		{
			bool received = Deliver (go, method, value, hasValue);
			foreach (Transform child in go.transform.children.ToArray ())
				received |= BroadcastTree (child.gameObject, method, value, hasValue);
			return received;
		}

		/// <summary>
		/// A value whose type the method's parameter does not take is an error, as in Unity: the
		/// method is not called.
		/// </summary>
		static bool Deliver (GameObject go, string method, object value, bool hasValue)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray ()) {
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo one = Host.Find (c.GetType (), method, 1);
				MethodInfo none = Host.Find (c.GetType (), method, 0);
				if (one == null && none == null)
					continue;
				received = true;
				if (hasValue && one != null && Takes (one, value))
					Host.Invoke (c, one, new[] { value });
				else if (none != null)
					Host.Invoke (c, none, null);
				else
					Debug.LogError ("Failed to call function " + method + " of class " + c.GetType ().Name
						+ (hasValue ? ": the argument " + (value == null ? "null" : value.GetType ().Name) + " does not fit " + one.GetParameters () [0].ParameterType.Name
							: ". Calling function " + method + " with no parameters but the function requires 1."));
			}
			return received;
		}

		static bool Takes (MethodInfo m, object value)
		{
			System.Type t = m.GetParameters () [0].ParameterType;
			return value == null ? !t.IsValueType : t.IsInstanceOfType (value);
		}
	}
}
