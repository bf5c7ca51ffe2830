// Stands in for Unity's AndroidJavaObject: a Java object on the device stand-in. A plain object has no
// methods; every call throws as a missing Java method does. The game's activity (AndroidActivity) answers
// the calls it knows.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;

		internal AndroidJavaObject (string className)
		{
			this.className = className;
		}

		public void Call (string methodName, params object[] args)
		{
			Invoke (methodName, args);
		}

		public ReturnType Call<ReturnType> (string methodName, params object[] args)
		{
			return (ReturnType)Invoke (methodName, args);
		}

		internal virtual object Invoke (string methodName, object[] args)
		{
			throw new Exception ("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + className);
		}
	}
}
