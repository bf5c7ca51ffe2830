using System;
/// <summary>
/// Links a scene to a time value: the bonus city that TASK offers and the file time after which it picks one.
/// </summary>
[System.Serializable]
public class RecordTask
{
        public string scene_id;
        public long date;
}
