/*
 * Builds sprite, number and button objects and caches atlases and materials in static lists shared
 * by all callers. Each lookup scans its list and loads on a miss. Refresh drops both caches, so
 * the next lookup loads again. Buttons and digit sprites are made through createSprite.
 */
using System;
using System.Collections;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	private static ArrayList matList;
	private static ArrayList atlasList;

	public static void Refresh ()
	{
		if (matList != null) {
			matList.Clear ();
		}
		matList = null;

		if (atlasList != null) {
			atlasList.Clear ();
		}
		atlasList = null;
	}

	public static TextureMapPlist getAtlas (String atlasName)
	{
		TextureMapPlist atlas = null;

		// Atlases are added only on a miss, so each file name is cached once until Refresh.
		if (atlasList != null) {
			for (int i = 0; i < atlasList.Count; i++) {
				TextureMapPlist texMap = atlasList [i] as TextureMapPlist;
				if (texMap != null) {
					if (texMap.getPlistFileName () == atlasName) {
						atlas = texMap;
					}
				}
			}
		}

		if (atlas == null) {
			atlas = new TextureMapPlist ();
			atlas.init (atlasName);				
			if (atlasList == null) {
				atlasList = new ArrayList ();
			}
			atlasList.Add (atlas);
		}
		return atlas;
	}

	public static Material getMaterial (String matName)
	{
		Material mat = null;

		if (matList != null) {
			for (int i = 0; i < matList.Count; i++) {
				Material m = matList [i] as Material;
				if (m != null) {
					if (m.name == matName) {
						mat = m;
					}
				}
			}
		}

		if (mat == null) {
			string matPath = "materials/";
			// A name without '/' is loaded from the materials/ folder, and a name with a path is
			// used as given. Example: "interface" loads "materials/interface", while
			// "ui/interface" loads "ui/interface".
			var parts = matName.Split ('/');
			if (parts.Length > 1) {
				matPath = string.Empty;
			}
			// When Resources.Load finds nothing, this is null. The null is not added, so each later
			// call tries the load again.
			mat = Resources.Load (matPath + matName) as Material;
			if (matList == null) {
				matList = new ArrayList ();
			}
			if (mat != null) {
				matList.Add (mat);
			}
		}
		return mat;
	}

	public static GameObject createSprite (String matName, String picName, String objName)
	{
		int r = UnityEngine.Random.Range (0, 1000);			
		GameObject spr = new GameObject ();
		if (objName != null) {
			spr.name = objName;
		} else {
			spr.name = "SPR-" + picName + "-" + r;
		}
		Material mat = getMaterial (matName);
		// A picture name with no dot gets ".png" appended, so "button" becomes "button.png".
		if (picName.Split ('.').Length < 2) {
			picName = picName + ".png";
		}

		//add necessary components
		spr.AddComponent<MeshRenderer> ();
		spr.AddComponent<MeshFilter> ();

		//set material
		spr.GetComponent<Renderer> ().sharedMaterial = mat;

		//setup the two components
		spr.AddComponent<SpriteTextureMap2D> ();
		spr.GetComponent<SpriteTextureMap2D> ().setPictureName (picName);		
		return spr;
	}


	public static GameObject createSprite (String matName, String picName)
	{
		return createSprite (matName, picName, null);
	}
    
	public static GameObject createNumberSpr (int n)
	{
		return createNumberSprExtra (n, "num-");
	}

	public static GameObject createNumberSpriteWhite (int n)
	{
		return createNumberSprExtra (n, "numWhite-");
	}

	public static GameObject createNumberSpriteBrown (int n)
	{
		return createNumberSprExtra (n, "numBrown-");
	}

	protected static GameObject createNumberSprExtra (int n, String prefix)
	{
		GameObject num = null;
		Vector3 dir = new Vector3 (1.0f, 0, 0);
		// Zero becomes one digit sprite, and a negative number skips the loop and returns null.
		if (n == 0) {
			num = ResourceManager.createSprite ("interface", prefix + "0");				
		} else {
			// Digits are built from least significant upward, and each new digit parents the
			// previous chain, placed one sprite width to its right. Example: 42 makes "2" (42 -
			// 40), then "4" (floor 4.2), and returns "4" with "2" as its right-hand child.
			for (int i=0; n >= Mathf.Pow (10, i); i++) {
				float div = Mathf.Pow (10, i + 1);
				GameObject digitSpr = createSprite ("interface", prefix + (Mathf.Floor ((n - Mathf.Floor (n / div) * div) / Mathf.Pow (10, i))).ToString ());
				if (num != null) {
					num.transform.position = digitSpr.transform.position + dir * PUBLIC.getSpriteSize (digitSpr).x;
					num.transform.parent = digitSpr.transform;
				}
				num = digitSpr; 
			}
		}
		return num;
	}

	public static SpriteNumber2D createSpriteNumber2D (int n, string skinPrefix)
	{
		GameObject spr = new GameObject ();
		spr.AddComponent<SpriteNumber2D> ();
		SpriteNumber2D num = spr.GetComponent<SpriteNumber2D> ();
		num.setPrefixName (skinPrefix);			
		num.setValue (n);
		return num;
	}

	public static GameObject createButton (String matName, String picName, String onTapMessage)
	{
		GameObject but = createSprite (matName, picName);
		if (but != null) {			
			but.AddComponent<BoxCollider> ();
			but.AddComponent<TouchObject> ();
			but.GetComponent<TouchObject> ().onTapMessage = onTapMessage;			
		}		
		return but;
	}
}
