// The scene builders of the console player. The game's scenes are not written as files: each builder
// makes only the objects that the code looks up or that a job needs, with blank placeholder art.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static partial class Scenes
	{
		public static void Register ()
		{
			Host.Scenes ["boot"] = Boot;
			Host.Scenes ["start"] = Start;
			Host.Scenes ["scene"] = Map;
			RegisterLevels ();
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

		/// <summary>
		/// The map: SCENE with SceneMain and its camera, which circles the globe; one LABLE-tagged
		/// marker per level on the globe, the scrolling intro text and the 3D text template. The markers
		/// go round the globe in five rows of latitude, so that from any city the camera turns to, no
		/// marker hides another.
		/// </summary>
		static void Map ()
		{
			GameObject scene = Make ("SCENE", null, Vector3.zero);
			GameObject cam = MainCamera ("Main Camera", scene);
			cam.transform.localPosition = new Vector3 (0, 0, -80);
			cam.AddComponent<CameraRotor3D> ();
			GameObject globe = Make ("GLOBE", scene, Vector3.zero);
			LevelData[] levels = LEVELS.GetLevelDataSet ();
			for (int i = 0; i < levels.Length; i++) {
				float a = i * 2 * Mathf.PI / levels.Length;
				float y = 4 * (i % 5 - 2);
				float r = Mathf.Sqrt (100 - y * y);
				GameObject lable = Make (levels [i].lable, globe, new Vector3 (r * Mathf.Sin (a), y, r * Mathf.Cos (a)), typeof(BoxCollider));
				lable.tag = "LABLE";
				lable.GetComponent<BoxCollider> ().size = new Vector3 (2, 2, 0.5f);
				Make ("LABLE", lable, Vector3.zero);
			}
			// The orbital satellite: BotOrbital swaps its one child for the station's skin.
			GameObject satellite = Make ("SATELLITE", scene, new Vector3 (0, 14, 0));
			Make ("skin", satellite, Vector3.zero);
			satellite.AddComponent<BotOrbital> ();
			// The intro ticker rides with the camera beyond the globe, so its collider never covers a marker.
			Make ("text-intro", cam, new Vector3 (0, 0, 100), typeof(ObjectText));
			Make ("AllText3D", scene, new Vector3 (0, -1000, 0), typeof(TextMesh));
			scene.AddComponent<SceneMain> ().sceneName = "scene";
		}
	}
}
