// Stand-in for Unity's Time, Screen, Input, Application, Debug, SystemInfo and Handheld. Time moves by
// the host's fixed step; input is what the player sets for the next frame; the screen is 1024 x 768.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This is game time, moved by the host's step; Unity's value is real time since startup,
		/// which goes on even when the game is paused.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 160f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum KeyCode { None, Escape, Home, P }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>The player sets the mouse and keys; a frame reads what was set before it began. No touches come.</summary>
	public static class Input
	{
		static bool mouseDown, mouseWasDown, mouseDownThisFrame;
		static Vector3 mousePos;
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode> ();
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode> ();
		static readonly Touch[] touchesNow = new Touch[0];

		public static void SetMouse (Vector3 position, bool down)
		{
			mousePos = position;
			mouseDown = down;
		}

		public static void PressKey (KeyCode key) { keysNext.Add (key); }

		internal static void BeginFrame ()
		{
			mouseDownThisFrame = mouseDown && !mouseWasDown;
			mouseWasDown = mouseDown;
			keysNow = new HashSet<KeyCode> (keysNext);
			keysNext.Clear ();
		}

		internal static void Clear ()
		{
			mouseDown = mouseWasDown = mouseDownThisFrame = false;
			keysNext.Clear ();
			keysNow.Clear ();
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton (int button) { return button == 0 && mouseWasDown; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDownThisFrame; }
		public static bool GetKeyDown (KeyCode key) { return keysNow.Contains (key); }
		public static int touchCount { get { return touchesNow.Length; } }
		public static Touch[] touches { get { return (Touch[])touchesNow.Clone (); } }
		public static Touch GetTouch (int index) { return touchesNow [index]; }
		public static Vector3 acceleration { get { return new Vector3 (0, 0, -1); } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		/// <summary>GAME_DATA_PATH, else save/ under the working folder.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("GAME_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Directory.GetCurrentDirectory (), "save");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable ("LANG") ?? "";
				return lang.StartsWith ("ru") ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Host.QuitRequested = true;
		}

		public static AsyncOperation LoadLevelAdditiveAsync (string levelName)
		{
			AsyncOperation op = new AsyncOperation (levelName);
			Host.loading.Add (op);
			return op;
		}
	}

	/// <summary>An additive scene load: progress grows over a few frames, then the scene is built.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly string scene;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		internal AsyncOperation (string scene) { this.scene = scene; }

		internal void Advance ()
		{
			if (progress < 0.85f) {
				progress += 0.3f;
				return;
			}
			Host.loading.Remove (this);
			Host.BuildScene (scene);
			progress = 1f;
			isDone = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Host.Output ("[Log] " + message); }
		public static void LogWarning (object message) { Host.Output ("[Warning] " + message); }
		public static void LogError (object message)
		{
			Host.Output ("[Error] " + message);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString (); } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log ("PlayFullScreenMovie " + path);
			return true;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only named by a using line of the game's code; the social platform is not used.</summary>
	public interface ISocialPlatform { }
}
