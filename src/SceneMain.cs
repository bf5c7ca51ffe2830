/*
 * Runs the main map scene. Init binds each tagged label object to its level. Start builds the HUD,
 * the play button and the scrolling intro, runs the ad check, opens the standing menus and turns
 * the camera toward the current level. Ad callbacks only set doCheckAward, and Update then runs
 * DoCheckAward from the frame loop. That method assigns a first orbital, grants the periodic
 * weapon award and saves the account. CatchMessage routes string messages from touch objects to
 * the matching menus.
 */
using UnityEngine;
using System;

/// <summary>
/// Scene Main
/// </summary>
public class SceneMain : SCENE {
    private ObjectText txtAvailable;
    private ObjectText txtDestroy;
    private ObjectText txtIntro;
    private GameObject controlMoney;

	private bool doCheckAward = false;

    private GameObject menuOrbitalAward;

    private static void OutDebug(System.Object obj) {
    }

    private static void OutDebugWarning(System.Object obj) {
    }

    /// <summary>
    /// For each LABLE-tagged object whose name matches a level label, this reuses or adds a
    /// ControlLable and initialises it with that level.
    /// </summary>
    protected override void Init() {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("LABLE");
        if (gos == null) return;

        for (int i = 0; i < gos.Length; i++) {
            LevelData level = LEVELS.findByLable(gos[i].name);
            if (level != null) {
                updateLable(gos[i], level);
            }
        }
    }

    /// <summary>
    /// The HUD is built before CheckAds, so an award menu opened after the ad sits over the
    /// finished scene. setCamera runs last, once the labels exist.
    /// </summary>
    void Start()
    {
        OutDebug("---- Scene Main started");

        initCounterSinners(ACCOUNT.GetTotalCollected());
        initDestroyCounter();
        initMoneyCounter();
        initFlags();
        initIntro();
        initPlayButton();
		CheckAds();
        initExterms(true);

        Menu.OpenMenu("MENU-ORBITAL", true, false);
        Menu.OpenMenu("MENU-ORBITAL-EXTRA", true, false);
        Menu.OpenMenu("MENU-IAP", true, false);
        Menu.OpenMenu("MENU-SETTINGS", true, false);

        setCamera();
    }

	/// <summary>
	/// Every path ends in CheckAward, either directly or through an ad callback. Full accounts and
	/// cases with no required ad skip the ad altogether.
	/// </summary>
	private void CheckAds()
	{
		if (!ACCOUNT.IsFull())
		{
			if (BANNER.RequiredInterstitial())
			{
				BANNER.ShowInterstitial(CheckAdsComplete);
			}
			else if (BANNER.RequiredRewardedVideo())
			{
				BANNER.ShowRewardedVideo(CheckAdsCompleteInt);
			}
			else
			{
				CheckAdsComplete();
			}
		}
		else
		{
			CheckAdsComplete();
		}		
	}

	/// <summary>
	/// The reward amount passed by the rewarded video is not used here; watching the video only
	/// triggers the same award check.
	/// </summary>
	private void CheckAdsCompleteInt(int award)
	{
		CheckAward();
	}

	private void CheckAdsComplete()
	{
		CheckAward();
	}

	/// <summary>
	/// Only raises a flag, so the account changes and menus happen in the next Update rather than
	/// inside the ad callback.
	/// </summary>
	private void CheckAward()
	{
		doCheckAward = true;
	}

	private void DoCheckAward()
	{
		// The flag is cleared first, so a single request is handled once.
		doCheckAward = false;

		string orbId = ACCOUNT.GetOrbitalAvailableId();
		// This only applies when no orbital is set and the account reports one as available; it
		// then stores the id of the orbital record at index 0.
		if (ACCOUNT.GetOrbitalId() == null && orbId!=null)
		{
			OutDebug("--- ORBITAL AVAILABLE: " + orbId);
			ACCOUNT.SetOrbitalId(ORBITALS.GetRecordOrbital(0).id);
			ACCOUNT.Save();

			openMenuOrbitalAward();
		}

		// When an award is due, the award counter is incremented, and each of the three weapons
		// gains EXTERMS.GetAwardCount of its id. A zero result is recorded for the available
		// level, the account is saved, and TASK is reset with today's date as a UTC file time.
		bool award = SCENE.awardAvailable();
		if (award)
		{
			SCENE.award++;
			AddWeaponCount("ID_EXTERMS_BANG");
			AddWeaponCount("ID_EXTERMS_QUAKE");
			AddWeaponCount("ID_EXTERMS_ASTEROID");
			openMenuAward();

            ACCOUNT.AddResults(LEVELS.getAvailableLevel().id, 0);

			ACCOUNT.Save();

            TASK.reset(DateTime.Today.ToFileTimeUtc());
        }
	}

	private void AddWeaponCount(string id)
	{
		ACCOUNT.AddWeaponCount(id, EXTERMS.GetAwardCount(id));
	}

	public override void Go() {
    }

    private void updateLable(GameObject objLable, LevelData level) {
        ControlLable control = objLable.GetComponent<ControlLable>();
        if (control == null) {
            control = objLable.AddComponent<ControlLable>();
        }
        control.Init(level);
    }

    /// <summary>
    /// The target starts as the available level. If that level already has stars, the target moves
    /// to the next level when there is one. If there is no target, or the target has collected
    /// items while a current level is set, the current level is used instead.
    /// </summary>
    public void setCamera() {
        LevelData gotoLevel = LEVELS.getAvailableLevel();
        GameObject[] gos;
        if (gotoLevel != null && ACCOUNT.GetStars(gotoLevel.id) > 0) {
            LevelData levelNext = LEVELS.getLevelNext(gotoLevel.id);
            if (levelNext != null)
                gotoLevel = levelNext;
        }
        if (gotoLevel == null || (ACCOUNT.GetCollected(gotoLevel.id) > 0 && SCENE.currLevel != null))
            gotoLevel = SCENE.currLevel;
        if (gotoLevel == null)
            return;

        gos = GameObject.FindGameObjectsWithTag("LABLE");
        if (gos == null)
            return;

        for (int i = 0; i < gos.Length; i++) {
            if (gos[i].name == gotoLevel.lable) {
                Vector3 rot;
                float angle;

                // LookRotation of the negated label position gives the yaw from the label toward
                // the origin. A label at (1,0,0) gives rot.y = 270, which becomes an angle of
                // about 4.71 radians for the camera rotor.
                rot = Quaternion.LookRotation(-gos[i].transform.localPosition).eulerAngles;
                angle = (Mathf.PI * rot.y / 180.0f);
                CameraRotor3D camRotor;
                camRotor = Camera.main.GetComponent<CameraRotor3D>();
                if (camRotor != null) {
                    camRotor.RotateTo(angle);
                }
            }
        }
    }

    private void initPlayButton() {
        GameObject playObject;

        playObject = Instantiate(Resources.Load("BUTTON-PLAY")) as GameObject;
        Container2D.Add(playObject);
        Transform transform = playObject.transform; 
        // This places the button above the banner with a 60 px gap. For a height of 1080 and a
        // banner 100 high, it moves down by 540 - 100 - 60 = 380.
        transform.localPosition = Vector3.forward * 50 + Vector3.down * (Screen.height / 2.0f - BANNER.getSize().y-60);
        TouchObject touch = playObject.GetComponent<TouchObject>();
        if (touch == null) {
            touch = playObject.AddComponent<TouchObject>();
        }
        LevelData availableLevel = LEVELS.getAvailableLevel();
        // A tap on the button sends STARTLEVEL: followed by the scene of the available level. If
        // that level already has collected items, the icon switches to the replay picture.
        touch.onTapMessage = "STARTLEVEL:" + availableLevel.scene;

        if (ACCOUNT.GetCollected(availableLevel.id) > 0) {
            GameObject iconObj;
            SpriteTextureMap2D iconTex;
            iconObj = ObjBase.findWithNameDeep(playObject, "icon");
            iconTex = iconObj.GetComponent<SpriteTextureMap2D>();
            iconTex.setPictureName("icon-replay.png");
        }
    }

    private void initIntro() {
        GameObject txtInfo = findWithNameDeep("text-intro");
        if (txtInfo != null) {
            txtIntro = txtInfo.GetComponent<ObjectText>();
            // The finish text replaces the intro once the destroyed count reaches the number of
            // levels.
            if (LEVELS.getTotalDestroyed() < LEVELS.getLevelsNum()) {
                txtIntro.setText(TXT_INTRO);
            } else {
                txtIntro.setText(TXT_FINISH);
            }
            txtIntro.redraw();

            ObjectMove control = txtInfo.AddComponent<ObjectMove>();

            Rect textSize = txtIntro.getTextSize();
            // orthographicSize times the aspect ratio is half the visible width, and 100 is added
            // as a margin. At 1024x768 with size 384 this is 612.
            float cameraWidth = Camera.main.orthographicSize * Screen.width / Screen.height + 100;
            Vector2 sizeBanner = BANNER.getSize();
            // This converts the banner height plus 125 pixels into world units at 2 *
            // orthographicSize / Screen.height per pixel. With size 384, height 768 and a banner
            // of 50, it is 175, so the text sits at y = -209.
            float areaHeight = (sizeBanner.y + 125) * 2 * Camera.main.orthographicSize / Screen.height;

            Vector3 textPos = txtInfo.transform.localPosition;

            textPos.y = -Camera.main.orthographicSize + areaHeight;
            control.moveFrom = textPos + cameraWidth * Vector3.right;
            control.moveTo = textPos + Vector3.left * (cameraWidth + textSize.width);
            // The text starts past the right edge and ends fully past the left edge, moving at 30
            // units per second. With a width of 612 and text 600 wide, it travels 1824 units in
            // 60.8 s.
            control.moveTime = (control.moveTo - control.moveFrom).magnitude / 30.0f;
            control.startPhase = 0.0f;
            control.loop = false;
            control.onFinishMessage = "MESSAGE_INTRO_KILL";

            BoxCollider boxCollider = txtInfo.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(textSize.width, 50f);
            // Centring the box at half the text width makes it span from the object's origin
            // rightward across the text.
            boxCollider.center = Vector3.right * textSize.width / 2.0f;
        }
    }

    private void initMoneyCounter() {
        GameObject objStars;
        GameObject objRating;
        objStars = Instantiate(Resources.Load("CONTROL-STARS")) as GameObject;
        Container2D.Add(objStars);
        // Screen.height / 2 and Screen.width / 2 use integer division. The stars go 55 px below
        // the top edge and 10 px in from the right.
        objStars.transform.localPosition += Vector3.up * (Screen.height / 2 - 25) + Vector3.right * (Screen.width / 2 - 10) + new Vector3(0,-30,0);

        controlMoney = Instantiate(Resources.Load("CONTROL-MONEY")) as GameObject;
        Container2D.Add(controlMoney);
        // Money sits 190 px left of the stars, and the rating sits 22 px below them.
        controlMoney.transform.localPosition = objStars.transform.localPosition + Vector3.left * 90 + new Vector3(-100,0, 0);

        objRating = Instantiate(Resources.Load("CONTROL-RATING")) as GameObject;
        Container2D.Add(objRating);
        objRating.transform.localPosition = objStars.transform.localPosition + Vector3.down * 22;
    }

    private void initFlags() {
        GameObject objFlag;
        objFlag = Instantiate(Resources.Load("PANEL-CONTROLS")) as GameObject;
        Container2D.Add(objFlag);
        Transform transform = objFlag.transform;
        Vector2 sizeBanner = BANNER.getSize();
        // This puts the control panel 20 px from the left edge and 5 px above the banner.
        transform.localPosition = Vector3.left * (Screen.width / 2.0f - 20.0f) + Vector3.down * (Screen.height / 2.0f - sizeBanner.y - 5) + Vector3.forward*50;
    }

    private void initDestroyCounter() {

    }

    private void openMenuOrbitalAward()
    {
    }

    private void openMenuAward() {
        GameObject menu = Menu.OpenMenu("MENU-AWARD-EXTERMS");
        // While the orbital award menu exists, it is hidden, and the award menu is told to show it
        // again when the award menu is killed.
        if (menuOrbitalAward != null) {
            menu.GetComponent<Menu>().onKillUnhide = menuOrbitalAward;
            menuOrbitalAward.SetActive(false);
        }
    }

    private void openMenu(LevelData level) {
        GameObject menuObject;
        MenuCity menuScript;

        menuObject = Menu.OpenMenu("MENU-CITY");
        menuScript = menuObject.GetComponent<MenuCity>();
        menuScript.Init(level);
        menuObject.transform.localPosition = Vector3.forward * 10;
    }

    protected void openMenuOrbital() {
        Vector3 p;
        GameObject menuC = Menu.OpenMenu("MENU-ORBITAL");
        p = Vector3.back * 5;
        menuC.transform.localPosition = p;
        // A perspective camera gets a z scale of 10 on the menu; an orthographic camera leaves the
        // scale unchanged.
        if (!Camera.main.orthographic) {
            menuC.transform.localScale = new Vector3(1,1,10.0f);
        }
    }

    protected void openMenuRating() {
        GameObject menu = Menu.OpenMenu("MENU-RATING");
        menu.transform.localPosition = Vector3.back * 5;
    }

    protected void Update() {
        // The base update runs before the deferred award check on each frame.
        base.Update();

		if (doCheckAward)
		{
			DoCheckAward();
		}
    }

    /// <summary>
    /// Each test is a separate if, so one message can trigger several branches. A LABLE_CLICK
    /// message must contain a ':' before the label. An EXTERM message passes its second
    /// '-'-separated part to getExtermId.
    /// </summary>
    protected override void CatchMessage(string message) {
        if (message.Contains("LABLE_CLICK")) {
            LevelData level = LEVELS.findByLable(message.Split(':')[1]);
            if (level != null) {
                openMenu(level);
            }
        }
        if (message.Contains("EXTERM")) {
            string[] parts;
            parts = message.Split('-');
            if (parts != null && parts.Length > 1) {
                OpenMenuBuy(getExtermId(parts[1]), null);
            }
        }
        if (message == "MESSAGE-SETTINGS") {
            openMenuSettings();
        }
        if (message == "MESSAGE-OPEN-TASK") {
            openMenuTask();
        }
        if (message == "MESSAGE-ORBITAL") {
            openMenuOrbital();
        }
        if (message == "MESSAGE-RATING") {
            openMenuRating();
        }
        if (message == "MESSAGE_ACCOUNT_CHANGED" && counterSinners != null) {
            counterSinners.setCounter(ACCOUNT.GetTotalCollected());
        }
    }
}
