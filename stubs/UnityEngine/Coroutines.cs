// Stand-in for Unity's coroutines: StartCoroutine runs to the first yield at once; a coroutine then
// resumes after Update on later frames (null: next frame; WaitForSeconds; AsyncOperation and WWW until
// done; a nested coroutine until it ends). Coroutines stop with their component.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine> ();

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push (routine);
			running.Add (co);
			Run (co);
			return co;
		}

		internal static void Stop (MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.ToArray ())
				if (co.owner == owner && co.routine == routine)
					End (co);
		}

		internal static void StopAll (MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray ())
				if (ReferenceEquals (co.owner, owner))
					End (co);
		}

		internal static void Clear () { running.Clear (); }

		static void End (Coroutine co)
		{
			co.done = true;
			running.Remove (co);
		}

		internal static void Resume ()
		{
			foreach (Coroutine co in running.ToArray ()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					End (co);
					continue;
				}
				if (Ready (co))
					Run (co);
			}
		}

		static bool Ready (Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForSeconds)
				return Time.time >= co.resumeAt;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			// Any other yielded value resumes at the next Resume, one frame later; in Unity,
			// WaitForEndOfFrame and WaitForFixedUpdate resume at their own points in the frame.
			return true;
		}

		static void Run (Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done) {
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (System.Exception e) {
					Debug.LogError (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
					End (co);
					return;
				}
				if (!more) {
					co.stack.Pop ();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push ((IEnumerator)y);
					continue;
				}
				co.waitFor = y;
				if (y is WaitForSeconds)
					co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			End (co);
		}
	}
}
