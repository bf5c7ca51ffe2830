using System;
/// <summary>
/// Links a scene to a time value; the shown code does not read it.
/// </summary>
[System.Serializable]
public class RecordTask
{
        public string scene_id;
        public long date;
}
