/*
 * Holds the fixed level table and derives from it the play order, collected-count thresholds, star
 * thresholds and coin awards. GetLevelDataSet sorts the table by population, then moves each level
 * that names a required_city to sit right after that city, and caches the result. init fills
 * minSinners and awards on the shared LevelData objects, and most lookups run it lazily through
 * the ready flag. Rank lookups (getLevelN, findByN) and getLevelPrev go by population alone, while
 * getLevelNext and getAvailableLevel() follow the cached order. Progress comes from ACCOUNT: a
 * level opens once the level just below it by population has at least one star.
 */
using System.Collections;

using UnityEngine;

public class LEVELS
{
    /// <summary>
    /// Level ids. Each one matches the id of exactly one entry in items and is the key passed to
    /// ACCOUNT.
    /// </summary>
    public const string ID_SF           = "ID_SF";
    public const string ID_PARIS        = "ID_PARIS";
    public const string ID_LONDON       = "ID_LONDON";

    public const string ID_NY           = "ID_NY";
    public const string ID_MOSCOW       = "ID_MOSCOW";
    public const string ID_BFUCK        = "ID_BFUCK";

    public const string ID_SOCHI        = "ID_SOCHI";
    public const string ID_KRASNOYARSK  = "ID_KRASNOYARSK";
    public const string ID_LIVERPOOL    = "ID_LIVERPOOL";

    public const string ID_TORONTO      = "ID_TORONTO";                 // new ids
    public const string ID_HOGWARTS     = "ID_HOGWARTS";
    public const string ID_PEARL        = "ID_PEARL";    
    public const string ID_MURMANSK     = "ID_MURMANSK";

    /// <summary>
    /// Set by init once minSinners and awards are filled. Most lookups check it and call init while
    /// it is false.
    /// </summary>
    static private bool ready = false;
    
    /// <summary>
    /// Master table in declaration order. getLevelData(int) indexes it directly, so this order, not
    /// the play order, decides which level an index returns. Only the ID_PEARL entry sets
    /// required_city, and entries without evacuationTime keep the LevelData default.
    /// </summary>
    static private LevelData[] items = new LevelData[]
    {
        new LevelData() 
        { 
            id = ID_SF, 
            cityName = new StringLocalized() { en="关卡7", ru="关卡7" }, 
            population = 815358, 
            lable="LABLE-SF",
            scene="scene-sf" 
        },

        new LevelData() 
        { 
            id = ID_PARIS, 
            cityName = new StringLocalized() { en="关卡9", ru="关卡9" }, 
            population = 2252439, 
            lable="LABLE-PARIS",
            scene="scene-paris" 
        },

        new LevelData() 
        { 
            id = ID_LONDON, 
            cityName = new StringLocalized() { en="关卡11", ru="关卡11" }, 
            population = 8100000, 
            lable="LABLE-LONDON",
            scene="scene-london" 
        },

        new LevelData() 
        { 
            id = ID_NY, 
            cityName = new StringLocalized() { en="关卡12", ru="关卡12" }, 
            population = 8363710, 
            lable="LABLE-NY",
            scene="scene-ny" 
        },

        new LevelData() 
        { 
            id = ID_MOSCOW, 
            cityName = new StringLocalized() { en="关卡13", ru="关卡13" }, 
            population = 11612943, 
            lable="LABLE-MOSCOW",
            scene="scene-moscow" 
        },

        new LevelData() 
        { 
            id = ID_BFUCK, 
            cityName = new StringLocalized() { en="关卡1", ru="关卡1" }, 
            population = 12345, 
            lable="LABLE-BFUCK",
            scene="scene-bfuck",
            evacuationTime = 180.0f
        },


        new LevelData() 
        { 
            id = ID_SOCHI, 
            cityName = new StringLocalized() { en="关卡2", ru="关卡2" }, 
            population = 343334, 
            lable="LABLE-SOCHI",
            scene="scene-sochi",
            evacuationTime = 90.0f
        },

        new LevelData() 
        { 
            id = ID_KRASNOYARSK, 
            cityName = new StringLocalized() { en="关卡8", ru="关卡8" }, 
            population = 1039000, 
            lable="LABLE-KRASNOYARSK",
            scene="scene-krasnoyarsk" 
        },

        new LevelData() 
        { 
            id = ID_LIVERPOOL, 
            cityName = new StringLocalized() { en="关卡5", ru="关卡5" }, 
            population = 469017, 
            lable="LABLE-LIVERPOOL",
            scene="scene-liverpool" 
        },

        new LevelData() 
        { 
            id = ID_TORONTO, 
            cityName = new StringLocalized() { en="关卡10", ru="关卡10" }, 
            population = 2615060, 
            lable="LABLE-TORONTO",
            scene="scene-toronto" 
        },

        new LevelData() 
        { 
            id = ID_HOGWARTS, 
            cityName = new StringLocalized() { en="关卡3", ru="关卡3" }, 
            population = 400138, 
            lable="LABLE-HOGWARTS",
            scene="scene-hogwarts",
            evacuationTime = 90.0f
        },

        new LevelData() 
        { 
            id = ID_PEARL, 
            cityName = new StringLocalized() { en="关卡6", ru="关卡6" }, 
            population = 501476, 
            lable="LABLE-PEARL",
            scene="scene-pearlharbor",
            required_city = ID_LIVERPOOL,
            evacuationTime = 90.0f
        },


        new LevelData() 
        { 
            id = ID_MURMANSK, 
            cityName = new StringLocalized() { en="关卡4", ru="关卡4" }, 
            population = 410468, 
            lable="LABLE-MURMANSK",
            scene="scene-murmansk",
            evacuationTime = 90.0f
        }
    };

    /// <summary>
    /// Coin award for the n-th level of the play order, counting from 1. n=1 and n=2 are fixed at
    /// 10 and 20. From n=3 on, the award follows k = 20·n^d with d = log base N of 5, where N is
    /// the level count, so the curve reaches exactly 100 at n = N. With 13 levels d ≈ 0.6275: n=3
    /// gives k ≈ 39.85, and 39.85/5 rounds to 8, so the award is 40; n=13 gives 100.
    /// </summary>
    static private Money getMoneyAward(int n)
    {
        if (n <= 1)
        {
            return new Money() 
            { 
                ingame  = 10,
            };
        }
        
        if (n <= 2)
        {
            return new Money() 
            { 
                ingame  = 20,
            };
        }
    
        float ka = 20.0f;                          // multiplayer for N=2
        float kb = 100.0f;                          // multiplayer for N={max}
        float N = items.Length;

        float d = Mathf.Log(kb / ka, N);
        float k = ka * Mathf.Pow(n, d);

        // Rounds to the nearest multiple of 5, never below 5.
        int money = 5 * Mathf.Max(1, Mathf.RoundToInt(k / 5));

        return new Money() 
        { 
            ingame  = money,
        };
    }

    /// <summary>
    /// Linear search by id; returns -1 when the id is absent.
    /// </summary>
    static private int getIndex(ArrayList array, string id)
    {
        for(int i=0; i<array.Count; i++)
        {
            if (((LevelData) array[i]).id == id)
            {
                return i;
            }
        }

        return -1;
    }
    
    /// <summary>
    /// Returns a new list with level inserted right after index n. If n is -1 or past the end, no
    /// index matches and level is left out of the result.
    /// </summary>
    static private ArrayList addAfter(ArrayList array, LevelData level, int n)
    {
        ArrayList temp = new ArrayList();

        for(int i=0; i<array.Count; i++)
        {
            temp.Add(array[i]);
            if (i == n) temp.Add(level);
        }
        
        return temp;
    }
    
    /// <summary>
    /// Built once and never rebuilt. It holds the same LevelData objects as items, so the fields
    /// init writes show through both.
    /// </summary>
    static private LevelData [] levelDataSet = null;

    static public LevelData [] GetLevelDataSet()
    {
        if (levelDataSet != null) return levelDataSet; 
        
        ArrayList list = new ArrayList();

        for (int i=0; i<items.Length; i++)
        {
            list.Add(items[i]);
        }

        // Exchange sort into ascending population: after pass i, slot i holds the smallest
        // remaining population.
        for (int i=0; i<list.Count-1; i++)
        {
            for (int j=i+1; j<list.Count; j++)
            {
                LevelData d_i = (LevelData) list[i];
                LevelData d_j = (LevelData) list[j];
                
                if (d_i.population > d_j.population)
                {
                    LevelData t = (LevelData) list[i];                    
                    list[i] = list[j];
                    list[j] = t;                    
                }
            }
        }

        // Each level with a required_city is pulled out and reinserted directly after that city.
        // The city's index is found after the removal, so the removal cannot shift it. With the
        // current table, ID_PEARL sorts to index 5 behind ID_LIVERPOOL at 4; after removal
        // ID_LIVERPOOL is still at 4, so ID_PEARL goes back to 5.
        for (int i=0; i<items.Length; i++)
        {
            if (items[i].required_city != null)
            {
                int ci = getIndex(list, items[i].id);

                list.RemoveAt(ci);
                
                int ii = getIndex(list, items[i].required_city);

                list = addAfter(list, items[i], ii);
            }
        }

        LevelData [] array = new LevelData[list.Count];

        for (int i=0; i<list.Count; i++)
        {
            array[i] = (LevelData) list[i];
        }

        levelDataSet = array;

        return array;
    }
    
    /// <summary>
    /// Rank of the level that getAvailableLevel() picks.
    /// </summary>
    static public int getLevelN()
    {
        return getLevelN(getAvailableLevel());
    }
    
    static public int getLevelN(string scene_id)
    {
        return getLevelN(getLevelData(scene_id));
    }    
    
    /// <summary>
    /// Population rank counting from 1: the number of levels whose population is at most this
    /// one's. The smallest level gets 1 and the largest gets the level count (13). It ignores
    /// required_city and does not need init.
    /// </summary>
    static public int getLevelN(LevelData levelData)
    {
        int n = 0;
        
        for (int i=0; i<items.Length; i++)
        {
            if (items[i].population <= levelData.population) n++;
        }
        
        return n;
    }
    
    /// <summary>
    /// Share of a level's population used for its minSinners. Ranks 1 to 6 rise linearly as 0.6 +
    /// 0.33·n/6, from 0.655 up to 0.93 (rank 2 gives 0.71). Every rank above 6 stays at 0.93, so
    /// both parts meet at rank 6.
    /// </summary>
    static private float getSinnersRate(LevelData level)
    {
        int n = getLevelN(level);

        float a_min = 0.93f;
        float N_a   = 6;

        float rate = a_min;

        if (n <= N_a)
        {
            rate = 0.6f + 0.33f * n / N_a;
        }

        return rate;
    }

    /// <summary>
    /// Fills minSinners and awards on every level. None of the calls it makes check ready, so
    /// running it while ready is false cannot recurse.
    /// </summary>
    static private void init()
    {
        LevelData [] array = GetLevelDataSet();

        foreach (var item in array)
        {
            // summ totals the populations of all strictly smaller levels, and minSinners is that
            // total times the level's rate, floored to a multiple of 500. The smallest level gets
            // 0. For ID_SOCHI (rank 2, rate 0.71), only ID_BFUCK's 12345 lies below: 12345 × 0.71
            // = 8764.95, which divided by 500 floors to 17, giving 8500.
            int summ = 0;

            foreach (var item2 in array)
            {
                if (item2.population < item.population)
                {
                    summ += item2.population;
                }
            }

            item.minSinners = Mathf.FloorToInt(summ * getSinnersRate(item) / 500.0f) * 500;
        }

        // Awards follow positions in the sorted array, so the first level in play order earns 10
        // coins and the last earns 100.
        RecalcAwards(array);

        ready = true;
    }

    /// <summary>
    /// Thresholds are checked from the highest down, so the first one met wins. A null level, or a
    /// total below the lowest threshold, gives 0.
    /// </summary>
    static public int getStars(LevelData levelData, int collected)
    {
        if (levelData != null)
        {
            int [] starsSinners = getStarsSinners(levelData);

            if (collected >= starsSinners[2])
            {
                return 3;
            }

            if (collected >= starsSinners[1])
            {
                return 2;
            }

            if (collected >= starsSinners[0])
            {
                return 1;
            }
        }

        return 0;
    }

    static public int getStars(string scene_id, int collected)
    {
        return getStars( getLevelData(scene_id), collected );
    }

    /// <summary>
    /// Stars from the saved result for this level. Returns 0 when level is null or ACCOUNT has no
    /// record for it.
    /// </summary>
    static public int getStars(LevelData level)
    {
        RecordResult rr = level == null ? null : ACCOUNT.GetResults(level.id);

        if (rr != null && level != null)
        {
            return getStars(level, rr.collected);
        }

        return 0;
    }
    
    /// <summary>
    /// Returns three thresholds: 60%, 75% and 100% of population × rate. The rate comes from the
    /// top-ranked level, whose rank is above 6, so every level uses the same 0.93. For ID_SOCHI's
    /// 343334 this gives about 191580, 239475 and 319300.
    /// </summary>
    static public int [] getStarsSinners(LevelData level)
    {
        float rate = getSinnersRate( findByN(items.Length) );
        float population = level.population;
    
        return new int []{
            Mathf.FloorToInt(population * rate * 0.6f),
            Mathf.FloorToInt(population * rate * 0.75f),
            Mathf.FloorToInt(population * rate),
        };
    }
    
    /// <summary>
    /// Indexes items in declaration order, not play order. Returns null outside 0..Length-1.
    /// </summary>
    static public LevelData getLevelData(int n)
    {
        if (!ready) init();

        if (n >=0 && n < items.Length)
        {
            return items[n];
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Lookup by id; returns null when no level has that id.
    /// </summary>
    static public LevelData getLevelData(string scene_id)
    {
        if (!ready) init();

        foreach (LevelData li in items)
        {
            if (li.id == scene_id) return li;
        }

        return null;
    }

    /// <summary>
    /// Returns the last level whose lable matches, or null when none does.
    /// </summary>
    static public LevelData findByLable(string lable)
    {
        if (!ready) init();

        LevelData rez = null;
        
        for (int i=0; i<items.Length; i++)
        {
            if (items[i].lable == lable)
            {
                rez = items[i];
            }
        }
        
        return rez;
    }

    /// <summary>
    /// Returns the level whose population rank equals n (from 1 to the level count), or null for
    /// any other n. Each check recounts ranks, so the cost grows with the square of the level
    /// count.
    /// </summary>
    static public LevelData findByN(int n)
    {
        if (!ready) init();
        
        LevelData rez = null;

        for (int i=0; i<items.Length; i++)
        {
            if ( getLevelN(items[i]) == n )
            {
                rez = items[i];
            }
        }
        
        return rez;
    }

    /// <summary>
    /// Same last-match search as findByLable, applied to the scene name.
    /// </summary>
    static public LevelData findByScene(string sceneName)
    {
        if (!ready) init();

        LevelData rez = null;

        for (int i=0; i<items.Length; i++)
        {
            if (items[i].scene == sceneName)
            {
                rez = items[i];
            }
        }

        return rez;
    }
    
    static public int getLevelsNum()
    {
        if (!ready) init();

        return items.Length;
    }

    // get total cities destroyed
    static public int getTotalDestroyed()
    {
        // Counts the levels for which ACCOUNT reports any collected amount above zero.
        if (!ready) init();

        int n = 0;
        
        for (int i=0; i<items.Length; i++)
        {
            if (ACCOUNT.GetCollected(items[i].id) > 0)n++;
        }

        return n;
    }

    /// <summary>
    /// Returns the next level in the cached play order, or null when level_id is last or unknown.
    /// The loop stops one short of the end so that i+1 stays in range.
    /// </summary>
    static public LevelData getLevelNext(string level_id)
    {
        if (!ready) init();

        LevelData [] array = GetLevelDataSet();
       
        for (int i=0; i<array.Length-1; i++)
        {
            if (array[i].id == level_id)
            {
                return array[i+1];
            }
        }
        
        return null;
    }

    /// <summary>
    /// Finds the level with the largest population strictly below levelData's, and returns null for
    /// the smallest level. Play-order placement by required_city is not applied here.
    /// </summary>
    static public LevelData getLevelPrev(LevelData levelData)
    {
        if (!ready) init();

        LevelData rez = null;

        for (int i=0; i<items.Length; i++)
        {
            LevelData  li = items[i];

            if (li.population < levelData.population)
            {
                if (rez == null || li.population > rez.population)
                {
                    rez = li;
                }
            }
        }

        return rez;
    }

    /// <summary>
    /// A null level counts as available. Otherwise a level opens when no level lies below it, or
    /// when that lower level has at least one star.
    /// </summary>
    static public bool levelAvailable(LevelData levelData)
    {
        if (!ready) init();

        if (levelData == null) return true;

        LevelData prev = getLevelPrev(levelData);
        long totalCollected = ACCOUNT.GetTotalCollected();
    
        if (prev == null || ACCOUNT.GetStars(prev.id) > 0)
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Returns the first level in play order that is open and still has no stars. Once every level
    /// has a star, it falls back to the threshold-based choice for the account's total collected
    /// count.
    /// </summary>
    static public LevelData getAvailableLevel()
    {
        LevelData [] array = GetLevelDataSet();

        for(int i=0; i<array.Length; i++)
        {
            if ( levelAvailable(array[i]) && ACCOUNT.GetStars(array[i].id)<1 ) 
            {
                return array[i];
            }
        }
        
        return getAvailableLevel( ACCOUNT.GetTotalCollected() );
    }

    /// <summary>
    /// Among levels whose minSinners is within collectedSinners, this picks the one with the
    /// highest minSinners; the &gt;= lets a later entry in items win a tie. The smallest level's
    /// minSinners is 0 after init, so only a negative count leaves rez null, and that case falls
    /// back to the last level in play order.
    /// </summary>
    static public LevelData getAvailableLevel(long collectedSinners)
    {
        if (!ready) init();

        LevelData rez   = null;
        long max_min    = 0;
        
        for (int i=0; i<items.Length; i++)
        {
            LevelData it = items[i];

            if (it.minSinners <= collectedSinners && it.minSinners >= max_min)
            {
                max_min = it.minSinners;
                rez     = it;
            }
        }
        
        if (rez == null)
        {
            LevelData [] array = GetLevelDataSet();

            rez = array[array.Length - 1];
        }
        
        return rez;
    }

    /// <summary>
    /// Returns the level with the smallest minSinners strictly above collected, i.e. the next
    /// threshold to reach, or null once collected reaches the highest one. It reads minSinners
    /// without calling init, so it expects an earlier lookup to have run init.
    /// </summary>
    static public LevelData getNextAvailableLevel(long collected)
    {
        LevelData rez = null;

        for (int i=0; i<items.Length; i++)
        {
            if (items[i].minSinners > collected)
            {
                if (rez == null)
                {
                    rez = items[i];
                }
                else if (items[i].minSinners < rez.minSinners)
                {
                    rez = items[i];
                }
            }
        }

        return rez;
    }
    
    /// <summary>
    /// Gives each level the award for its position in list, counting from 1. Existing award and
    /// money objects are kept, so only the first call for a level sets them.
    /// </summary>
    static public void RecalcAwards(LevelData [] list)
    {
        for (int i=0; i<list.Length; i++)
        {
            LevelData  it = list[i];

            if (it.award == null)
            {
                it.award = new RecordAward();
            }
            
            if (it.award.money == null)
            {
                it.award.money = getMoneyAward(i+1);
            }
        }
    }
}
