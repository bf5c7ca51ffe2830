// The scene builders of the console player. The game's scenes are not written as files: each builder
// makes only the objects that the code looks up or that a job needs, with blank placeholder art.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Scenes
	{
		public static void Register ()
		{
			Host.Scenes ["boot"] = Boot;
			Host.Scenes ["start"] = Start;
		}

		/// <summary>An object under the parent at a local position, with the components given.</summary>
		public static GameObject Make (string name, GameObject parent, Vector3 local, params Type[] components)
		{
			GameObject go = new GameObject (name);
			if (parent != null)
				go.transform.SetParent (parent.transform, false);
			go.transform.localPosition = local;
			foreach (Type t in components)
				go.AddComponent (t);
			return go;
		}

		public static GameObject MainCamera (string name, GameObject parent)
		{
			GameObject cam = Make (name, parent, Vector3.zero, typeof(Camera));
			cam.tag = "MainCamera";
			return cam;
		}

		/// <summary>Scene 0: the support panel with its tips, the start button and UICommunicator.</summary>
		static void Boot ()
		{
			GameObject panel = Make ("CustomerService", null, Vector3.zero);
			Make ("btnCustomerService", panel, Vector3.zero, typeof(Button));
			Make ("btnHide", panel, Vector3.zero, typeof(Button)).SetActive (false);
			Make ("Tips", panel, Vector3.zero, typeof(Text)).SetActive (false);
			CustomerService service = panel.AddComponent<CustomerService> ();
			service.No1 = Make ("No1", panel, Vector3.zero, typeof(Image));
			service.No2 = Make ("No2", panel, Vector3.zero, typeof(Image));
			service.No1.SetActive (false);
			service.No2.SetActive (false);
			Button start = Make ("btnStart", panel, Vector3.zero, typeof(Button)).GetComponent<Button> ();
			start.onClick.persistentCalls.Add (new UnityEngine.Events.PersistentCall { target = service, methodName = "StartGame" });
			Make ("UICommunicator", null, Vector3.zero, typeof(UICommunicator));
		}

		/// <summary>The loading screen: a main camera and START with the children it looks up.</summary>
		static void Start ()
		{
			MainCamera ("Main Camera", null);
			GameObject start = Make ("START", null, Vector3.zero);
			Make ("txt-intro", start, new Vector3 (0, 2, 0), typeof(ObjectText));
			Make ("txt", start, new Vector3 (0, 1, 0), typeof(ObjectText));
			Make ("txt-percent", start, new Vector3 (0, 0.5f, 0), typeof(ObjectText));
			Make ("arrow", start, new Vector3 (0, -1.5f, 0), typeof(BoxCollider), typeof(TouchObject));
			Make ("star", start, Vector3.zero);
			start.AddComponent<START> ();
		}
	}
}
