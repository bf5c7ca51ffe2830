/*
 * Runs one level of a destruction game. Init gathers the ITEM-tagged buildings and wires each to
 * addCountSinners, removes banks unless this level is the bonus city, and records the scene
 * lights' colours. Start then builds the HUD. The first building callback starts the evacuation
 * clock. From then on, Update drives the timer bar, counts destroyed items to darken the sky and
 * lights, and watches how many banks remain. The level ends on time-out, when every item is
 * destroyed, or when health reaches zero during trash time, and the finished flag then stops
 * Update and CatchMessage.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;

public class SceneGame : SCENE
{
	const string MSG_BANK = "MESSAGE_BANK_CRASHED";

	private static bool ready = true;

	public static int levelCount = 0;
	public static bool isReady()
	{
		return ready;
	}
	/// <summary>
	/// Returns false when the current scene has no SceneGame component.
	/// </summary>
	public static bool IsTrashTime()
	{
		SceneGame scene = SCENE.currScene.gameObject.GetComponent<SceneGame>();
		if (scene != null) return scene.isTrashTime();
		return false;
	}
	public static void AddDamage(float damage)
	{
		SceneGame scene = SCENE.currScene.gameObject.GetComponent<SceneGame>();
		if (scene != null) scene.addDamage(damage);
	}

	/// <summary>
	/// Starts at -1 so the first Update always sees a change from the destroyed count of 0, which
	/// draws the counter text and calls darkenSky once.
	/// </summary>
	int 			countBuilds = -1;
	/// <summary>
	/// -1 means the clock has not started; addCountSinners sets it to Time.time, and Update sets it
	/// to 0 on time-out so the timer block stops.
	/// </summary>
	float			trashStartTime = -1;
	float			health = 100;
	public 	GameObject      sky;

	bool	finished = false;

	StringLocalized title;
	GameObject[] items;
	int countSinners = 0;
	/// <summary>
	/// Cached by getEvacuationSpeedRate; any value at or below 0 means it has not been computed
	/// yet.
	/// </summary>
	float evacuationSpeedRate=0;
	int countBanksStart = 0;
	int countBanks = 0;

	public string onStartMessage;
	public string[] onDestroyMessages;
	/// <summary>
	/// Darkness percentages, paired by index with onDestroyMessages; sendOnDarknessMessage consumes
	/// each step once.
	/// </summary>
	public int[] onDestroySteps;

	ObjectText txtTitle;
	ObjectText txtCount;
	ControlScale counterTimer;
	ControlScale sinnersScale;
	ControlScale healthScale;
	Light[] sceneLights;
	Color[] sceneLightsCols;
	GameObject skyDark;

	public bool isTrashTime()
	{
		if (trashStartTime>0 && !finished) return true;
		return false;
	}
	public void addDamage(float damage)
	{

		health = Mathf.Max(0, health-damage);
		healthScale.SetValue(health);
		// Damage taken before the evacuation clock starts lowers health but cannot end the level.
		if (health<=0 && isTrashTime() && !finished) outMenuResultsFailed();
		ObjectJump jump = Camera.main.GetComponent<ObjectJump>();
		if (jump == null) jump = Camera.main.gameObject.AddComponent<ObjectJump>();
		jump.jumpTime = 1f/2f;
		// Sets the jump height to minus the camera's height, so the shake scales with how high the
		// camera sits.
		jump.jumpHeight = -Camera.main.transform.position.y;
		jump.activateOnTap ();
	}

	protected override void Init()
	{
		findLights ();
		initBanks ();
		title = levelData.cityName;
		currLevel = levelData;
		items = GameObject.FindGameObjectsWithTag("ITEM");
		// Every ITEM object must carry ObjectBuilding, or GetComponent returns null here.
		for (int i=0; i<items.Length; i++) items [i].GetComponent<ObjectBuilding>().setCountAction (addCountSinners);
	}

	//-------------------------------
	void Start()
	{
		print("--- game " + name + " started");
		// initSinnersScale positions itself from counterSinners, so the counter must be created
		// first.
		initCounterSinners();
		initSinnersScale();
		initCounterTimer();
		initHealthScale ();
		initButtonClose();
		initTxtTitle();
		initExterms(false);
		setSkyDarkness(0f);
		SendMessage(onStartMessage);
		checkExterms();
	}

	public override void Go()
	{
		unfreezeAll ();
	}

	//-------------------------------
	int getBanksCount()
	{
		int count=0;
		GameObject[] objs = GameObject.FindGameObjectsWithTag("ITEM");
		if(objs!=null)
		for(int i=0; i<objs.Length; i++)
			if(objs[i]!=null && objs[i].name.ToUpper().Contains("BANK")) count++;
		return count;
	}

	void initBanks()
	{
		int count=0;
		bool saveBanks=false;
		// Banks are kept and counted only when the bonus city's label matches this level;
		// otherwise they are deleted and both counts stay 0.
		if(TASK.getBonusCity()!=null && TASK.getBonusCity().lable==levelData.lable)
			saveBanks=true;
		GameObject[] objs = GameObject.FindGameObjectsWithTag("ITEM");
		for(int i=0; i<objs.Length; i++)
			if(objs[i].name.ToUpper().Contains("BANK"))
			{
				if(saveBanks)
					count++;
				else
					Delete(objs[i]);
			}
		countBanks=countBanksStart=count;
	}

	void findLights()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("LIGHT");
		sceneLights = new Light[objs.Length];
		sceneLightsCols = new Color[objs.Length];
		for(int i=0; i<objs.Length; i++)
		{
			sceneLights[i] = objs[i].GetComponent<Light>();
			sceneLightsCols[i] = sceneLights[i].color;
			Debug.Log("---- light="+sceneLights[i].name);
		}
	}

	void setSkyDarkness(float value)
	{
		// The overlay is created once: the assigned sky is reused, or else a SKY-DARK prefab is
		// parented to the main camera and scaled to half the far clip plane.
		if (skyDark == null)
		{
			if (sky != null) skyDark = sky;
			else
			{
				Transform tParent = (sky != null ? sky.transform : Camera.main.transform);
				Vector3 scale = (sky != null ? Vector3.one*0.95f : Vector3.one * 0.5f * Camera.main.farClipPlane);
				skyDark = Instantiate(Resources.Load("SKY-DARK"), tParent.position, tParent.rotation) as GameObject;
				skyDark.transform.SetParent(tParent);
				skyDark.transform.localScale = scale;
			}
		}
		// Alpha is 1 minus value, floored at 0; for example, a value of 0.9 gives alpha 0.1.
		SetAlpha(skyDark, Mathf.Max(0, 1f-value));
	}

	void initTxtTitle()
	{
		txtTitle = createObjectText (title, 20, FONT.FontType.WHITE,Container2D.getContainer());
		txtTitle.setAlign (FONT.Align.LEFT);
		txtTitle.transform.localPosition = Vector3.up * (Screen.height/2f - 25) + Vector3.left * (Screen.width/2f - 20);
		txtTitle.redraw();

		txtCount = createObjectText (title, 20, FONT.FontType.RED, Container2D.getContainer());
		txtCount.setTextAll(BLD_PREFIX.getString()+"0 : "+items.Length.ToString());
		txtCount.setAlign (FONT.Align.LEFT);
		txtCount.transform.localPosition = txtTitle.transform.localPosition + Vector3.down * 20;
		txtCount.redraw();
	}

	void initButtonClose()
	{
		var clone = Instantiate(Resources.Load("BUTTON-CLOSE-GAME")) as GameObject;
		Container2D.Add(clone);
		clone.transform.localPosition = (Screen.width / 2 - 75) * Vector3.right + (Screen.height / 2 - 75) * Vector3.up;
		TouchObject touch = clone.AddComponent<TouchObject>();
		touch.onTapMessage = "MESSAGE_EXITGAME";
	}

	void initCounterTimer()
	{
		var counter = Instantiate(Resources.Load("TIME-SCALE")) as GameObject;
		Container2D.Add(counter);
		counterTimer = counter.GetComponent<ControlScale>();
		counterTimer.transform.localPosition += Vector3.up*(Screen.height / 2 - 15);
		counterTimer.Init(currLevel.evacuationTime, -1);
	}

	void initHealthScale()
	{
		var cs = Instantiate(Resources.Load("HEALTH-SCALE")) as GameObject;
		Container2D.Add(cs);
		healthScale = cs.GetComponent<ControlScale>();
		healthScale.transform.localPosition = healthScale.transform.localPosition + Vector3.up * (Screen.height / 2 - 25);
		healthScale.Init(health, -1);
	}

	void initSinnersScale()
	{
		counterSinners.transform.position += Vector3.down * 15;

		var cs = Instantiate(Resources.Load("SCORE-SCALE")) as GameObject;
		Container2D.Add(cs);
		cs.transform.position += new Vector3(0, -60, 0);

		int[] stars = LEVELS.getStarsSinners(currLevel);
		sinnersScale = cs.GetComponent<ControlScale>();
		sinnersScale.transform.localPosition = counterSinners.transform.position + Vector3.down*20;
		sinnersScale.Init(stars[2], stars[1], stars[0], currLevel.population, 1);
	}

	void darkenSky()
	{
		// The square root makes darkening fast early on. With 25 of 100 items destroyed, darkness
		// is 0.5, the sky value is 0.45, the message rate is 50, red is scaled by 0.75, and green
		// and blue by 0.5.
		float darkness=Mathf.Sqrt((float)countBuilds/items.Length);
		setSkyDarkness(0.9f*darkness);
		sendOnDarknessMessage(Mathf.RoundToInt(darkness*100));

		float light=Mathf.Max(0, 1-darkness);
		for(int i=0; i<sceneLights.Length; i++)
		{
			Color srcColor=sceneLightsCols[i];
			sceneLights[i].color = new Color(srcColor.r*(1f-darkness*0.5f), srcColor.g*light, srcColor.b*light, srcColor.a);
		}
	}

	void sendOnDarknessMessage(int rate)
	{
		if (onDestroySteps == null || onDestroyMessages == null) return;
		for (int i=0; i<onDestroySteps.Length; i++)
		{
			if(rate>=onDestroySteps[i])
			{
				// Setting the step to MaxValue stops it from firing again; several steps can still
				// fire in one call.
				onDestroySteps[i] = Int32.MaxValue;
				if(i<onDestroyMessages.Length) SendMessage(onDestroyMessages[i]);
			}
		}
	}
	//-------------------------------
	void Update()
	{
		float time=0;

		if(finished) return;

		if(trashStartTime>0 && counterTimer!=null)
		{
			time=Time.time-trashStartTime;
			counterTimer.setRate(Mathf.Max(0, levelData.evacuationTime-time)/levelData.evacuationTime);
			if(time>=levelData.evacuationTime)
			{
				// Falls short of the one-star sinner threshold and fails; otherwise the level
				// counts as finished.
				if(countSinners<levelData.getCountStars(1)) outMenuResultsFailed();
				else
					outMenuResults();
				trashStartTime=0;
			} 
		}

		// outMenuResults nulls txtCount, so after a time-out in this frame this block is skipped.
		if (txtCount != null)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("ITEM");
			int count = items.Length;
			// The destroyed count is the original item count minus the ITEM objects still found.
			if (objs != null) count = items.Length - objs.Length;
			if (count != countBuilds)
			{
				countBuilds = count;
				txtCount.setTextAll(BLD_PREFIX.getString()+count+" : "+items.Length);
				txtCount.redraw();
				darkenSky();

				if (count>=items.Length) outMenuResults();
			}
		}

		int countBanksNow=getBanksCount();
		if(countBanksNow!=countBanks)
		{
			countBanks=countBanksNow;
			outBankMessage();
		}
	}

	void outMenuResultsFailed()
	{
		finished = true;
		Delete (panelExterms);
		Delete(sinnersScale.gameObject);
		var result = Instantiate(Resources.Load("MENU-RESULTS-FAILED")) as GameObject;
		MenuResults results = result.GetComponent<MenuResults>();
		// Zero health shows the killed title; any other failure is a time-out. No results are
		// saved on this path.
		if(health<=0) results.Init(new StringLocalized { en = "YOU KILLED!", ru = "ВАС УБИЛИ!" });
		else results.Init(new StringLocalized { en = "TIME IS OVER!", ru = "ВРЕМЯ КОНЧИЛОСЬ!" });
		Container2D.Add(results.gameObject);
	}

	void outMenuResults()
	{
		// The award is looked up before saveResults adds money and items, and that same award is
		// what the results menu shows.
		int stars = LEVELS.getStars(levelData.id, countSinners);
		RecordAward money = ACCOUNT.GetAward(levelData.id, stars);
		saveResults();
		finished = true;
		if (sinnersScale != null)
		{
			Delete(sinnersScale.gameObject);
		}
		// Each HUD element is deleted and nulled. Nulling counterSinners also makes later
		// addCountSinners calls do nothing.
		counterTimer.delete();
		counterTimer = null;
		counterSinners.delete();
		counterSinners = null;
		txtTitle.delete();
		txtTitle = null;
		txtCount.delete();
		txtCount = null;
		Container2D.Clear();
		int countBanksNow = getBanksCount();
		// Each bank destroyed is worth half the BANG weapon cost, paid only with a star as in
		// saveResults; a missing award record is created so the bonus can still be shown.
		int bnkbonus = stars > 0 ? (countBanksStart - countBanksNow) * getBankBonus() : 0;
		if (bnkbonus > 0 && money == null)
		{
			money = new RecordAward();
			money.money = new Money();
		}
		if (money != null && money.money != null) money.money.ingame += bnkbonus;

		var result = Instantiate(Resources.Load("MENU-RESULTS")) as GameObject;
		MenuResults results = result.GetComponent<MenuResults>();
		results.Init(countSinners, levelData.population, ACCOUNT.GetCollected(levelData.id), money, stars);

		Container2D.Add(results.gameObject);
		Delete (panelExterms);
	}

	float getEvacuationSpeedRate()
	{
		if (evacuationSpeedRate <= 0)
		{
			// Computed once. k is the screen x of world point (1,1,1) divided by dpi and by 4.35,
			// then multiplied by fps/20, and clamped to [0.95, 2]. For example, x=435 at 100 dpi
			// and 20 fps gives 1. An unknown dpi (0) gives 1.
			float dpi = Screen.dpi;
			float fps = TouchObject.GetFPS();
			Vector3 pointOnScreen = Camera.main.WorldToScreenPoint(Vector3.one);
			
			if (dpi > 0)
			{
				float k=1;
				if(dpi>0) k = pointOnScreen.x/dpi/4.35f;
				if(fps>0) k*= fps/20f;
				evacuationSpeedRate = Mathf.Min(2f, Mathf.Max(0.95f, k));
			}
			else evacuationSpeedRate=1f;
		}
		return evacuationSpeedRate;
	}

	int getActualPopulation()
	{
		// Before the clock starts, the full population counts.
		float evacu = 1;
		if (trashStartTime > 0)
		{
			float time = Time.time - trashStartTime;
			// The remaining fraction shrinks faster by the speed rate. For example, 1000 people,
			// 60 s evacuation, 15 s elapsed and rate 2 give (60−30)/60, so 500.
			evacu = Mathf.Max(0, levelData.evacuationTime - time*getEvacuationSpeedRate()) / levelData.evacuationTime;
		}
		int pop = Mathf.RoundToInt(levelData.population * evacu);
		return pop;
	}

	void addCountSinners(float rate)
	{
		if (counterSinners != null)
		{
			if (trashStartTime<0) trashStartTime = Time.time;
			// Each callback adds the current population times rate, divided by the item count; for
			// example, 500 × 1 / 20 adds 25.
			countSinners += Mathf.RoundToInt(getActualPopulation() * rate / items.Length);
			counterSinners.setCounter(countSinners);
			sinnersScale.SetValue(countSinners);
		}
	}

	void activateExterm(string exterm_id)
	{
		// One owned weapon is spent per activation, then the panel is told to refresh; the
		// analytics event is sent whether or not a weapon was used.
		if (ACCOUNT.GetWeaponCount(exterm_id) > 0)
		{
			switch (exterm_id)
			{
				case "ID_EXTERMS_ASTEROID": Instantiate(Resources.Load("EXTERM-ASTEROID")); break;
				case "ID_EXTERMS_BANG": Instantiate(Resources.Load("EXTERM-BANG")); break;
				case "ID_EXTERMS_QUAKE": Instantiate(Resources.Load("EXTERM-QUAKE")); break;
			}
			ACCOUNT.AddWeaponCount(exterm_id, -1);
			SendMessage(PanelExterms.MESSAGE_UPDATE);
		}
		FLURRY.sendEvent("use", exterm_id);
	}

	void outBankMessage()
	{
		Container2D.Add(Instantiate(Resources.Load("MESSAGE-BANK")) as GameObject);
	}

	void removeCamera()
	{
	}
	//-------------------------------
	void saveResults()
	{
		Debug.Log("~~~~~~ SAVE: "+ACCOUNT.GetCollected(levelData.id)+" "+countSinners);

		int stars = LEVELS.getStars(levelData.id, countSinners);
		// Dying removes all stars, so no award, bank money or results are saved.
		if (health<=0) stars = 0;
		countBanks = getBanksCount();
		// Bank money is paid only with at least one star and at least one bank destroyed; TASK is
		// then reset.
		if (stars > 0 && countBanksStart > countBanks)
		{
			ACCOUNT.AddMoneyIngame((countBanksStart - countBanks) * getBankBonus());
			TASK.reset();
		}
		if (stars <= 0) return;

		RecordAward award = ACCOUNT.GetAward(levelData.id, stars);
		Debug.Log("~~~~~~ SAVED! award="+award);

		// GetCollected is checked before AddResults, so the completion event fires only while
		// nothing has been collected for this level yet.
		if (ACCOUNT.GetCollected(levelData.id) <= 0) FLURRY.sendEvent("levelComplete", levelData.cityName.en);

		// обработка элемента награды:
		if(award!=null)
		{
			// деньги
			if(award.money!=null) ACCOUNT.AddMoney(award.money);
			// item
			if(award.item_id!=null) ACCOUNT.AddWeaponCount(award.item_id, award.item_count);
		}

		ACCOUNT.AddResults(levelData.id, countSinners);
		FLURRY.levelResult(levelData.cityName.en, ACCOUNT.GetCollected(levelData.id));
		ACCOUNT.Save ();
	}

	void OnDestroy()
	{
	}

	void freezeAll()
	{
		// Children get a freeze message and their rigidbodies are put to sleep; unfreezeAll
		// reverses both and is what Go calls.
		BroadcastMessage("freeze");
		Rigidbody[] body = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody b in body) if (b != null) b.Sleep();
	}

	void unfreezeAll()
	{
		BroadcastMessage("unfreeze");
		Rigidbody[] body = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody b in body) if (b != null) b.WakeUp();
	}

	//-------------------------------
	protected override void CatchMessage(string message)
	{
		// After the level ends, all messages are ignored.
		if (finished) return;

		if (message == "TIME_GO")
			if (pauseTime > 0)
			{
				float deltaTime = Time.time - pauseTime;
				// Pushes startTime forward by the paused duration so paused time is not counted;
				// pauseTime -1 marks no pause.
				startTime += deltaTime;	
				pauseTime = -1;
			}
		if (message == "TIME_PAUSE") pauseTime = Time.time;

		if (message == "DARKNESS-OFF") { 
			Go(); 
		}

		if (message.Contains("EXTERM")) 
		{
			// The weapon name is the text after the first '-', mapped through getExtermId. With no
			// weapon owned, the buy menu opens instead.
			var split = message.Split('-');
			if (split != null && split.Length > 1)
			{
				string exterm_id = getExtermId(split[1]);
				if (ACCOUNT.GetWeaponCount(exterm_id) > 0) activateExterm(exterm_id);
				else
				{
					OpenMenuBuy(exterm_id, null);
				}
			}
		}
	}
}
