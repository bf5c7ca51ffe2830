/*
 * Runs the startup screen: it shows intro and status text, then waits until IAP and BANNER report
 * ready or five seconds have passed since Awake. After that it loads "scene" additively and shows
 * the load percentage. Update steps through these states: CheckReady sets toLoad, the async load
 * starts half a second later, and once it is done the arrow button appears. At that point the
 * loader camera's children move to another camera, the loader camera is destroyed and SceneMain is
 * asked to set its camera. Tapping the arrow fades this object out and then deletes it.
 */
using UnityEngine;

public class START : ObjBase
{
	private bool toLoad = false;
	private AsyncOperation async;
	private GameObject button;
	private GameObject thisCam;
	private ObjectText txt;
	private ObjectText txtPercent;
	private bool ready = false;
	
	protected StringLocalized TXT_INTRO
	{
		get { return RecordLocalization.getStringLoc("txt_intro"); }
	}
	
	protected StringLocalized TXT_LOADING
	{
		get { return RecordLocalization.getStringLoc("txt_loading"); }
	}

	protected StringLocalized TXT_TURN
	{
		get { return RecordLocalization.getStringLoc("txt_init"); }
	}
	
	/// <summary>
	/// Records thisCam and awakeTime here because IsIAPReady measures its five-second timeout from
	/// this moment and ReAttach later needs the loader camera.
	/// </summary>
	void Awake()
	{
		initROOT();

		PUBLIC.language = PUBLIC.getSystemLanguage();
		
		thisCam = Camera.main.gameObject;
		
		awakeTime = Time.time;
	}

	void Start()
    {
		Debug.Log("--- START ---- language=" + PUBLIC.language + " system=" + Application.systemLanguage);
		
		// Parenting this object to the main camera makes it one of thisCam's children, so ReAttach
		// later carries it to the loaded scene's camera instead of losing it when thisCam is
		// destroyed.
		AttachToCamera(true);

		txt = findWithNameDeep("txt").GetComponent <ObjectText>();
		txt.setText(TXT_TURN);
		txt.redraw();
		txtPercent = findWithNameDeep("txt-percent").GetComponent <ObjectText>();
		txtPercent.gameObject.SetActive(false);
		ObjectText txtIntro = findWithNameDeep("txt-intro").GetComponent <ObjectText>();
		txtIntro.setTextAll(PUBLIC.formatString(TXT_INTRO.getString(), 40));
		txtIntro.redraw();
		button = findWithNameDeep("arrow");
		button.GetComponent <TouchObject>().onTapActionExtern = onButton;
		button.SetActive(false);
		
		CheckReady();
	}

	
	private bool isLandscape()
	{
		if (Screen.orientation == ScreenOrientation.Landscape ||
				Screen.orientation == ScreenOrientation.LandscapeLeft ||
				Screen.orientation == ScreenOrientation.LandscapeRight)
			return true;
		
		return false;
	}
	
	private bool isPortrait()
	{
		if (Screen.orientation == ScreenOrientation.Portrait ||
				Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			return true;
		
		return false;
	}
	
	private bool correctRotation()
	{
		bool r = false;
		
		
		if (Application.platform != RuntimePlatform.Android)
			return true;
		
		if (Camera2D.targetWidth > Camera2D.targetHeight && isLandscape())
			r = true;
		if (Camera2D.targetWidth < Camera2D.targetHeight && isPortrait())
			r = true;
		
		return r;
	}

	private void CheckReady()
	{
		// The !toLoad test makes this body run at most once; Update stops calling CheckReady after
		// toLoad becomes true.
		if (IsIAPReady() && !toLoad)
		{
            Delete(findWithNameDeep("star"));
			
			txtPercent.gameObject.SetActive(true);
			txt.setText(TXT_LOADING);
			txt.redraw();
			
			// startTime starts the half-second delay that Update waits out before it begins the
			// async load.
			startTime = Time.time;
			
				toLoad = true;

				Debug.Log("ready" + ": iap:" + IAP.IsReady());
		}
	}
	
	private bool IsIAPReady()
	{
		// If IAP or banner never report ready, for example with no network, the check still passes
		// after five seconds.
		return (IAP.IsReady() && BANNER.IsReady()) || (Time.time - awakeTime > 5); // no network - no wait
	}
	
	private void setProgress(float progress)
	{
		// Converts progress from the 0..1 range into a whole percent, so 0.456 becomes 46 and
		// shows as "46%".
		int ipro = Mathf.RoundToInt(progress * 100f);
		
		txtPercent.setTextAll(ipro.ToString() + "%");
		txtPercent.redraw();
	}
	
	private float startTime = -1f;
	private float awakeTime = -1f;
	
	private void Update()
	{
		checkAndroidButtons();
		
		if (toLoad)
		{
			// The async == null test starts the load only once, even though Update keeps running
			// while toLoad is true.
			if (Time.time - startTime > 0.5f && async == null)
			{
				ReportGameCenter();
				
				Debug.Log("---- Start loading scene...");
				async = Application.LoadLevelAdditiveAsync ("scene");
			}
		}
		else
		{
			CheckReady();
		}
		
		if (async == null)
			return;
		
		if (async.isDone)
		{
			// ready guards the hand-over so that it runs on only one frame after the load
			// finishes.
			if (!ready)
			{
				button.SetActive(true);
				
				txt.gameObject.SetActive(false);
				txtPercent.gameObject.SetActive(false);
				
				ReAttach();
				
				Destroy(thisCam);
				
				FocusCam();
				
				ready = true;
			}
		}
		else
		{
			setProgress(async.progress);
		}
	}
	
	private void ReportGameCenter()
	{
		long score = ACCOUNT.GetTotalCollected();
		
		Debug.Log("Report Game Center: score=" + score);
		
	}
	
	private void AttachToCamera(bool attach)
	{
		Transform cam = Camera.main.transform;
		
		gameObject.transform.position = cam.position + Vector3.forward * 5;
		gameObject.transform.rotation = cam.rotation;
	
		if (attach)
			gameObject.transform.parent   = cam;
	}
	
	private void ReAttach()
	{
		Transform camDst = null;
		
		// Takes the last camera in the list that is not the loader camera, so if there are
		// several, which one wins depends on the order Camera.allCameras returns.
		foreach(Camera c in Camera.allCameras)
		{
			if (c.gameObject.GetInstanceID() != thisCam.GetInstanceID())
			{
				camDst = c.transform;
			}
		}
		
		ReAttachTo(thisCam.transform, camDst);
	}
	
	private void ReAttachTo(Transform src, Transform dst)
	{
		// Walks backwards because each reparented child leaves src, which shifts the indices of
		// the children after it.
		for (int i = src.childCount - 1; i >= 0; i--)
		{
			Transform obj = src.GetChild(i);
				
				// Saves and restores local position and rotation so each child keeps the same
				// offset from the new camera that it had from the old one.
				Vector3    pos = obj.localPosition;
				Quaternion rot = obj.localRotation;
				obj.parent 	   = dst;
				obj.localPosition = pos;
				obj.localRotation = rot;
		}
	}
	
	private void FocusCam()
	{
		GameObject scene = GameObject.Find("SCENE");

		if (scene != null)
		{
			SceneMain main = scene.GetComponent <SceneMain>();
			
			if (main != null)
			{
				main.setCamera();
			}
		}
	}

	void onButton()
	{
		// iTween calls Delete by name on this object when the half-second fade to zero alpha is
		// complete.
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "oncomplete", "Delete"));
	}

	private void checkAndroidButtons()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
