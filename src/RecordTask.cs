using System;
/// <summary>
/// Links a scene to a time value: the daily task's city and the file time after which TASK picks it.
/// </summary>
[System.Serializable]
public class RecordTask
{
        public string scene_id;
        public long date;
}
