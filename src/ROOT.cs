/*
 * Root controller. On wake it keeps the screen on, picks a language and starts FLURRY, BANNER and
 * IAP. MessageManager turns commands into fades through one lazily created Darkness overlay, opens
 * links, and broadcasts any other message to child objects.
 */
using UnityEngine;

public class ROOT : MonoBehaviour
{
	float unloadTime;


	Darkness darkness;
	private string nextSceneName;


	static void OutDebug (object obj)
	{	
	}

	static void OutDebugWarning (object obj)
	{	
	}


	private void Awake ()
	{
		// do not let screen sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (PUBLIC.language == Language.NONSET) {
			PUBLIC.language = PUBLIC.getSystemLanguage ();
		}
		FLURRY.open ();
		BANNER.Init (true);
		IAP.Init ();
	}

	private void Start ()
	{
	}


	private void darknessOn (System.Action action)
	{
		darknessGo (0.0f, 1.0f, action);
	}

	private void darknessOff (System.Action action)
	{
		darknessGo (1.0f, 0.0f, action);
	}

	private void darknessGo (float fadeFrom, float fadeTo, System.Action action)
	{
		darknessGo (fadeFrom, fadeTo, action, 1.0f);
	}

	private void darknessGo (float fadeFrom, float fadeTo, System.Action action, float fadeTime)
	{
		if (darkness == null) {
			// The overlay is created once and parented to the main camera, one unit forward, so it
			// follows the camera.
			var obj = Instantiate (Resources.Load ("DARKNESS"), Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			obj.transform.parent = Camera.main.transform;
			obj.transform.localPosition += Vector3.forward; 
			darkness = obj.GetComponent<Darkness> ();
		}
		darkness.Init (fadeFrom, fadeTo, fadeTime, action);
		darkness.Go ();
	}

	void openLevel ()
	{
		// This runs as the fade-in callback, so the old scene is deleted only once the fade ends.
		if (SCENE.currScene != null) {
			SCENE.currScene.delete ();
		}
		PUBLIC.StartLevel (nextSceneName);
		nextSceneName = null;
	}

	public void MessageManager (string message)
	{	
		if (message != null && message.Length > 0) {
			OutDebug ("ROOT catched message: " + message);
		}

		// "STARTLEVEL:<scene>" stores the name. "LANGUAGE-RU" selects Russian and any other suffix
		// English. An actual language change becomes MESSAGE_EXITGAME, which loads "scene".
		if (message.Contains ("STARTLEVEL")) {
			var parts = message.Split (':');
			nextSceneName = parts [1];
			message = "STARTLEVEL";
		}
		if (message.Contains ("LANGUAGE")) {
			var parts = message.Split ('-');
			Language lang = Language.English;
			if (parts [1] == "RU") {
				lang = Language.Russian;
			}
			if (lang != PUBLIC.language) {
				PUBLIC.language = lang;
				message = "MESSAGE_EXITGAME";
			}
		}

		if (message.Contains ("http://")) {
			goToURL (message);
		}

		// Each handled command returns without a broadcast. REPLAY reuses the current scene's
		// name, and MESSAGE_SCENE_GO fades out before calling the scene's Go.
		if (message != null) {
			if (message == "REPLAY") {
				nextSceneName = SCENE.currScene.sceneName;
				darknessOn (this.openLevel);
				return;
			} else if (message == "STARTLEVEL") {
				darknessOn (this.openLevel);
				return;
			} else if (message == "MESSAGE_EXITGAME") {
				nextSceneName = "scene";
				darknessOn (this.openLevel);
				return;
			} else if (message == "MESSAGE_SCENE_GO") {

				SCENE scene = SCENE.currScene;
				darknessOff (scene.Go);
				return;

			} else if (message == "MESSAGE_SHADE_ON") {

				shade (true);
				return;

			} else if (message == "MESSAGE_SHADE_OFF") {

				shade (false);
				return;

			}
		}  

		// A link message reaches this point only when it matched no command above. goToURL has
		// opened it already; it goes no further.
		if (message.Contains ("http://")) {
			return;
		}

		if (message == "BUTTON-EARN-RATING") {
			Application.OpenURL ("http://www.studio-site.example");
		}
				
		SendMessageDown (message);
	}

	public void shade (bool isOn)
	{
		if (isOn) {
			// This is a partial fade to 0.75 and back, with no callback.
			darknessGo (0, 0.75f, null);
		} else {
			darknessGo (0.75f, 0, null);
		}
	}


	public void SendMessageDown (string message)
	{
		// PLAY is never broadcast. Any other message goes to CatchMessage on this object and its
		// children, and a missing receiver is not an error.
		if (message != null && message != "PLAY") {
			OutDebug ("ROOT broadcast message: " + message);
			BroadcastMessage ("CatchMessage", message, SendMessageOptions.DontRequireReceiver);
		}	
	}

	private void goToURL (string url)
	{
		Application.OpenURL (url);
	}

	// Update is called once per frame
	private void Update ()
	{
		checkAndroidButtons ();
		refreshMemory ();
	}

	void sceneGo ()
	{
		SCENE.currScene.Go ();
	}

	private void checkAndroidButtons ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// exit app
			Application.Quit ();
			//deinitialize flurry
			FLURRY.close ();
		}
		if (Input.GetKeyDown (KeyCode.Home)) {
			OutDebug ("home");
		}
	}

	private void refreshMemory ()
	{
		// Unused assets are freed at most once every five seconds of game time.
		if (Time.time - unloadTime > 5.0f) {
			Resources.UnloadUnusedAssets ();
			unloadTime = Time.time;
		}
	}
}
