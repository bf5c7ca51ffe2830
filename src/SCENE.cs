/*
 * Root component of a playing scene. Awake runs a fixed start sequence: it clears the touch lock,
 * builds the shared root and makes this scene both currScene and a child of that root, finds the
 * level by sceneName, starts the environment sound, shows a banner when the account is not FULL,
 * credits offline orbital collection and saves, then checks the rank, calls the subclass's Init
 * and sends MESSAGE_SCENE_GO. Subclasses override Init and Go and use the protected helpers to
 * build the exterms panel, the sinner counter with its hint and the settings, task and buy menus.
 * ratingN and award are static, so they outlast a single scene.
 */
using System;
using UnityEngine;

//-----------------------------------
public class SCENE : ObjBase
{
	protected StringLocalized BLD_PREFIX = new StringLocalized { en = "destroyed: ", ru = "уничтожено: " };
	protected StringLocalized EXT_PREFIX = new StringLocalized { en = "abandon\ncity", ru = "покинуть\nгород" };
	protected StringLocalized ETH_PREFIX = new StringLocalized { en = "planet Eath", ru = "планета Земля" };

	protected StringLocalized TXT_INTRO = new StringLocalized { en = "Mother Eath is infected with a dangerous virus. All inhabitants of the cities " +
																"turned in the angry mutants! Clear a planet of this infection! Wipe out the infected cities!",
														  ru = "Земля поражена страшным вирусом! Население городов превратилось в кровожадных мутантов! " +
																"Чтобы спасти планету, необходимо уничтожить рассадники заразы! Сотри зараженные города с лица Земли!" };

	protected StringLocalized TXT_FINISH = new StringLocalized { en = "INFECTION IS TEMPORARY SUSPENDED. Waiting for instructions!",
														   ru = "ИНФЕКЦИЯ ОСТАНОВЛЕНА. Ждите новых указаний!" };
	protected StringLocalized TXT_MILLION = new StringLocalized { en = "million", ru = "млн." };
	public static StringLocalized strCoins = new StringLocalized { en = "coins", ru = "монет" };

	protected StringLocalized strNextNo = new StringLocalized { en = "all cities destroyed", ru = "все города разрушены" };
	/// <summary>
	/// The '%' is the marker that outNeedSinners replaces with the amount still needed.
	/// </summary>
	protected StringLocalized strNext = new StringLocalized { en = "kill % mutants", ru = "убей % мутантов" };
	public static StringLocalized strTaskAlert = new StringLocalized { en = "No tasks available!", ru = "Новых задач нет" };
	public static StringLocalized strTaskAlertText = new StringLocalized { en = "Next task date:", ru = "Дата новой задачи:" };

	/// <summary>
	/// -1 means no rank has been seen yet; the first CheckRating only records the rank and sends no
	/// event.
	/// </summary>
	protected static int ratingN = -1;
	/// <summary>
	/// awardAvailable requires this to be below 1.
	/// </summary>
	protected static int award = 0;

	public AudioClip soundEnvironment;
	public static SCENE currScene = null;

	public string               sceneName;
	protected LevelData         levelData;
	protected CounterSinners    counterSinners;
	public static LevelData     currLevel = null;
	protected GameObject        panelExterms;
	/// <summary>
	/// -1 means not paused; OnPause uses it together with startTime.
	/// </summary>
	protected float pauseTime = -1;
	protected float startTime = -1;
	//-------------------------------
	private static void OutDebug(object obj)
	{
	}

	private static void OutDebugWarning(object obj)
	{
	}

	//-------------------------------
	void Awake()
	{
		OutDebug("------ SCENE " + name + " CREATED! scene:" + sceneName);
		Debug.Log("₽ = "+((int)"₽"[0]));
		TouchObject.ClearLock();
		ObjBase.initROOT();
		currScene = this;
		levelData = LEVELS.findByScene(sceneName);
		SoundManager.init();
		SoundManager.MANAGER.startSound(soundEnvironment);
		// initROOT must have run first so that Root exists for the parenting.
		transform.parent = ObjBase.Root.transform;
		if (!ACCOUNT.IsFull() && !BANNER.IsVisible()) BANNER.Create();
		// Offline orbital collection is credited before the save, so the save includes it.
		ACCOUNT.CheckOfflineOrbitalCollected();
		ACCOUNT.Save();

		CheckRating();
		// Init runs after the rank check and before MESSAGE_SCENE_GO, so subclass setup is done
		// before that message is handled.
		Init();
		OutDebug("--- BONUS CITY: "+TASK.getBonusCity());
		SendMessage("MESSAGE_SCENE_GO");
	}

	void CheckRating()
	{
		// If the stored rank is 1 and the account now reaches rank 2, ratingN becomes 2 and one
		// event is sent with the English name of rank 2.
		int ratingNew = RATINGS.getRatingN();
		if (ratingN < 0) ratingN = ratingNew;
		else
		if (ratingN != ratingNew)
		{
			ratingN = ratingNew;
			RecordRating rating = RATINGS.getRating();
			FLURRY.sendEvent("Achievement", rating.name.en);
		}
	}

	/// <summary>
	/// Maps a panel exterm name to its weapon id; any other name gives null.
	/// </summary>
	protected string getExtermId(string extermName)
	{
		switch (extermName)
		{
			case "BANG": return "ID_EXTERMS_BANG";
			case "QUAKE": return "ID_EXTERMS_QUAKE";
			case "ASTEROID": return "ID_EXTERMS_ASTEROID";
		}
		return null;
	}

	/// <summary>
	/// True only when award is below 1, the available level has index 4, nothing has been collected
	/// there yet (negative) and the account has no weapon list.
	/// </summary>
	public static bool awardAvailable()
	{
		LevelData level = LEVELS.getAvailableLevel();
		if (award < 1 &&
		LEVELS.getLevelN(level) == 4 &&
		ACCOUNT.GetCollected(level.id) < 0 &&
		ACCOUNT.GetWeaponList() == null) return true;
		return false;
	}

	protected void checkExterms()
	{
		// From level index 4 on, an account holding zero or fewer of any of the three exterms gets
		// MENU-ALERT-EXTERMS, placed at depth 100 with a z scale of 10.
		int progress = LEVELS.getLevelN();
		if(progress>3)
		{
			bool missingExterms = false;
			if(ACCOUNT.GetWeaponCount("ID_EXTERMS_ASTEROID") <= 0) missingExterms=true;
			if(ACCOUNT.GetWeaponCount("ID_EXTERMS_QUAKE")    <= 0) missingExterms=true;
			if(ACCOUNT.GetWeaponCount("ID_EXTERMS_BANG")     <= 0) missingExterms=true;
			
			if(missingExterms)
			{
				GameObject alertExterms = Instantiate(Resources.Load("MENU-ALERT-EXTERMS")) as GameObject;
				alertExterms.transform.localScale = new Vector3(1f, 1f, 10f);
				Container2D.Add(alertExterms);
				alertExterms.transform.localPosition = Vector3.forward * 100f;
				alertExterms.transform.localScale = new Vector3(1f, 1f, 10f);
			}
		}
	}

	protected void initExterms(bool isShop)
	{
		panelExterms = Instantiate (Resources.Load ("EXTERMS-PANEL")) as GameObject;
		Container2D.Add(panelExterms);
		Transform tPanel = panelExterms.transform;
		// Places the panel 20 px in from the right edge and 5 px above the banner, at depth 20; on
		// an 800x480 screen with a 50 px banner this gives x 380 and y -185.
		tPanel.localPosition = Vector3.forward * 20f + Vector3.right * (Screen.width / 2f - 20f) + Vector3.down * (Screen.height / 2f - BANNER.getSize().y - 5);
		panelExterms.GetComponent<PanelExterms>().Init (isShop);
	}

	protected void openMenuSettings()
	{
		GameObject panel = Menu.OpenMenu("MENU-SETTINGS");
		panel.transform.localPosition = Vector3.forward * 10f;
	}

	protected void openMenuTask()
	{
		GameObject panel = null;
		// With no bonus city, an alert shows the next task date instead, converted from FILETIME
		// ticks.
		if (TASK.getBonusCity() != null)
			panel = Instantiate(Resources.Load("MENU-TASK")) as GameObject;
		else
		{
			panel = Instantiate(Resources.Load("MENU-ALERT")) as GameObject;
			MenuAlert alert=panel.GetComponent<MenuAlert>();
			alert.setTitle(strTaskAlert.getString());
			DateTime date = DateTime.FromFileTimeUtc(TASK.getBonusDate());
			string dateString = DateLocolized.GetDateString(date);
			alert.setText(strTaskAlertText.getString() + "\n" + dateString +"\n"+(date.ToShortTimeString()));
		}
		Container2D.Add(panel);
		panel.transform.localPosition = Vector3.forward * 10f;
	}

	public void OpenMenuBuy(string exterm_id, System.Action onComplete = null)
	{
		ExtermData item = null;
		item = EXTERMS.GetExterm(exterm_id);
		// For an unknown id no menu opens, but the event is still sent.
		if(item!=null)
		{
			MenuBuy menu = Menu.OpenMenu("MENU-BUY").GetComponent<MenuBuy>();
			menu.transform.SetParent(transform);
			menu.Init(item, onComplete);
			menu.Activate();
		}
		FLURRY.sendEvent("buy", exterm_id);
	}

	protected override void OnPause(bool pause)
	{
		// The pauseTime checks ignore repeated pause or resume calls.
		if (pause && pauseTime < 0)
		{
			pauseTime = Time.time;
			FLURRY.close();
		}
		if (!pause && pauseTime > 0)
		{
			// Moves startTime forward by the length of the pause, e.g. a pause from 10 s to 25 s
			// adds 15, so paused time is not counted.
			startTime += Time.time - pauseTime;
			pauseTime = -1; 
			FLURRY.open();
		}
	}
	//-------------------------------
	protected void initCounterSinners()
	{
		initCounterSinners(0);
	}

	protected void initCounterSinners(long count)
	{
		var counter = Instantiate(Resources.Load ("COUNTER-SINNERS")) as GameObject;
		Container2D.Add(counter);
		// The counter goes 250 px in from the left edge and 30 px below the top edge, at double
		// scale.
		counter.transform.position += new Vector3 (-Screen.width * 0.5f+250, 0, 0);
		counter.transform.localScale = Vector3.one * 2f;
		counterSinners = counter.GetComponent<CounterSinners> ();
		counterSinners.transform.localPosition += Vector3.up * (Screen.height / 2 - 30);
		counterSinners.setCounter(count);
	}

	/// <summary>
	/// initCounterSinners must have run first, because the hint is placed 25 units below the
	/// counter.
	/// </summary>
	protected void outNeedSinners()
	{
		long collected = ACCOUNT.GetTotalCollected();
		LevelData nextLevel=LEVELS.getNextAvailableLevel(collected);

		string str=strNextNo.getString();
		// Remaining needed equals the next level's minSinners minus total collected, shown in
		// millions, as both labels say.
		if(nextLevel!=null) str=PUBLIC.insertString(strNext.getString(), '%', PUBLIC.longToMillion(nextLevel.minSinners-collected)+" "+TXT_MILLION.getString());

		// Title
		var text = createObjectText (new StringLocalized { en="x", ru="x"}, 18, FONT.FontType.GREY,Container2D.getContainer());
		text.gameObject.transform.position = counterSinners.transform.position+Vector3.down*25f;
		text.setTextAll (str);
		Debug.LogError("MenuResults.cs:=> " +str);
		
		text.redraw ();
	}

	public static int getBankBonus()
	{
		// Integer division, so a cost of 75 gives 37.
		int cost=EXTERMS.GetExterm("ID_EXTERMS_BANG").cost/2;
		OutDebug("~~~~~~ BankBonus="+cost);
		return cost;
	}

	protected ObjectText createObjectText(StringLocalized str, int size, FONT.FontType type, GameObject container)
	{
		GameObject title = new GameObject ("txtTitle");
		ObjectText txt = title.AddComponent<ObjectText> ();
		txt.setFontType(type);
		txt.setSize (size);
		txt.setVAlign (FONT.VAlign.TOP);
		txt.setText(str);
		// Copies the container's position, rotation and scale before parenting, so the text starts
		// at the container's origin.
		txt.transform.position = container.transform.position;
		txt.transform.rotation = container.transform.rotation;
		txt.transform.localScale = container.transform.localScale;
		txt.transform.parent = container.transform;

		return txt;
	}


	protected virtual void Init()
	{
	}

	public virtual void Go()
	{
	}

	public void CLOSE()
	{
		// Clears the shared 2D container before deleting the scene.
		Container2D.Clear();
		delete();
	}

	void OnDestroy()
	{
		// Saves the account once more whenever the scene object is destroyed.
		ACCOUNT.Save ();
	}

	protected void Update()
	{
	}
}
