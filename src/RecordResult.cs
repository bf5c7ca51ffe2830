/*
 * Serializable per-scene result: stars earned and collected count.
 */
using System;
[System.Serializable]
public class RecordResult
{
		public string scene_id;
		public int stars;
		public int collected;

		public string ToString ()
		{
				return "RecordResult[ scene_id=" + scene_id + ", stars=" + stars + ", collected=" + collected + "]";
		}
}
