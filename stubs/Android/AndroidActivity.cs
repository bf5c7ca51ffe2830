// Part of the Android device stand-in (not a Unity type): the game's Android activity, the currentActivity
// of com.unity3d.player.UnityPlayer. IsAdvCallBack answers 1 (an ad is ready); ShowADPanel(code) shows the
// ad (logged) and then sends GetAD(code) to the active object named UICommunicator, as UnitySendMessage
// does; ShowKFBtn answers 1; QuitGame quits; Shake is logged. Any other method is missing.
namespace UnityEngine
{
	class AndroidActivity : AndroidJavaObject
	{
		internal static readonly AndroidActivity Current = new AndroidActivity ();

		AndroidActivity () : base ("com.unity3d.player.UnityPlayerActivity")
		{
		}

		internal override object Invoke (string methodName, object[] args)
		{
			switch (methodName) {
			case "IsAdvCallBack":
				return 1;
			case "ShowKFBtn":
				return 1;
			case "ShowADPanel":
				string code = (string)args [0];
				Debug.Log ("Android: ad " + code + " shown");
				GameObject receiver = GameObject.Find ("UICommunicator");
				if (receiver == null)
					Debug.LogWarning ("Android: UnitySendMessage: object UICommunicator not found!");
				else
					receiver.SendMessage ("GetAD", code);
				return null;
			case "QuitGame":
				Application.Quit ();
				return null;
			case "Shake":
				Debug.Log ("Android: vibrate");
				return null;
			}
			return base.Invoke (methodName, args);
		}
	}
}
