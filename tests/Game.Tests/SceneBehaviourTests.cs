// Scene behaviours, most of which no scene or prefab of the game places yet: each is added to an object
// through the engine, as a scene would hold it, and run frames; input goes in as mouse presses, and as the
// CatchMessage that ROOT broadcasts.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneBehaviourTests
	{
		/// <summary>Takes the messages that the game's behaviours send up, as ROOT does.</summary>
		class Receiver : MonoBehaviour
		{
			public readonly List<string> messages = new List<string> ();
			void MessageManager (string message) { messages.Add (message); }
		}

		static GameObject Make (string name, GameObject parent, Vector3 position, params System.Type[] components)
		{
			return Player.Scenes.Make (name, parent, position, components);
		}

		/// <summary>The mouse at a world point, held or released, for one frame.</summary>
		static void Mouse (Play play, Vector3 world, bool down)
		{
			Input.SetMouse (Camera.main.WorldToScreenPoint (world), down);
			play.Runner.Frames (1);
		}

		/// <summary>
		/// A drag through points 2 from the wheel's centre at these angles, one a frame, held still for a
		/// frame after the press and before it lets go: an object reads the touch point of the frame it
		/// is in, and the tap or slide of the frame before.
		/// </summary>
		static void Drag (Play play, params float[] degrees)
		{
			Mouse (play, OnCircle (degrees [0]), true);
			foreach (float a in degrees)
				Mouse (play, OnCircle (a), true);
			Mouse (play, OnCircle (degrees [degrees.Length - 1]), true);
			Mouse (play, OnCircle (degrees [degrees.Length - 1]), false);
		}

		static Vector3 OnCircle (float degrees)
		{
			return Quaternion.AngleAxis (degrees, Vector3.forward) * Vector3.right * 2;
		}

		[Fact]
		public void FrameAnimationsShowEveryFrameAndLoop ()
		{
			Play play = new Play ();
			// Frames 1 to 3, looping forward only.
			AnimatedSprite sprite = Make ("sprite", null, Vector3.zero).AddComponent<AnimatedSprite> ();
			sprite.cadersName = "f";
			sprite.lastCader = 3;
			sprite.loop = true;
			sprite.frontAndBack = false;
			sprite.startOnAwake = true;
			// Six frames 1 wide and 2 apart in a strip 8 wide: three to a row.
			AnimationCaders strip = Make ("strip", null, Vector3.zero, typeof(Sprite2D)).AddComponent<AnimationCaders> ();
			strip.texSize = new Vector2 (8, 8);
			strip.cadersNumber = 6;
			// Rain of 2 s whose clip of 0.2 s comes back 0.3 s after each pass.
			GameObject rain = Make ("rain", null, Vector3.zero, typeof(Animation));
			Animation clip = rain.GetComponent<Animation> ();
			clip.clip = new AnimationClip { name = "rain", length = 0.2f };
			rain.AddComponent<ObjectAnimator> ().delayAnimation = 0.3f;
			ObjectRain rainer = rain.AddComponent<ObjectRain> ();
			rainer.rainTime = 2;
			rainer.messageToStart = "RAIN";
			SpriteTextureMap2D drop = Make ("drop", rain, Vector3.zero, typeof(SpriteTextureMap2D)).GetComponent<SpriteTextureMap2D> ();

			play.Runner.Frames (1);
			rain.BroadcastMessage ("CatchMessage", "RAIN", SendMessageOptions.DontRequireReceiver);
			List<string> shown = new List<string> { sprite.GetComponent<SpriteTextureMap2D> ().getPictureName () };
			bool replayed = false;
			for (int i = 1; i <= 45; i++) {
				play.Runner.Frames (1);
				string name = sprite.GetComponent<SpriteTextureMap2D> ().getPictureName ();
				if (name != shown [shown.Count - 1])
					shown.Add (name);
				Rect frame = strip.GetComponent<Sprite2D> ().TextureCoords;
				Assert.True (frame.x + 1 <= 8, "frame at " + frame.x);
				replayed |= i > 9 && clip.isPlaying;
			}
			Assert.Equal (new[] { "none", "f2.png", "f3.png", "f1.png", "f2.png", "f3.png" }, shown.GetRange (0, 6));
			Assert.True (replayed);
			// Three quarters through the rain its drops still show.
			Assert.Equal (1f, drop.getAlpha ());
		}

		[Fact]
		public void MovingObjectsKeepTheirPaths ()
		{
			Play play = new Play ();
			// A round dance fitted to children at its bounding box's edges and one corner.
			GameObject dance = Make ("dance", null, Vector3.zero);
			dance.AddComponent<ObjectHorovod> ().rotationTime = 10;
			foreach (Vector3 p in new[] { new Vector3 (0, 1, 0), new Vector3 (4, 1, 0), new Vector3 (2, 0, 0), new Vector3 (2, 2, 0) })
				Make ("child", dance, p);
			Transform corner = Make ("corner", dance, new Vector3 (4, 2, 0)).transform;
			// A ring round a point away from the origin, above the ground.
			ObjectMoveRing3D ring = Make ("ring", null, new Vector3 (5, 3, 0)).AddComponent<ObjectMoveRing3D> ();
			ring.moveTime = 4;
			ring.viewPoint = new Vector3 (2, 0, 0);
			// A cloud whose particles turn 30 degrees.
			ObjectCloud cloud = Make ("cloud", null, Vector3.zero).AddComponent<ObjectCloud> ();
			cloud.particleName = "SATELLITE-1";
			cloud.particlesNumber = 2;
			cloud.particleMinRotation = cloud.particleMaxRotation = 30;
			// A compensator at the root of the scene.
			Make ("compensator", null, Vector3.zero).AddComponent<ObjectCompensator> ();

			play.Runner.Frames (1);
			Assert.Equal (Mathf.Sqrt (5), (corner.position - new Vector3 (2, 1, 0)).magnitude, 3);
			Assert.Equal (30f, cloud.transform.GetChild (0).localRotation.eulerAngles.z, 2);
			play.Runner.Frames (30);
			Vector3 at = ring.transform.position;
			Assert.Equal (new[] { 2f, 3f, 3f }, new[] { (float)System.Math.Round (at.x, 2), at.y, (float)System.Math.Round (at.z, 2) });
			Assert.DoesNotContain (play.Log, line => line.Contains ("Exception"));
		}

		[Fact]
		public void DragsAndTouchesTurnByWhatTheyAreSetTo ()
		{
			Play play = new Play ();
			GameObject cam = Player.Scenes.MainCamera ("camera", null);
			cam.GetComponent<Camera> ().orthographic = true;
			cam.transform.position = new Vector3 (0, 0, -10);
			// A wheel at the centre that tells of each turn of 100 degrees.
			GameObject wheel = Make ("wheel", null, Vector3.zero, typeof(BoxCollider), typeof(Receiver));
			wheel.GetComponent<BoxCollider> ().size = new Vector3 (6, 6, 1);
			ObjectRotor rotor = wheel.AddComponent<ObjectRotor> ();
			rotor.checkRotationAngle = 100;
			rotor.checkRotationMessage = "Turned";
			rotor.checkOnce = false;
			// Up right, a body that turns as it is dragged, and below it one pushed as it is touched.
			GameObject body = Make ("body", null, new Vector3 (4, 3, 0), typeof(BoxCollider), typeof(ObjectRotor3D));
			GameObject rigid = Make ("rigid", null, new Vector3 (4, -3, 0), typeof(BoxCollider), typeof(Rigidbody), typeof(ObjectRigid));
			play.Do ("wait 1");

			// Round over the left of the centre, 10 degrees a frame.
			List<float> round = new List<float> ();
			for (float a = 135; a <= 255; a += 10)
				round.Add (a);
			Drag (play, round.ToArray ());
			Assert.Equal (new[] { "Turned" }, wheel.GetComponent<Receiver> ().messages);
			// A new drag on the wheel turns it from where it starts, 20 degrees.
			Vector3 before = wheel.transform.right;
			Drag (play, 90, 100, 110);
			Assert.Equal (20f, Vector3.Angle (before, wheel.transform.right), 1);

			// A drag of 20 pixels turns the body by twice the angle that half of it makes at the
			// body's distance from the camera, in degrees.
			float d = (body.transform.position - cam.transform.position).magnitude;
			Vector3 screen = Camera.main.WorldToScreenPoint (body.transform.position);
			foreach (int x in new[] { 0, 20, 20 }) {
				Input.SetMouse (screen + Vector3.right * x, true);
				play.Runner.Frames (1);
			}
			Input.SetMouse (screen, false);
			play.Runner.Frames (1);
			Assert.Equal (2 * Mathf.Atan2 (10, d) * Mathf.Rad2Deg, Vector3.Angle (Vector3.forward, body.transform.forward), 1);

			play.Do ("tap rigid");
			Assert.Equal (10f, rigid.GetComponent<Rigidbody> ().angularVelocity.z);
		}

		[Fact]
		public void SlideShowsGoBackAndForthWithoutStrays ()
		{
			Play play = new Play ();
			// Slides 1 to 3 and back, looping: prefabs, and pictures of a sprite atlas.
			ObjectSlider prefabs = Make ("prefabs", null, Vector3.zero).AddComponent<ObjectSlider> ();
			Make ("spot", prefabs.gameObject, Vector3.zero);
			ObjectSliderSprite pictures = Make ("pictures", null, Vector3.zero).AddComponent<ObjectSliderSprite> ();
			Make ("spot", pictures.gameObject, Vector3.zero, typeof(MeshRenderer));
			prefabs.slideName = "SATELLITE-";
			pictures.slideName = "s";
			prefabs.loop = prefabs.autoPlay = pictures.loop = pictures.autoPlay = true;
			prefabs.slideCount = pictures.slideCount = 3;
			prefabs.slideLastDelay = pictures.slideLastDelay = prefabs.slideDelay = pictures.slideDelay = 0.1f;

			List<string> fromPrefabs = new List<string> (), fromPictures = new List<string> ();
			for (int i = 0; i < 40; i++) {
				play.Runner.Frames (1);
				string prefab = prefabs.transform.childCount == 1 ? prefabs.transform.GetChild (0).name : "?";
				string picture = pictures.transform.childCount == 1 ? pictures.transform.GetChild (0).GetComponent<SpriteTextureMap2D> ().getPictureName () : "?";
				if (fromPrefabs.Count == 0 || fromPrefabs [fromPrefabs.Count - 1] != prefab)
					fromPrefabs.Add (prefab);
				if (fromPictures.Count == 0 || fromPictures [fromPictures.Count - 1] != picture)
					fromPictures.Add (picture);
			}
			string[] order = { "1", "2", "3", "2", "1", "2", "3" };
			Assert.Equal (System.Array.ConvertAll (order, n => "SATELLITE-" + n + "(Clone)"), fromPrefabs.GetRange (0, 7));
			Assert.Equal (System.Array.ConvertAll (order, n => "s" + n), fromPictures.GetRange (0, 7));
			// The shown picture is the only sprite left in the scene.
			Assert.Single (Object.FindObjectsOfType (typeof(SpriteTextureMap2D)));
		}

		[Fact]
		public void OneWayFadeAndTextLabelsStartAfresh ()
		{
			Play play = new Play ();
			// A one-way fade that rises first, started twice; a text that shows as a 3D label, redrawn twice.
			ObjectFade fade = Make ("fade", null, Vector3.zero, typeof(MeshRenderer)).AddComponent<ObjectFade> ();
			fade.fadeTime = 0.5f;
			fade.oneWay = fade.fadeUpFirst = true;
			fade.messageToStart = "FADE";
			Make ("AllText3D", null, Vector3.zero, typeof(TextMesh));
			ObjectText text = Make ("text", null, Vector3.zero).AddComponent<ObjectText> ();
			text.setTextAll ("EXIT");

			for (int i = 0; i < 2; i++) {
				fade.gameObject.BroadcastMessage ("CatchMessage", "FADE", SendMessageOptions.DontRequireReceiver);
				play.Runner.Frames (6);
				Assert.InRange (fade.getAlpha (), 0.1f, 0.5f);
				play.Runner.Frames (30);
				Assert.Equal (1f, fade.getAlpha (), 1);
				text.ToRedraw ();
			}
			play.Runner.Frames (1);
			Assert.Equal ("退出", Assert.Single (text.GetComponentsInChildren<TextMesh> ()).text);
		}
	}
}
