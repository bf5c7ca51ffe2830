/*
 * Keeps the player's persistent save record (money, per-scene results and stars, weapon counts,
 * person ids, orbital progress, settings) and exposes it mostly through static methods. The static
 * methods that touch the record first create one shared instance. Its constructor loads the
 * encrypted file, or builds a new record seeded from RESULTS, EXTERMS and LEVELS and saves it.
 * AddResults, AddMoney, AddWeaponCount and SetFull save at once. Setters such as SetMusicState,
 * SetLanguage, SetTask, AddPerson and the orbital setters only change memory until Save runs.
 * Reset drops the shared instance, so the next call reloads from the file.
 */
using UnityEngine;
using System.Collections;
using System;

public class ACCOUNT : XMLStoreClass {

	public static string APP_ID =  "ru.daldaza.trashEath";

	/// <summary>
	/// Sent through ROOT.MessageManager by AddMoney after every money change, so listeners can
	/// refresh.
	/// </summary>
	public const string MESSAGE_CHANGED = "MESSAGE_ACCOUNT_CHANGED";

	/// <summary>
	/// Shared instance behind the static API; null until the first static call and again after
	/// Reset.
	/// </summary>
	static ACCOUNT account = null;

	/// <summary>
	/// Persisted data. load guarantees it is non-null once the constructor has run, because a
	/// failed read falls through to create.
	/// </summary>
	RecordAccount record;
	/// <summary>
	/// True once a record has been read from or written to the file; Exist reports it.
	/// </summary>
	bool fileExist;

	public const int MAX_ENERGY = 5;

	/// <summary>
	/// Returned as-is by GetTimeCost, together with TIME_COUNT from GetTimeCount; the step pair
	/// below is used the same way.
	/// </summary>
	private static Money TIME_COST = new Money(){ingame = 20};
	private static int TIME_COUNT = 10;

	private static Money STEP_COST = new Money(){ingame = 20};
	private static int STEP_COUNT = 5;



    /// <summary>
    /// load must come first: correctPersonIds reads record.person_ids, which is only set after load
    /// or create. checkPersons and checkScore have empty bodies.
    /// </summary>
    public ACCOUNT()
    {
       
        load();
        checkPersons();
        correctPersonIds();
        checkScore();  
    }

    void checkScore()
    {
    }

    void checkPersons()
    {
        
    }

    /// <summary>
    /// Drops null ids, ids PERSONS does not know, and repeats, keeping the first of each in order.
    /// Example: {"a","b","a","x"} with "x" unknown nulls index 2 in the inner loop, collects a and
    /// b, and stores {"a","b"}. The original array is modified in place while scanning.
    /// </summary>
    void correctPersonIds()
    {
        string[] ids = record.person_ids;
        if (ids == null) return;
        
        ArrayList list = new ArrayList();
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] != null && PERSONS.HasPerson( ids[i] ))
            {
                // This only skips the inner scan for the last element, which has nothing after it.
                if (i < ids.Length - 1)
                {
                    for (int j = i + 1; j < ids.Length; j++)
                    {
                        if (ids[i] == ids[j])
                        {
                            Debug.Log(">>>>>>>>> correctPersonIds: dublicate found: id=" + ids[j]);
                            // Nulling the later copy makes the outer loop skip it when it reaches
                            // that index, so each id is added once.
                            ids[j] = null;
                        }
                    }
                }
                list.Add(ids[i]);
            }
        }
        // The cleaned list is written back whenever an id was dropped.
        if (list.Count != ids.Length)
        {
            ids = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                ids[i] = (string)list[i];
            }
        }
        record.person_ids = ids;
    }

    string getFileName()
    {
        return "account.save";
    }

    public void save()
    {
        SaveToEncrypted (record, getFileName ());
        fileExist = true;
    }

    public void load(){
        // LoadFromEncrypted comes from XMLStoreClass. A null result leaves record unchanged: null
        // on first construction, which triggers create and save, or the existing in-memory record
        // on a later reload.
        RecordAccount r = (RecordAccount)LoadFromEncrypted (typeof(RecordAccount), getFileName ());
        if (r != null) {
            record = r;
            fileExist = true;
        }
        if (record == null) {
            create ();
            save ();
        }
        // A language value of 0 counts as unset; only a stored nonzero language overrides
        // PUBLIC.language.
        if (record.language != 0){
            PUBLIC.language = record.language;
        }
    }


	public bool Exist(){
		return fileExist;
	}

    /// <summary>
    /// Builds a fresh record. Version is LITE unless RESULTS.getNoBanner, money comes from
    /// RESULTS.GetMoney, and weapons from EXTERMS.getOldWeapons. The Money made on the first line
    /// is replaced by the next one.
    /// </summary>
    public void create()
    {
		record = new RecordAccount ();
        
		record.money = new Money ();
		record.money = new Money (){ingame=0};
        record.version = RecordAccount.Version.LITE;
		record.musicOn = true;
		record.soundOn = true;
        
		if (RESULTS.getNoBanner ()) {
			record.version = RecordAccount.Version.FULL;
		}

		record.money.ingame = RESULTS.GetMoney ();

		record.weapons = EXTERMS.getOldWeapons ();

		// Entry i of the old array belongs to the level at position i in LEVELS. Stars are
		// recomputed from the collected count, and positions with no level data are skipped. If no
		// entry survives, results stays null.
		int[] old_collected = RESULTS.getCollected ();

		if (old_collected != null) //load old results
        {
			ArrayList collected = new ArrayList ();
			for (int i=0; i<old_collected.Length; i++){
				LevelData scene =  LEVELS.getLevelData ( i );
				if (scene != null){
					RecordResult result = new RecordResult();
					result.scene_id = scene.id;
					result.stars = LEVELS.getStars ( scene.id, old_collected[i]);
					result.collected = old_collected[i];
					collected.Add ( result );
				}
			}
			if (collected.Count > 0){
				record.results = new RecordResult[ collected.Count ];
				for (int i=0; i<collected.Count; i++){
					record.results[i] = (RecordResult)collected[i];
                    Debug.Log("i=" + i + " result=" + record.results[i].ToString());
                }
			}else{
				Debug.LogWarning ("--->> ACCOUNT.create: record.results = null");
			}             
		}else{
			Debug.LogWarning ("--->> ACCOUNT.create: RESULTS.getCollected() = null");
		}        
    }

    public void setOrbitalId(string orbital_id)
    {
        record.orbital_id = orbital_id;
		// Both dates are stored as FILETIME ticks (100 ns units, UTC), so choosing an orbital
		// restarts its collection and repair clocks at now.
		record.orbitalCollectedDate = record.orbitalRepairDate = DateTime.UtcNow.ToFileTimeUtc ();
    }

    public string getOrbitalId()
    {
        return record.orbital_id;
    }

    /// <summary>
    /// Creates the task record on first use and afterwards overwrites its scene and date; nothing
    /// is saved here.
    /// </summary>
    public void setTask(string scene_id, long date)
    {
        if (record.task == null) record.task = new RecordTask();
        record.task.scene_id = scene_id;
        record.task.date = date;
    }

    public RecordTask getTask()
    {
        return record.task;
    }

    /// <summary>
    /// Linear search returning the first result with a matching scene id, or null when there are no
    /// results.
    /// </summary>
    public RecordResult getRecordResult(string sceneID)
    {
		if (record.results == null)        
			return null;        
		foreach (RecordResult result in record.results)
        {			
            if (result.scene_id == sceneID) return result;
        }
		return null;
    }

	public int getStars(string arena_id){
		RecordResult result = getRecordResult(arena_id);
		return result==null? 0 : result.stars;
    }

    /// <summary>
    /// Sums stars over all results, skipping null entries and counting negative star values as 0.
    /// </summary>
    public int getStars()
    {        
        int stars = 0;
		if (record.results == null) return 0;
        foreach(RecordResult result in record.results)
        {
			if (result != null){
				stars += Mathf.Max (0, result.stars);
			}
		}
        return stars;
    }

    public int getLevel()
    {
        int stars = getStars();
		// stars / 9 is integer division before FloorToInt, so every 9 stars adds a level: 0 stars
		// gives level 1, 20 gives 20/9 = 2, so level 3.
		return Mathf.Max (1, 1 + Mathf.FloorToInt ( stars / 9 ));
    }

    /// <summary>
    /// Keeps the best stars and best collected independently: a stored 2 stars / 50 collected
    /// merged with 3 / 30 becomes 3 / 50. An unseen scene is appended by copying into an array one
    /// longer.
    /// </summary>
    public void addResults(string scene_id, int stars, int collected)
    {
        RecordResult result = getRecordResult(scene_id);
        if (result != null)
        {
            result.stars = Mathf.Max(result.stars, stars);
            result.collected = Mathf.Max(result.collected, collected);
        } else {
            result = new RecordResult();
            result.scene_id = scene_id;
            result.stars = stars;
            result.collected = collected;
			if (record.results == null){
				record.results = new RecordResult[]{ result};
			}else{
				RecordResult[] n_array = new RecordResult[ record.results.Length + 1];
				record.results.CopyTo(n_array, 0);
				n_array [ n_array.Length-1] = result;
				record.results = n_array;
			}
		}
    }


    /// <summary>
    /// Counts non-null results with at least one star, whether or not the scene still has level
    /// data (compare GetSolvedNumber).
    /// </summary>
    public uint getCompleteSceneCount()
    {
        if (record.results == null) return 0;
        uint count = 0;
        for (int i = 0; i < record.results.Length; i++)
        {
            RecordResult result = record.results[i];
            if (result != null && result.stars > 0) count++;
        }
        return count ;
    }

    public RecordWeapon[] getWeapons()
    {
        return record.weapons;
    }

    /// <summary>
    /// Returns the first non-null weapon with this id, or null when the list is null or has no
    /// match.
    /// </summary>
    public RecordWeapon getWeapon(string weapon_id)
    {
        if (record.weapons != null)
            foreach(RecordWeapon weapon in record.weapons)
            {
                if (weapon != null && weapon.id == weapon_id) return weapon;
            }
        return null;
    }

    public int getWeaponCount(string weapon_id)
    {        
        RecordWeapon weapon = getWeapon(weapon_id);
        return weapon == null ? 0 : weapon.count;
    }

    /// <summary>
    /// Ignores a null id or zero count. A decrease that reaches or passes the stored count removes
    /// the entry: count 3 plus -3 removes it, plus -2 leaves 1. A decrease for a weapon not held is
    /// ignored, and a new positive count is appended.
    /// </summary>
    public void addWeaponCount(string weapon_id, int count)
    {
		if (weapon_id == null || count == 0) return;
        RecordWeapon weapon = getWeapon(weapon_id);
        if (weapon != null)
		{
			if (count < 0 && Mathf.Abs (count) >= weapon.count) {
				this.removeWeapon( weapon.id );
				return;
			}
            weapon.count += count;
        }else{
			if (count > 0) {
				weapon = new RecordWeapon ();
				weapon.id = weapon_id;
				weapon.count = count;
				if (record.weapons == null) {
					record.weapons = new RecordWeapon[]{weapon};
				} else {
					RecordWeapon[] n_array = new RecordWeapon[record.weapons.Length+1];
					record.weapons.CopyTo(n_array, 0);
					n_array[ n_array.Length - 1 ] = weapon;
					record.weapons = n_array;
				}
			}
        }
    }

    /// <summary>
    /// Rebuilds the array without this id. It also drops null entries and any with count 0 or less.
    /// It stores null rather than an empty array when nothing is left.
    /// </summary>
    public void removeWeapon(string weapon_id)
    {
        if (record.weapons == null) return;
        ArrayList al = new ArrayList();
        for(int i=0; i<record.weapons.Length; i++)
        {
            if (record.weapons[i] != null && record.weapons[i].count > 0 && record.weapons[i].id != weapon_id)
                al.Add(record.weapons[i]);
        }
        if (al.Count < 1)
        {
            record.weapons = null;
            return;
        }
        record.weapons = new RecordWeapon[al.Count];
        for(int i=0; i<al.Count; i++)
        {
            record.weapons[i] = (RecordWeapon)al[i];
        }
    }

    /// <summary>
    /// Appends the id unless it is null or already present; the static AddPerson wraps this and
    /// does not save.
    /// </summary>
    private void addPerson(string person_id)
    {
        if (person_id == null) return;        
        if (record.person_ids == null)
        {
            record.person_ids = new string []{person_id};
            return;
        }
        bool found = false;
        foreach(string id in record.person_ids)        
            if (id == person_id) found = true;        
        if (!found)
        {
            string[] n_array = new string[record.person_ids.Length + 1];
            record.person_ids.CopyTo(n_array, 0);
            n_array[n_array.Length - 1] = person_id;
            record.person_ids = n_array;
        }
    }

    public string ToString()
    {
		return "ACCOUNT[ money="+record.money+"]";
    }


    public static void AddResults(RecordResult result)
    {
       
        // Forwards the fields, so this also saves immediately.
        AddResults(result.scene_id, result.stars, result.collected);
        
    }
    /// <summary>
    /// Merges into the record and writes the file at once, creating the shared instance if needed.
    /// </summary>
    public static void AddResults(string scene_id, int stars, int collected)
    {
        if (account == null) account = new ACCOUNT();
        account.addResults(scene_id, stars, collected);
        account.save();
    }
    public static void AddResults(string scene_id, int collected){
        // Stars are derived from the collected count by LEVELS.getStars rather than passed in.
        int stars = LEVELS.getStars(scene_id, collected);
        ACCOUNT.AddResults(scene_id, stars, collected);
    }

    public static RecordResult GetResults(string scene_id)
    {
        if (account == null) account = new ACCOUNT();
		return account.getRecordResult(scene_id);		
    }

    public static RecordResult[] GetResults()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.results;
    }

    public static int GetCollected(string scene_id)
    {
        RecordResult result = GetResults(scene_id);
        // -1 separates a scene with no stored result from one with a stored count of 0.
        return result != null ? result.collected : -1;
    }

	/// <summary>
	/// Adds positive collected counts of results whose scene still has level data, then the orbital
	/// total. GetResults runs first and creates the shared instance, which the last line reads
	/// directly.
	/// </summary>
	public static long GetTotalCollected()
    {
        long total = 0;
        RecordResult[] results = ACCOUNT.GetResults();
        if (results != null)
            foreach (RecordResult result in results)
                if (result != null && result.collected > 0 && LEVELS.getLevelData(result.scene_id)!=null )
                    total += result.collected;
        return total + account.record.orbitalCollected;
    }
    public static int GetLevel()
    {
        if (account == null) account = new ACCOUNT();
        return account.getLevel();
    }

    public static void AddMoneyIngame( int dmoney)
    {
        ACCOUNT.AddMoney(new Money() { ingame = dmoney });
    }

    public static void AddMoney(Money dMoney)
    {
        if (account == null) account = new ACCOUNT();
        // dMoney.Add receives the current money, and its return value replaces the stored Money;
        // the file is saved before listeners are notified.
        account.record.money = dMoney.Add(account.record.money);
        account.save();
        if (ObjBase.Root != null) ObjBase.Root.GetComponent<ROOT>().MessageManager(MESSAGE_CHANGED);
    }

    public static void DecMoney(Money dMoney)
    {
        if (account == null) account = new ACCOUNT();
        // Each of the three fields is negated and routed through AddMoney, so save and
        // notification happen there.
        ACCOUNT.AddMoney(new Money() { ingame = -dMoney.ingame, real=-dMoney.real, special = -dMoney.special });
    }

    public static Money GetMoney(){
		if (account == null) account = new ACCOUNT();
		return account.record.money;
	}

	public static uint GetCompleteSceneCount()
    {
        if (account == null) account = new ACCOUNT();
        return account.getCompleteSceneCount();
     }
	
    public static void AddWeaponCount(string weapon_id, int count)
    {
        if (account == null) account = new ACCOUNT();
        account.addWeaponCount(weapon_id, count);
        account.save();
    }


    public static int GetWeaponCount(string weapon_id)
    {
        if (account == null) account = new ACCOUNT();
        return account.getWeaponCount(weapon_id);
    }

    public static RecordWeapon[] GetWeaponList()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.weapons;
    }

    public static RecordWeapon GetWeapon(string id)
    {
        if (account == null) account = new ACCOUNT();
        return account.getWeapon(id);
    }

    public static RecordWeapon[] GetWeapons()
    {
        if (account == null) account = new ACCOUNT();
        return account.getWeapons();
    }

    public static bool IsFull()
    {
        if (account == null) account = new ACCOUNT();
        if (account.record.version == RecordAccount.Version.FULL) return true;
        return false;
    }

    public static void SetFull()
    {
        if (account == null) account = new ACCOUNT();
        account.record.version = RecordAccount.Version.FULL;
        // Saves at once; SetVersion below only changes memory until the next save.
        account.save();
    }

    public static RecordAccount.Version GetVersion()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.version;
    }

    public static void SetVersion(RecordAccount.Version version)
    {
        if (account == null) account = new ACCOUNT();
        account.record.version = version;
    }

    /// <summary>
    /// When stars beat the stored best, pays the step between the thirds earned at each count, and
    /// 3 stars always reaches the full value. With val 90, best 1 and stars 3, the result is 90 -
    /// 30 = 60. Without improvement it pays stars*val/9 in integer division: 2 stars of 90 gives
    /// 20.
    /// </summary>
    private static int getValStars(int val, int stars, int bestStars)
    {
        if (stars > bestStars)
        {
            int val_1 = Mathf.FloorToInt(bestStars * val / 3f);
            int val_2 = Mathf.FloorToInt(stars * val / 3f);

            if (stars > 2) val_2 = val;

            return val_2 - val_1;
        } else return Mathf.FloorToInt(stars * val / 9);
    }


    private static int GetMoney(int money, int stars, int starsLast)
    {
        return getValStars(money, stars, starsLast);
    }

    /// <summary>
    /// Items are only granted when the star count improves on the stored best.
    /// </summary>
    private static int GetItemCount(int count, int stars, int starsLast)
    {
        if (stars > starsLast)
            return getValStars(count, stars, starsLast);
        return 0;
    }

    /// <summary>
    /// Turns the level's award definition into what this run earns. starsLast is read from the
    /// stored record, so improvement is only seen if this is called before the new result is added.
    /// Returns null when the level has no award, or the award has neither money nor a positive item
    /// count.
    /// </summary>
    public static RecordAward GetAward(string scene_id, int stars)
    {
        
        RecordAward award = LEVELS.getLevelData(scene_id).award;
        if (award != null)
            if (award.money != null || award.item_count > 0)
            {
                Money money = award.money;
				int starsLast = ACCOUNT.GetStars (scene_id); 
				int _money = money != null ? ACCOUNT.GetMoney(money.ingame, stars, starsLast) : 0;
                int _realMoney = 0;

                // Real money is paid only on a run that reaches 3 stars and beats the stored best,
                // so only the first 3-star run pays it.
                if (stars == 3 && stars > starsLast && money != null) {
					_realMoney = money.real;
                }

                int count = 0;
                if (award.item_id != null)
                    count = ACCOUNT.GetItemCount(award.item_count, stars, starsLast);
                return new RecordAward()
                {
                    money = new Money() { ingame = _money, real = _realMoney },
                    item_id = award.item_id,
                    item_count = count
                };
            }
        return null;

    
    }

    

    public static int GetStars(string arena_id)
    {
        if (account == null) account = new ACCOUNT();
        return account.getStars(arena_id);
    }

    public static int GetStars()
    {
        if (account == null) account = new ACCOUNT();
        return account.getStars();
    }

    public static bool GetMusicState()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.musicOn;
    }

    public static void SetMusicState(bool on)
    {
        if (account == null) account = new ACCOUNT();
        account.record.musicOn = on;
    }

    public static bool GetSoundState()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.soundOn;
    }

    public static void SetSoundState(bool on)
    {
        if (account == null) account = new ACCOUNT();
        account.record.soundOn = on;
    }



    public static void SetLanguage(Language language)
    {
        if (account == null) account = new ACCOUNT();
        account.record.language = language;
    }

    static float getSeconds(DateTime dateTime)
    {
        // Uses only day of month, hour, minute and second; month and year are ignored. Example:
        // day 2 at 01:00:05 gives 5 + 3600 + 172800 = 176405.
        return dateTime.Second + dateTime.Minute * 60f + dateTime.Hour * 3600f + dateTime.Day * 3600f * 24f;
    }


    public static Money GetStepCost()
    {
        return STEP_COST;
    }
    public static int GetStepCount()
    {
        return STEP_COUNT;
    }

    public static Money GetTimeCost()
    {
        return TIME_COST;
    }
    public static int GetTimeCount()
    {
        return TIME_COUNT;
    }

    /// <summary>
    /// Counts starred results whose scene still has level data in LEVELS.
    /// </summary>
    public static int GetSolvedNumber()
    {
        if (account == null) account = new ACCOUNT();        
        if (account.record.results == null) return 0;
        int count = 0;
        foreach (RecordResult result in account.record.results)
        {
            if (result.stars > 0 && LEVELS.getLevelData(result.scene_id) != null)
                count++;         
        }
        return count;
    }

    public static bool HasPerson(string person_id)
    {
        if (account == null) account = new ACCOUNT();  
        if (person_id == null || account.record.person_ids == null) return false;        
        foreach (string id in account.record.person_ids) if (id == person_id) return true;               
        return false;
    }

    public static void AddPerson(string person_id)
    {
        if (account == null) account = new ACCOUNT();      
        account.addPerson(person_id);       
     }

    public static string[] GetPersonIds()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.person_ids;
    }

	/// <summary>
	/// Keeps only ids whose PERSONS entry has the given type, in stored order. It returns null, not
	/// an empty array, when none match.
	/// </summary>
	public static string[] GetPersonIds(RecordPerson.Type type)
    {
        if (account == null) account = new ACCOUNT();
		
		string[] id_s = account.record.person_ids;
        ArrayList list = new ArrayList();
		string[] result;
		if (id_s != null){
			for (int i=0; i<id_s.Length; i++){
				RecordPerson person = PERSONS.getPerson (id_s[i]);
				if (person != null && person.type == type){
					list.Add (id_s[i]);
				}
			}
		}
		if (list.Count < 1){
			return null;
		}
		result = new string[list.Count];
		for (int i=0; i<list.Count; i++){
			result[i] = (string)list[i];
		}
        return result;
    }

    public static void SetSex(RecordAccount.SEX sex)
    {
        if (account == null) account = new ACCOUNT();
        account.record.sex = sex;
    }

    public static RecordAccount.SEX GetSex()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.sex;
    }




    public static void SetTask(string scene_id, long date)
    {
        if (account == null) account = new ACCOUNT();
        account.setTask(scene_id, date);
    }

    public static RecordTask GetTask()
    {
        if (account == null) account = new ACCOUNT();
        return account.getTask();
    }

    public static void SetOrbitalId(string orbital_id)
    {
        if (account == null) account = new ACCOUNT();
        account.setOrbitalId(orbital_id);
    }

    public static string GetOrbitalId()
    {
        if (account == null) account = new ACCOUNT();
        return account.getOrbitalId();
    }

	/// <summary>
	/// Looks at the orbital after the current one (index + 1), or at index 0 when none is chosen.
	/// Its id is returned when the total collected reaches its required_sinners and its required
	/// scene, if any, has a star. Otherwise the current id comes back, which may be null.
	/// </summary>
	public static string GetOrbitalAvailableId(){
		if (account == null) account = new ACCOUNT();
		string orbital_id = GetOrbitalId ();
        RecordOrbital orbital = null;
        if (orbital_id != null ) orbital = ORBITALS.GetRecordOrbital(ORBITALS.GetRecordOrbitalIndex(orbital_id)+1);
        else orbital = ORBITALS.GetRecordOrbital(0);
        if (orbital != null && GetTotalCollected () >= orbital.required_sinners)
        {
			if (orbital.required_scene_id == null || GetStars(orbital.required_scene_id) > 0)
			{
				return orbital.id;
			}
		}
		return orbital_id;

	}

    public static void AddOrbitalCollected(long dSinners)
    {
        if (account == null) account = new ACCOUNT();
        // Only non-negative amounts are added, clamped at 0, but the collected date moves to now
        // in every case.
        if (dSinners >=0L)
			account.record.orbitalCollected = Math.Min(long.MaxValue, Math.Max( 0L, account.record.orbitalCollected + dSinners));

        account.record.orbitalCollectedDate = DateTime.UtcNow.ToFileTimeUtc();   
    }

    /// <summary>
    /// Accrues from the last collected date to now, but not past the repair deadline (last repair +
    /// repairPeroid hours, 3600 * 10^7 ticks per hour). Dividing ticks by 10^7 gives seconds, so
    /// sinnerFrequency 0.5 over 60 seconds yields 30. A deadline before the collected date gives a
    /// negative span and returns 0.
    /// </summary>
    public static long GetOfflineOrbitalCollected()
    {
        if (account == null) account = new ACCOUNT();
        RecordOrbital orbital = ORBITALS.GetRecordOrbital(GetOrbitalId());
        if (orbital != null)
        {
            long repairDate = GetOrbitalLastRepairDate() + orbital.repairPeroid * 3600L * 10000000L;
            long now = DateTime.UtcNow.ToFileTimeUtc();
            long collectedDate = account.record.orbitalCollectedDate;
            if (repairDate < now) now = repairDate;
            float dt = (now - collectedDate);
            float sinners = Mathf.Floor(orbital.sinnerFrequency * dt/ 10000000.0f);
            return (long)Mathf.Max(0.0f, sinners);
        }
        return 0;
    }

    public static void CheckOfflineOrbitalCollected()
	{
        // Adding also resets the collected date to now, so a second call does not count the same
        // interval again.
        AddOrbitalCollected(GetOfflineOrbitalCollected());
    }

    public static long GetOrbitalLastRepairDate()
    {
        if (account == null) account = new ACCOUNT();
        return account.record.orbitalRepairDate;
    }

    /// <summary>
    /// Ticks left until the repair deadline, or 0 when it has passed or no orbital is chosen.
    /// </summary>
    public static long GetOrbitalLastRepairDT()
    {
        if (account == null) account = new ACCOUNT();
        RecordOrbital orbital = ORBITALS.GetRecordOrbital(GetOrbitalId());        
        if (orbital == null)    return 0;
        long dt = (long)(orbital.repairPeroid * 3600.0f * 10000000.0f - (System.DateTime.UtcNow.ToFileTimeUtc()- GetOrbitalLastRepairDate()));  
        if (dt > 0) return dt;
        return 0;
    }

    public static void SetOrbitalLastRepairDate(long date)
    {
        if (account == null) account = new ACCOUNT();
        account.record.orbitalRepairDate = date;
    }

    public static void SetOrbitalLastRepairDate()
    {        
        SetOrbitalLastRepairDate(System.DateTime.UtcNow.ToFileTimeUtc());
    }


    public static void Save()
    {
        if (account == null) account = new ACCOUNT();
        account.save();
    }

	/// <summary>
	/// Time.time of the last throttled save; starts at 0.
	/// </summary>
	static float lastSaveTime = 0;
	/// <summary>
	/// Saves only when more than dt seconds have passed since the last throttled save. With dt 5,
	/// calls at 6, 8 and 12 save at 6 and 12.
	/// </summary>
	public static void Save(float dt){
		if (Time.time - lastSaveTime > dt){
			Save ();
			lastSaveTime = Time.time;
		}


	}

	/// <summary>
	/// Discards the shared instance without saving, so unsaved changes are lost and the next static
	/// call reloads from the file.
	/// </summary>
	public static void Reset(){
		if (account != null) {
			account = null;
		}
	}
}
