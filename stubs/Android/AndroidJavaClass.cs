// Stands in for Unity's AndroidJavaClass: a Java class on the device stand-in. Any class name constructs;
// the one static field known is currentActivity of com.unity3d.player.UnityPlayer, the game's activity.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}

		public FieldType GetStatic<FieldType> (string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)AndroidActivity.Current;
			throw new Exception ("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + className);
		}
	}
}
