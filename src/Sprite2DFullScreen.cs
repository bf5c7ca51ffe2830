/*
 * Stretches a Sprite2D and/or SpriteTextureMap2D on the same object to the screen's extent in
 * world units, first in Start and then every frame so screen changes are followed; setSize runs
 * only when the size differs.
 */
using UnityEngine;

public class Sprite2DFullScreen : ObjBase
{
	private Sprite2D spr2D;
	private SpriteTextureMap2D sprTex;
	
	// Use this for initialization
	private void Start ()
	{
		spr2D     = GetComponent <Sprite2D>();
		sprTex    = GetComponent <SpriteTextureMap2D>();
		
		if (spr2D != null)
			resize2D(spr2D);
		if (sprTex != null)
			resizeTex(sprTex);
		
	}
	
	private void resize2D(Sprite2D spr)
	{
		Vector2 size = getFullSize();
		
		if (size != spr.Size)
			spr.setSize(size);
	}
	
	private void resizeTex(SpriteTextureMap2D spr)
	{
		Vector2 size = getFullSize();
		
		if (size != spr.getSize())
			spr.setSize(size);
	}
	
	private Vector2 getFullSize()
	{
		// The world position of the top-right screen corner, found through
		// TouchObject.screenToWorld3, is used directly as the sprite's width and height.
		Vector3 screenSize    = TouchObject.screenToWorld3(new Vector3(Screen.width, Screen.height, 0));
		
		return new Vector2(screenSize.x, screenSize.y);
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (spr2D != null)
			resize2D(spr2D);
		if (sprTex != null)
			resizeTex(sprTex);
	}
}
