/*
 * The first frame with touched objects sends STARTLEVEL:scene, and only once.
 */
using UnityEngine;

public class SceneIntro : SCENE
{
	bool touched = false;
	//-------------------------------
	void Update()
	{
		if (!touched && TouchObject.getTouchedObjects() != null)
		{
			Debug.Log("touch");
			touched = true;
			SendMessage("STARTLEVEL:scene");
		}
	}
}
