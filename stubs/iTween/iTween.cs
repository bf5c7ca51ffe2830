// Stands in for iTween, the tweening library the game calls: MoveTo, ScaleTo, ScaleFrom, RotateBy, FadeTo and
// FadeFrom (the alpha of every renderer's material in the subtree) run over "time" after "delay", driven by
// Update, with "easetype" (linear or easeInOutSine; any other runs linear) and "looptype" (none or loop); then
// "oncomplete" is sent to "oncompletetarget" (default: the tweened object) with "oncompleteparams", and the
// tween removes itself. As in iTween, whole and double numbers in every argument, "oncompleteparams" too,
// become floats, and a new tween of the same kind stops a running one on the same object (or drops itself
// when its arguments are the same).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Hashtable args;
	float time, delay, elapsed;
	bool running, stopped;
	Vector3 from, to, applied;
	Renderer[] renderers;
	float[] fromAlpha, toAlpha;

	public static Hashtable Hash (params object[] args)
	{
		if (args.Length % 2 != 0) {
			Debug.LogError ("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable (args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
			table.Add (args [i], args [i + 1]);
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch (target, "move", args, null);
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Launch (target, "scale", args, null);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		ScaleTo (target, Hash ("scale", scale, "time", time));
	}

	/// <summary>Sets the given scale at once and tweens back to the scale the object had.</summary>
	public static void ScaleFrom (GameObject target, Hashtable args)
	{
		args = Clean (args);
		Vector3 original = target.transform.localScale;
		target.transform.localScale = (Vector3)args ["scale"];
		args ["scale"] = original;
		Launch (target, "scale", args, null);
	}

	/// <summary>"amount" counts whole turns about each axis, in the object's own space.</summary>
	public static void RotateBy (GameObject target, Hashtable args)
	{
		Launch (target, "rotate", args, null);
	}

	public static void FadeTo (GameObject target, Hashtable args)
	{
		Launch (target, "fade", args, null);
	}

	public static void FadeTo (GameObject target, float alpha, float time)
	{
		FadeTo (target, Hash ("alpha", alpha, "time", time));
	}

	/// <summary>Sets the given alpha at once and tweens each renderer back to the alpha it had.</summary>
	public static void FadeFrom (GameObject target, Hashtable args)
	{
		args = Clean (args);
		Renderer[] list = target.GetComponentsInChildren<Renderer> ();
		float[] original = new float[list.Length];
		for (int i = 0; i < list.Length; i++) {
			original [i] = list [i].material.color.a;
			SetAlpha (list [i], (float)args ["alpha"]);
		}
		Launch (target, "fade", args, original);
	}

	static void Launch (GameObject target, string type, Hashtable args, float[] fadeEnds)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.type = type;
		tween.args = Clean (args);
		tween.time = tween.args.ContainsKey ("time") ? (float)tween.args ["time"] : 1f;
		tween.delay = tween.args.ContainsKey ("delay") ? (float)tween.args ["delay"] : 0f;
		if (type == "fade") {
			tween.renderers = target.GetComponentsInChildren<Renderer> ();
			tween.toAlpha = fadeEnds;
		}
	}

	/// <summary>
	/// A copy of the arguments with int and double values turned into floats; the oncomplete
	/// argument is sent as it was given, as a Unity message carries it.
	/// </summary>
	static Hashtable Clean (Hashtable args)
	{
		Hashtable clean = new Hashtable (args.Count);
		foreach (DictionaryEntry entry in args) {
			object value = entry.Value;
			if (value is int || value is double)
				value = Convert.ToSingle (value);
			clean [entry.Key] = value;
		}
		return clean;
	}

	void Update ()
	{
		if (stopped)
			return;
		if (args == null) {
			// A copy made by Instantiate carries no tween.
			stopped = true;
			Destroy (this);
			return;
		}
		elapsed += Time.deltaTime;
		if (!running) {
			if (elapsed < delay)
				return;
			elapsed -= delay;
			if (!Begin ())
				return;
		}
		float t = time > 0f ? Mathf.Min (elapsed / time, 1f) : 1f;
		Apply (Ease (t));
		if (t < 1f)
			return;
		if ((args ["looptype"] as string) == "loop") {
			elapsed = time > 0f ? elapsed - time : 0f;
			applied = Vector3.zero;
		} else {
			running = false;
			stopped = true;
			Destroy (this);
		}
		Complete ();
	}

	bool Begin ()
	{
		foreach (iTween other in GetComponents<iTween> ()) {
			if (other == this || !other.running || other.type != type)
				continue;
			if (SameArgs (other.args, args)) {
				stopped = true;
				Destroy (this);
				return false;
			}
			other.running = false;
			other.stopped = true;
			Destroy (other);
		}
		running = true;
		bool local = args ["islocal"] is bool && (bool)args ["islocal"];
		switch (type) {
		case "move":
			from = local ? transform.localPosition : transform.position;
			to = (Vector3)args ["position"];
			break;
		case "scale":
			from = transform.localScale;
			to = (Vector3)args ["scale"];
			break;
		case "rotate":
			to = (Vector3)args ["amount"] * 360f;
			applied = Vector3.zero;
			break;
		case "fade":
			fromAlpha = new float[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
				fromAlpha [i] = renderers [i].material.color.a;
			if (toAlpha == null) {
				toAlpha = new float[renderers.Length];
				for (int i = 0; i < renderers.Length; i++)
					toAlpha [i] = (float)args ["alpha"];
			}
			break;
		}
		return true;
	}

	static bool SameArgs (Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry entry in b)
			if (!a.ContainsKey (entry.Key) || !Equals (a [entry.Key], entry.Value))
				return false;
		return true;
	}

	float Ease (float t)
	{
		if ((args ["easetype"] as string) == "easeInOutSine")
			return -0.5f * (Mathf.Cos (Mathf.PI * t) - 1f);
		return t;
	}

	void Apply (float k)
	{
		switch (type) {
		case "move":
			Vector3 position = from + (to - from) * k;
			if (args ["islocal"] is bool && (bool)args ["islocal"])
				transform.localPosition = position;
			else
				transform.position = position;
			break;
		case "scale":
			transform.localScale = from + (to - from) * k;
			break;
		case "rotate":
			Vector3 now = to * k;
			Vector3 step = now - applied;
			applied = now;
			transform.Rotate (Vector3.forward, step.z, Space.Self);
			transform.Rotate (Vector3.right, step.x, Space.Self);
			transform.Rotate (Vector3.up, step.y, Space.Self);
			break;
		case "fade":
			for (int i = 0; i < renderers.Length; i++)
				SetAlpha (renderers [i], fromAlpha [i] + (toAlpha [i] - fromAlpha [i]) * k);
			break;
		}
	}

	static void SetAlpha (Renderer renderer, float alpha)
	{
		Material material = renderer.material;
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}

	void Complete ()
	{
		string method = args ["oncomplete"] as string;
		if (method == null)
			return;
		GameObject target = args.ContainsKey ("oncompletetarget") ? (GameObject)args ["oncompletetarget"] : gameObject;
		if (args.ContainsKey ("oncompleteparams"))
			target.SendMessage (method, args ["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage (method, SendMessageOptions.DontRequireReceiver);
	}
}
