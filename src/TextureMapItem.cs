/*
 * Converts one named sprite entry, a table of string-encoded rectangles, vectors and booleans,
 * into typed geometry fields. The fields can be read directly or printed through ToString. Any key
 * missing from the table leaves its field at the zero or default value.
 */
using UnityEngine;
using System.Collections;

public class TextureMapItem{
	public  string picName;
	public  Vector2 spriteOffset        = Vector2.zero;
	public  Rect    spriteColorRect;
	public  Vector2 spriteSize          = Vector2.zero;
	public  Vector2 spriteSourceSize    = Vector2.zero;
	public  bool    spriteTrimmed;
	public  Rect    textureRect;
	public  bool    textureRotated;
	
	/// <summary>
	/// A null hash sets only picName and leaves every geometry field at its default.
	/// </summary>
	public void init( string picName, Hashtable hash ){
		this.picName = picName;
		if(hash != null){
			spriteColorRect   = getRect    (hash["spriteColorRect"] );
			spriteOffset      = getVector2 (hash["spriteOffset"] );
			spriteSize        = getVector2 (hash["spriteSize"] );
			spriteSourceSize  = getVector2 (hash["spriteSourceSize"] );
			spriteTrimmed     = getBool    (hash["spriteTrimmed"] );
			textureRect       = getRect    (hash["textureRect"] );
			textureRotated    = getBool    (hash["textureRotated"] );
		}
	}
	
	/// <summary>
	/// A present value must already be a boxed bool, or the cast throws InvalidCastException.
	/// </summary>
	private bool getBool(object val){
		bool ret = false;
		if(val != null){
			ret = (bool)val;
		}
		return ret;
	}
	
	/// <summary>
	/// Braces become spaces and the text is split on commas, and float.Parse accepts the
	/// surrounding whitespace. For example, "{{1,2},{3,4}}" gives tokens "  1", "2 ", " 3", "4  "
	/// and so Rect(1,2,3,4). Fewer than four tokens throws.
	/// </summary>
	private Rect getRect(object val){
		Rect rect = new Rect();
		if(val != null){
			string[] tokens = ((string)val).Replace('{',' ').Replace('}',' ').Split(new char[]{','});
			rect = new Rect( float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]) );
		}
		return rect;
	}
	
	/// <summary>
	/// Uses the same brace-stripping split as getRect and reads the first two tokens, so "{5,6}"
	/// gives (5,6).
	/// </summary>
	private Vector2 getVector2(object val){
		Vector2 vector = Vector2.zero;
		if(val != null){
			string[] tokens = ((string)val).Replace('{',' ').Replace('}',' ').Split(new char[]{','});
			vector = new Vector2( float.Parse(tokens[0]), float.Parse(tokens[1]) );
		}
		return vector;
	}
	
	public override string ToString ()
	{
		return "TextureMapItem[ picture=" + picName + ", spriteColorRect=" + spriteColorRect.ToString() + ", spriteOffset=" + spriteOffset.ToString() + ", spriteSize=" + spriteSize.ToString() + ", spriteSourceSize=" + spriteSourceSize.ToString() + ", spriteTrimmed=" + spriteTrimmed.ToString() + ", textureRect=" + textureRect.ToString() + ", textureRotated=" + textureRotated.ToString() + "]";
	}
	
}
