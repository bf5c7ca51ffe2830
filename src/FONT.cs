using UnityEngine;

/// <summary>
/// Builds text objects: a TextMesh with the type's colour, anchored by the alignments.
/// </summary>
public class FONT
{
	public enum FontType
	{
		BASE,
		GREY,
		RED,
		WHITE
	}

	/// <summary>
	/// CENTER is 0, the value of an ObjectText whose align was never set.
	/// </summary>
	public enum Align
	{
		CENTER,
		LEFT,
		RIGHT
	}

	public enum VAlign
	{
		TOP
	}

	private static Color getColor(FontType type)
	{
		switch (type)
		{
			case FontType.GREY:  return Color.gray;
			case FontType.RED:   return Color.red;
			case FontType.WHITE: return Color.white;
		}
		return Color.black;
	}

	private static TextAnchor getAnchor(Align align)
	{
		if (align == Align.LEFT)  return TextAnchor.UpperLeft;
		if (align == Align.RIGHT) return TextAnchor.UpperRight;
		return TextAnchor.UpperCenter;
	}

	/// <summary>
	/// Returns a new object showing the text, with the origin at the anchor point. textSize is the
	/// text's box around that origin in pixels: a line is size high and a character 0.6 size
	/// wide, since no font metrics are at hand.
	/// </summary>
	public static GameObject getText(int size, FontType type, Align align, VAlign valign, string text, out Rect textSize)
	{
		GameObject obj = new GameObject("TEXT");
		TextMesh textMesh = obj.AddComponent<TextMesh>();
		textMesh.text     = text;
		textMesh.fontSize = size;
		textMesh.color    = getColor(type);
		textMesh.anchor   = getAnchor(align);

		string[] lines = text.Split('\n');
		int chars = 0;
		foreach (string line in lines)
		{
			chars = Mathf.Max(chars, line.Length);
		}
		float width  = chars * size * 0.6f;
		float height = lines.Length * size;

		float x = -width / 2f;
		if (align == Align.LEFT)  x = 0;
		if (align == Align.RIGHT) x = -width;
		textSize = new Rect(x, -height, width, height);
		return obj;
	}
}
