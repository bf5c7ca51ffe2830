/*
 * Holds a fixed, ordered table of orbital records and looks records up by id or by position. Both
 * id lookups scan the table from the start and compare ids by string content, so if an id appears
 * twice the first record wins. A missing id gives null from GetRecordOrbital and -1 from
 * GetRecordOrbitalIndex. An index from GetRecordOrbitalIndex can be passed back to
 * GetRecordOrbital(int) to reach the same record, so reordering the table changes what any stored
 * index refers to.
 */
using UnityEngine;

public class ORBITALS
{
    public const string	MESSAGE_CHANGED = "ORBITALS_MESSAGE_CHANGED";

    /// <summary>
    /// Linear scan that returns the first record whose id equals the argument. A null argument
    /// returns null, because every record in the table sets an id.
    /// </summary>
    public static RecordOrbital GetRecordOrbital(string id)
    {
        foreach(RecordOrbital ro in items)
        {
            if (ro.id == id)
                return ro;
        }
        return null;
    }






    /// <summary>
    /// Bounds-checked access, so a bad index returns null instead of throwing. With the ten records
    /// below, n from 0 to 9 returns a record, while -1 or 10 returns null.
    /// </summary>
    public static RecordOrbital GetRecordOrbital(int n)
    {
        if ((n >= 0) && (n < items.Length))
            return items[n];
        return null;
    }



    /// <summary>
    /// Returns the position of the first record with a matching id, or -1 if none matches. For
    /// example, "ID_ORBITAL_A" gives 9, because it is the tenth entry.
    /// </summary>
    public static int GetRecordOrbitalIndex(string id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id == id)
                return i;
        }
        return -1;
    }


    /// <summary>
    /// Private id constants, one per record below. The tenth record uses the suffix A rather than
    /// 10.
    /// </summary>
    const string ID_ORBITAL_1 = "ID_ORBITAL_1";
    const string ID_ORBITAL_2 = "ID_ORBITAL_2";
    const string ID_ORBITAL_3 = "ID_ORBITAL_3";
    const string ID_ORBITAL_4 = "ID_ORBITAL_4";
    const string ID_ORBITAL_5 = "ID_ORBITAL_5";
    const string ID_ORBITAL_6 = "ID_ORBITAL_6";
    const string ID_ORBITAL_7 = "ID_ORBITAL_7";
    const string ID_ORBITAL_8 = "ID_ORBITAL_8";
    const string ID_ORBITAL_9 = "ID_ORBITAL_9";
    const string ID_ORBITAL_A = "ID_ORBITAL_A";


    /// <summary>
    /// Records are listed in order of rising sinnerFrequency (10 up to 10000), while repairPeroid
    /// falls or stays level (96 down to 12). The first four records are gated by required_scene_id
    /// and the later ones by required_sinners. Records seven to ten reuse the visual "SATELLITE-6".
    /// requires_stars, set on records five to nine as LEVELS.getLevelsNum() * 3, is computed once
    /// when this static array is built and stored as a plain value. The last record sets
    /// required_sinners but no requires_stars.
    /// </summary>
    static RecordOrbital[] items = new RecordOrbital[]
    {
        new RecordOrbital()
        {
            // This first record sets no cost at all, whereas every other record sets an in-game
            // cost of 0.
            id = ID_ORBITAL_1,
            visual = "SATELLITE-1",
            name = new StringLocalized() { en = "Satellite", ru="Спутник"},
            repairPeroid = 96,
            sinnerFrequency = 10,
            repairCost = new Money { ingame = 5 },
            required_scene_id = "ID_MURMANSK",
        },
        new RecordOrbital()
        {
            id = ID_ORBITAL_2,
            visual = "SATELLITE-2",
            name = new StringLocalized() { en = "War Station", ru="Спутник Боевой"},
            repairPeroid = 72,
            sinnerFrequency = 25,
            repairCost = new Money { ingame = 10 },
            cost = new Money(){ ingame = 0 },
            required_scene_id = "ID_PEARL",
        },
        new RecordOrbital()
        {
            id = ID_ORBITAL_3,
            visual = "SATELLITE-3",
            name = new StringLocalized() { en = "Nuclear Station", ru="Спутник Ядерный"},
            repairPeroid = 48,
            sinnerFrequency = 50,
            repairCost = new Money { ingame = 20 },
            cost = new Money(){ ingame = 0 },
            required_scene_id = "ID_KRASNOYARSK",
        },
        
        new RecordOrbital()
        {
            id = ID_ORBITAL_4,
            visual = "SATELLITE-4",
            name = new StringLocalized() { en = "Nuclear Star", ru="Звезда атомная"},
            repairPeroid = 36,
            sinnerFrequency = 100,
            repairCost = new Money { ingame = 50 },
            cost = new Money(){ ingame = 0 },
            required_scene_id = "ID_NY",
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_5,
            visual = "SATELLITE-5",
            name = new StringLocalized() { en = "Death Star", ru="Звезда смерти"},
            repairPeroid = 24,
            sinnerFrequency =       500,
            repairCost = new Money {ingame = 50}, 
            cost = new Money(){ ingame = 0 },
            required_sinners = 35000000, 
            requires_stars = LEVELS.getLevelsNum() * 3,
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_6,
            visual = "SATELLITE-6",
            name = new StringLocalized() { en = "Hell Star", ru="Звезда Ада"},
            repairPeroid = 12,
            sinnerFrequency =       1000,
            repairCost = new Money {ingame = 50},
            cost = new Money(){ ingame = 0 },
            required_sinners = 45000000,
            requires_stars = LEVELS.getLevelsNum() * 3,
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_7,
            visual = "SATELLITE-6",
            name = new StringLocalized() { en = "Apocalypis", ru="Апокалипсис"},
            repairPeroid = 12,
            sinnerFrequency =       2000,
            repairCost = new Money {ingame = 50},
            cost = new Money(){ ingame = 0 },
            required_sinners = 65000000,
            requires_stars = LEVELS.getLevelsNum() * 3,
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_8,
            visual = "SATELLITE-6",
            name = new StringLocalized() { en = "Supernova", ru="Сверхновая"},
            repairPeroid = 12,
            sinnerFrequency =       3000,
            repairCost = new Money {ingame = 50},
            cost = new Money(){ ingame = 0 },
            required_sinners = 150000000,
            requires_stars = LEVELS.getLevelsNum() * 3,
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_9,
            visual = "SATELLITE-6",
            name = new StringLocalized() { en = "Black Hole", ru="Черная дыра"},
            repairPeroid = 12,
            sinnerFrequency =       5000,
            repairCost = new Money {ingame = 50},
            cost = new Money(){ ingame = 0 },
            required_sinners = 250000000,
            requires_stars = LEVELS.getLevelsNum() * 3,
        },

        new RecordOrbital()
        {
            id = ID_ORBITAL_A,
            visual = "SATELLITE-6",
            name = new StringLocalized() { en = "Big Bang", ru="Большой взрыв"},
            repairPeroid = 12,
            sinnerFrequency =       10000,
            repairCost = new Money {ingame = 100},
            cost = new Money(){ ingame = 0 },
            required_sinners = 700000000
        }
    };


}
