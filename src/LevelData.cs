/*
 * Record for one level: the fixed fields come from the LEVELS table, while LEVELS.init fills
 * minSinners and award.
 */
using UnityEngine;
using System;

public class LevelData
{
	public string  id;
	public StringLocalized cityName;
	public int      population;
	public string   lable;
	public string   scene;
	public RecordAward award;
	public int      minSinners;
	
	public string   required_city;							// for specific sequence
	public float    evacuationTime = 30.0f;					// evacuation timer

    /// <summary>
    /// Returns the part after the first '-' in lable, so "LABLE-SF" gives "SF". With more dashes
    /// only the second piece is returned; with no dash the result is null.
    /// </summary>
    public string getLableSuffix()
    {
        string [] strs = lable.Split( new char[]{'-'} );

        if (strs.Length > 1)
        {
            return strs[1];
        }

        return null;
    }

    /// <summary>
    /// Returns the collected count needed for 1 to 3 stars, or -1 for any other star count.
    /// </summary>
    public float getCountStars(int stars)
    {
        int [] values = LEVELS.getStarsSinners(this);

        if (stars >= 1 && stars <= 3)
        {
            return values[stars-1];
        }

        return -1;
    }

    /// <summary>
    /// Reads award.money, so it expects LEVELS.init to have filled award.
    /// </summary>
    public override string ToString()
    {
        return "[" +
            "cityName.en=" + cityName.en + " " +
            "cityName.ru=" + cityName.ru + " " +
            "lable=" + lable + " " + 
            "population=" + population + " " +
            "minSinners=" + minSinners + " " +
            "award=" + award.money.ingame + " " +
            "required_city=" + required_city + 
            "]";
    }
}
