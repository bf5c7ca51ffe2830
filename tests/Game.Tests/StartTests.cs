/*
 * Two xUnit tests drive the game through a Play helper. One seeds a score, clicks through the tips
 * and start screens to the map, then checks the counter, the single camera centred on the next
 * city, and that tapping the arrow removes START. The other records one finished level and checks
 * each city's marker.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootRunsToTheMap ()
		{
			Play play = new Play ().Start ("boot");
			// The score is seeded before the clicks, so the counter later shows 9000 as "9 000 ".
			ACCOUNT.AddResults (LEVELS.ID_BFUCK, 1, 9000);
			play.Do ("click btnCustomerService");
			Assert.NotNull (Play.Find ("Tips"));
			play.Do ("click btnHide", "click btnStart");
			Assert.NotNull (Play.Find ("No1"));
			play.Do ("wait 8");

			Assert.NotNull (Play.Find ("SCENE").GetComponent<SceneMain> ());
			Assert.Equal ("9 000 ", Play.Find ("COUNTER-SINNERS(Clone)").GetComponentInChildren<TextMesh> ().text);
			Assert.Single (Camera.allCameras);
			Assert.Equal ("SCENE", Camera.main.transform.parent.name);
			// The map camera has turned to the city to play next, which is now in the middle of the screen.
			Vector3 target = Camera.main.WorldToScreenPoint (Play.Find (LEVELS.getAvailableLevel ().lable).transform.position);
			// Only one decimal place must match.
			Assert.Equal (Screen.width / 2f, target.x, 1);
			Assert.NotNull (Play.Find ("START"));
			play.Do ("tap arrow", "wait 1");
			Assert.Null (Play.Find ("START"));
		}

		[Fact]
		public void MarkersFollowTheResults ()
		{
			Play play = new Play ();
			LevelData[] levels = LEVELS.GetLevelDataSet ();
			// Recording the first level's whole population before Start lets the scene build its
			// markers from that result.
			ACCOUNT.AddResults (levels [0].id, levels [0].population);
			play.Start ("scene");
			play.Runner.Frames (2);

			Assert.NotNull (Marker (levels [0].lable, "LABLE-DESTROYED-3(Clone)"));
			Assert.NotNull (Marker (levels [1].lable, "LABLE-OPEN(Clone)"));
			Assert.NotNull (Marker (levels [2].lable, "LABLE-CLOSED(Clone)"));
			// The fourth city is expected to be absent, not shown as closed.
			Assert.Null (Play.Find (levels [3].lable));
		}

		/// <summary>
		/// Looks for the named clone among the city's direct children.
		/// </summary>
		static Transform Marker (string lable, string shown)
		{
			return Play.Find (lable).transform.Find (shown);
		}
	}
}
