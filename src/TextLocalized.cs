/*
 * Each frame, looks up a localized string using the attached Text's contents as the key, and
 * repeats the lookup when the text is replaced or PUBLIC.language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalized : MonoBehaviour {
	private string key = null;
	private string str = null;
	private Text text = null;
	private Language? language = null;

	// Update is called once per frame
	void Update () {
		Check();
	}

	private void Check(){
		if(text == null){
			text = gameObject.GetComponent<Text>();
		}
		if(text != null){
			if(str != text.text || language != PUBLIC.language){
				language = PUBLIC.language;
				// Only a text change gives a new key. A language change alone reuses the stored
				// key, so the replaced text is not looked up as a key.
				if(str != text.text){
					key    = text.text;
				}
				str  = RecordLocalization.getStringLoc(key).getString();
				text.text  = str;
			}
		}
	}
}
