/*
 * Keeps the sprite picture name in step with PUBLIC.language. The picture name is rebuilt with the
 * current locale suffix at Start and again whenever the language changes.
 */
using UnityEngine;

public class ObjectLocalized : ObjBase {
	
	Language				language;
	
	void Start () {
		language = PUBLIC.language;
		updateSprite();
	}//Start
	
	//------------------------------------------------

	void Update () {
		// A change is picked up only while the renderer is enabled, so a hidden object updates
		// once it is shown again.
		if (language != PUBLIC.language && GetComponent<Renderer>()!=null && GetComponent<Renderer>().enabled) {
			language = PUBLIC.language;
			updateSprite();
		}
	}//Update
	
	//------------------------------------------------
	
	void updateSprite () {
		SpriteTextureMap2D stm = gameObject.GetComponent<SpriteTextureMap2D>();
		if (stm!=null) {
			// Everything from the first dot onward is dropped. For example, "btn.png" becomes
			// "btn" + suffix + ".png".
			string[] parts = stm.getPictureName().Split('.');
			stm.setPictureName(parts[0]+PUBLIC.getLocalSuffix()+".png");
		}
	}//updateSprite
	
}//ObjectLocalized
