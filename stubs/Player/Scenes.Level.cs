// The level scenes of the console player, one builder for every scene named in LEVELS: the city to
// destroy, with blank placeholder art.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void RegisterLevels ()
		{
			foreach (LevelData level in LEVELS.GetLevelDataSet ()) {
				string name = level.scene;
				Host.Scenes [name] = () => Level (name);
			}
		}

		/// <summary>
		/// SCENE with SceneGame and its camera; four ITEM buildings and a bank in front of the camera,
		/// a LIGHT, the GROUND, a ship far off on a clear line to the camera with its bullet (no
		/// collider: Bot blows it up by a tap near it on screen; not an ITEM, so it is no kill), the 3D
		/// text template and the EXPLOSION1 effect that bullets copy.
		/// </summary>
		static void Level (string sceneName)
		{
			GameObject scene = Make ("SCENE", null, Vector3.zero);
			MainCamera ("Main Camera", scene).transform.localPosition = new Vector3 (0, 100, 0);
			Make ("LIGHT", scene, new Vector3 (0, 200, 0), typeof(Light)).tag = "LIGHT";
			GameObject ground = Make ("GROUND", scene, new Vector3 (0, -1, 0), typeof(BoxCollider));
			ground.tag = "GROUND";
			ground.GetComponent<BoxCollider> ().size = new Vector3 (4000, 2, 4000);
			float[] xs = { -200, -120, 120, 200 };
			for (int i = 0; i < xs.Length; i++)
				Building ("building-" + (i + 1), scene, new Vector3 (xs [i], 0, 300));
			Building ("bank", scene, new Vector3 (-260, 0, 450));
			GameObject ship = Make ("ship", scene, new Vector3 (0, 0, 800));
			ship.AddComponent<BotShip> ().bullet = Resources.Load ("BULLET") as GameObject;
			Wreck (ship.AddComponent<ObjectBuildingSingle> ()).createCollider = false;
			Make ("AllText3D", scene, new Vector3 (0, -1000, 0), typeof(TextMesh));
			GameObject explosion = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("EXPLOSION1"), new Vector3 (0, -1000, 0), Quaternion.identity);
			explosion.name = "EXPLOSION1";
			explosion.transform.SetParent (scene.transform, true);
			scene.AddComponent<SceneGame> ().sceneName = sceneName;
		}

		static void Building (string name, GameObject scene, Vector3 position)
		{
			GameObject go = Make (name, scene, position, typeof(BoxCollider));
			go.tag = "ITEM";
			BoxCollider box = go.GetComponent<BoxCollider> ();
			box.center = new Vector3 (0, 25, 0);
			box.size = new Vector3 (30, 50, 30);
			Wreck (go.AddComponent<ObjectBuildingSingle> ());
		}

		/// <summary>The pieces and the explosion effect a building falls into.</summary>
		static ObjectBuildingSingle Wreck (ObjectBuildingSingle building)
		{
			building.pieceName = "PIECE-";
			building.explosionName = "EXPLOSION1";
			return building;
		}
	}
}
