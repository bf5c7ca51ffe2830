// The player's commands: wait, tap, click, key, screen, quit. Each command and every log line goes to
// standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
	public class Runner
	{
		/// <summary>Registers the builders and loads the first scene.</summary>
		public void Start (string scene)
		{
			Scenes.Register ();
			Host.BuildScene (scene);
		}

		public void Run (TextReader input)
		{
			string line;
			while (!Host.QuitRequested && (line = input.ReadLine ()) != null) {
				line = line.Trim ();
				if (line.Length > 0 && !line.StartsWith ("#"))
					Execute (line);
			}
		}

		public void Execute (string line)
		{
			Host.Output ("> " + line);
			string[] parts = line.Split (new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts [1].Trim () : "";
			switch (parts [0]) {
			case "wait":
				Wait (float.Parse (arg, CultureInfo.InvariantCulture));
				break;
			case "tap":
				Tap (arg);
				break;
			case "click":
				Click (arg);
				break;
			case "key":
				Input.PressKey ((KeyCode)Enum.Parse (typeof(KeyCode), arg));
				Frames (1);
				break;
			case "screen":
				Screen ();
				break;
			case "quit":
				Host.QuitRequested = true;
				break;
			default:
				Host.Output ("unknown command: " + parts [0]);
				break;
			}
		}

		public void Frames (int count)
		{
			for (int i = 0; i < count && !Host.QuitRequested; i++)
				Host.Step ();
		}

		public void Wait (float seconds)
		{
			Frames (Mathf.Max (1, Mathf.CeilToInt (seconds / Host.FrameTime - 0.001f)));
		}

		/// <summary>A press for one frame, then a release, at a screen point or over an object.</summary>
		void Tap (string arg)
		{
			string[] xy = arg.Split (' ');
			Vector3 point;
			float x, y;
			if (xy.Length == 2 && float.TryParse (xy [0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			    && float.TryParse (xy [1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				point = new Vector3 (x, y, 0);
			else {
				GameObject target = Find (arg);
				if (target == null || Camera.main == null) {
					Host.Output ("no active object " + arg + " to tap");
					return;
				}
				BoxCollider box = target.GetComponent<BoxCollider> ();
				Vector3 world = box != null ? target.transform.TransformPoint (box.center) : target.transform.position;
				point = Camera.main.WorldToScreenPoint (world);
				Host.Output (string.Format (CultureInfo.InvariantCulture, "tap at {0:F0} {1:F0}", point.x, point.y));
			}
			Input.SetMouse (point, true);
			Frames (1);
			Input.SetMouse (point, false);
			Frames (1);
		}

		/// <summary>An active object by name, or by a path "PARENT/CHILD" from an object with the first name.</summary>
		public static GameObject Find (string path)
		{
			string[] parts = path.Split (new[] { '/' }, 2);
			foreach (Object o in Object.FindObjectsOfType (typeof(GameObject))) {
				GameObject go = (GameObject)o;
				if (go.name != parts [0])
					continue;
				Transform t = parts.Length > 1 ? go.transform.Find (parts [1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>Invokes the onClick of the active UI Button with that name (or path).</summary>
		void Click (string name)
		{
			GameObject target = Find (name);
			if (target != null && target.GetComponent<Button> () != null) {
				target.GetComponent<Button> ().onClick.Invoke ();
				Frames (1);
				return;
			}
			Host.Output ("no active button " + name);
		}

		/// <summary>Prints each active root object with its active children, and the texts they show.</summary>
		void Screen ()
		{
			foreach (Object go in Object.FindObjectsOfType (typeof(GameObject)))
				if (((GameObject)go).transform.parent == null)
					Print (((GameObject)go).transform, 0);
		}

		void Print (Transform t, int depth)
		{
			if (!t.gameObject.activeSelf)
				return;
			string shown = "";
			Text text = t.GetComponent<Text> ();
			if (text != null && text.text.Length > 0)
				shown += " \"" + text.text.Replace ("\n", "\\n") + "\"";
			TextMesh mesh = t.GetComponent<TextMesh> ();
			if (mesh != null && mesh.text.Length > 0)
				shown += " \"" + mesh.text.Replace ("\n", "\\n") + "\"";
			Host.Output (new string (' ', depth * 2) + t.name + shown);
			for (int i = 0; i < t.childCount; i++)
				Print (t.GetChild (i), depth + 1);
		}
	}
}
