/*
 * Keeps a bonus-city task in the account: a reset stores no scene and a date six hours ahead, and
 * once that date passes, getBonusCity picks a random available level, saves it and returns its
 * data.
 */
using UnityEngine;
using System.Collections;
using System;

public class TASK
{
    /// <summary>
    /// Six hours in 100-nanosecond file-time ticks, 6 × 3600 × 10^7 = 216,000,000,000.
    /// </summary>
    static long dMin = new System.DateTime(2012, 1, 1, 6, 0, 0).ToFileTimeUtc() -
            new System.DateTime(2012, 1, 1, 0, 0, 0).ToFileTimeUtc();

    static string getRandomSceneId()
    {
        ArrayList scenes = new ArrayList();
        LevelData[] levelSet = LEVELS.GetLevelDataSet();
        for (int i = 0; i < levelSet.Length; i++)
        {
            if (LEVELS.levelAvailable(levelSet[i]))
            {
                scenes.Add(levelSet[i].id);
            }
        }

        // With no available level this returns null, so the task keeps a null scene and the next
        // call picks again.
        if (scenes.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, scenes.Count);
            return ((string)scenes[index]);
        }

        return null;
    }

    public static long getBonusDate()
    {
        if (ACCOUNT.GetTask() == null)
            reset();

        return (ACCOUNT.GetTask().date);
    }

    public static LevelData getBonusCity()
    {
        RecordTask task = ACCOUNT.GetTask();

        if (task != null)
        {
            long dTask = DateTime.Now.ToFileTimeUtc() - task.date;
            // A scene is chosen only once the date has passed and none was chosen yet.
            if ((dTask >= 0) && (task.scene_id == null))
            {
                String target = getRandomSceneId();
                Debug.Log("-------- BANK: scene_id=" + target);
                ACCOUNT.SetTask(target, task.date);
                ACCOUNT.Save();

                task = ACCOUNT.GetTask();
            }

            return (LEVELS.getLevelData(task.scene_id));
        }
        else
        {
            // With no stored task, one is scheduled and this call yields no city.
            reset();
            return null;
        }
    }

    public static void reset()
    {
        reset(DateTime.Now.ToFileTimeUtc() + dMin);
    }

    public static void reset(long taskDate)
    {
        ACCOUNT.SetTask(null, taskDate);
        ACCOUNT.Save();
    }
}
