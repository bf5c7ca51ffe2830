// Runs the game as the player does, from a fresh data folder and a fresh engine, and keeps what it prints.
using System;
using System.Collections.Generic;
using System.IO;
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

		public static GameObject Find (string name) { return GameObject.Find (name); }
	}
}
