using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers: the current language, text formatting, camera shake, the purchase shade, the
/// alert menu and level start.
/// </summary>
public static class PUBLIC
{
	public static Language language = Language.NONSET;

	private static Darkness darkness;

	public static Language getSystemLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
			return Language.Russian;
		return Language.English;
	}

	/// <summary>
	/// Put before ".png" by ObjectLocalized: "cat.png" becomes "cat-ru.png" in Russian.
	/// </summary>
	public static string getLocalSuffix()
	{
		if (language == Language.Russian)
			return "-ru";
		return "-en";
	}

	public static string intToMillion(int n)
	{
		return longToMillion(n);
	}

	/// <summary>
	/// The amount in millions with up to two decimals, e.g. 2252439 gives "2.25". A negative
	/// amount (no result yet) shows as "0".
	/// </summary>
	public static string longToMillion(long n)
	{
		return (System.Math.Max(0L, n) / 1000000.0).ToString("0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Puts value where the first marker stands: "kill % mutants" gives "kill 5 mutants".
	/// </summary>
	public static string insertString(string text, char marker, string value)
	{
		int i = text.IndexOf(marker);
		if (i < 0)
			return text;
		return text.Substring(0, i) + value + text.Substring(i + 1);
	}

	/// <summary>
	/// Breaks the text into lines of at most width characters, between words where it can; a
	/// word longer than a line is cut. Line breaks already in the text stay.
	/// </summary>
	public static string formatString(string text, int width)
	{
		List<string> lines = new List<string>();
		foreach (string source in text.Split('\n'))
		{
			string line = "";
			foreach (string part in source.Split(' '))
			{
				string word = part;
				while (word.Length > width)
				{
					if (line.Length > 0)
					{
						lines.Add(line);
						line = "";
					}
					lines.Add(word.Substring(0, width));
					word = word.Substring(width);
				}
				if (word.Length == 0)
					continue;
				if (line.Length == 0)
					line = word;
				else if (line.Length + 1 + word.Length <= width)
					line += " " + word;
				else
				{
					lines.Add(line);
					line = word;
				}
			}
			lines.Add(line);
		}
		return string.Join("\n", lines);
	}

	/// <summary>
	/// Shakes Camera.main by offset, count times within time, with the project's ObjectOscillator;
	/// half keeps the swings on the offset's side. A shake already running goes on.
	/// </summary>
	public static void shakeCamera(Vector3 offset, float time, bool half = false, float count = 3)
	{
		GameObject cam = Camera.main.gameObject;
		ObjectOscillator oscillator = cam.GetComponent<ObjectOscillator>();
		if (oscillator == null)
			oscillator = cam.AddComponent<ObjectOscillator>();
		oscillator.maxDX      = offset.x;
		oscillator.maxDY      = offset.y;
		oscillator.actionTime = time;
		oscillator.oscillNum  = count;
		oscillator.half       = half;
		oscillator.dir        = 1;
		oscillator.activateOnTap();
	}

	/// <summary>
	/// The shade comes up over the view, then action runs.
	/// </summary>
	public static void DarknessUp(System.Action action)
	{
		darknessGo(0.75f, action);
	}

	/// <summary>
	/// The shade goes away, then action runs.
	/// </summary>
	public static void DarknessDown(System.Action action)
	{
		darknessGo(0.0f, action);
	}

	/// <summary>
	/// As ROOT does it: the DARKNESS resource is put one unit ahead of the main camera, as its
	/// child, and fades from where it is to fadeTo.
	/// </summary>
	private static void darknessGo(float fadeTo, System.Action action)
	{
		float fadeFrom = 0.0f;
		if (darkness == null)
		{
			var obj = Object.Instantiate(Resources.Load("DARKNESS"), Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			obj.transform.parent = Camera.main.transform;
			obj.transform.localPosition += Vector3.forward;
			darkness = obj.GetComponent<Darkness>();
		}
		else
		{
			fadeFrom = darkness.GetAlpha();
		}
		darkness.Init(fadeFrom, fadeTo, 0.5f, action);
		darkness.Go();
	}

	/// <summary>
	/// Opens MENU-ALERT; a null title or text shows the failed-purchase texts, txt_error and
	/// txt_purchase_failed.
	/// </summary>
	public static void menuAlert(string title, string text)
	{
		MenuAlert alert = Menu.OpenMenu("MENU-ALERT").GetComponent<MenuAlert>();
		alert.setTitle(title ?? RecordLocalization.getStringLoc("txt_error").getString());
		alert.setText(text ?? RecordLocalization.getStringLoc("txt_purchase_failed").getString());
	}

	/// <summary>
	/// Loads the scene next to what is there; the caller has removed the old SCENE.
	/// </summary>
	public static void StartLevel(string sceneName)
	{
		Application.LoadLevelAdditiveAsync(sceneName);
	}

	/// <summary>
	/// The size of the object's SpriteTextureMap2D, else of its Sprite2D, else zero.
	/// </summary>
	public static Vector2 getSpriteSize(GameObject obj)
	{
		SpriteTextureMap2D sprite = obj.GetComponent<SpriteTextureMap2D>();
		if (sprite != null)
			return sprite.getSize();
		Sprite2D sprite2d = obj.GetComponent<Sprite2D>();
		if (sprite2d != null)
			return sprite2d.Size;
		return Vector2.zero;
	}
}
