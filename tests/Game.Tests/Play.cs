// Runs the game as the player does, from a fresh data folder and a fresh engine, and keeps what it prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	public class Play
	{
		public readonly List<string> Log = new List<string> ();
		public readonly Player.Runner Runner = new Player.Runner ();
		public readonly string DataPath;

		public Play ()
		{
			Host.Reset ();
			DataPath = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (DataPath);
			Environment.SetEnvironmentVariable ("GAME_DATA_PATH", DataPath);
			Environment.SetEnvironmentVariable ("GAME_WEB_ROOT", null);
			Host.Output = Log.Add;
			ACCOUNT.Reset ();
			TouchObject.ClearLock ();
			UnityEngine.Purchasing.Store.Pays = false;
			// A new session: the system language English, sounds on, the one-time award not given, no
			// rating seen and no level played yet; the game keeps these in statics for the whole run.
			Environment.SetEnvironmentVariable ("LANG", "en_US.UTF-8");
			PUBLIC.language = Language.NONSET;
			ObjBase.mute = false;
			SetStatic (typeof(SCENE), "award", 0);
			SetStatic (typeof(SCENE), "ratingN", -1);
			SCENE.currLevel = null;
		}

		public static void SetStatic (Type type, string name, object value)
		{
			type.GetField (name, BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, value);
		}

		/// <summary>The first levels of the play order destroyed with all their population.</summary>
		public static void Destroyed (int count)
		{
			LevelData[] levels = LEVELS.GetLevelDataSet ();
			for (int i = 0; i < count; i++)
				ACCOUNT.AddResults (levels [i].id, levels [i].population);
		}

		public Play Start (string scene)
		{
			Runner.Start (scene);
			return this;
		}

		public Play Do (params string[] commands)
		{
			foreach (string c in commands)
				Runner.Execute (c);
			return this;
		}

		/// <summary>An active object by name, or "NAME/PATH" below an active object, as the player finds it.</summary>
		public static GameObject Find (string path) { return Player.Runner.Find (path); }

		/// <summary>The text that the object, or the text object under it, shows.</summary>
		public static string Shown (string path) { return Find (path).GetComponentInChildren<TextMesh> ().text; }
	}
}
