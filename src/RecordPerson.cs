/*
 * Person record: id, localized name and action, visual and kind.
 */
using System;
[System.Serializable]
public class RecordPerson
{
        public String id;
        public StringLocalized name;
        public String visual;
        public Type type;
        public StringLocalized action;

        /// <summary>
        /// UNKNOWN is 0, so an unset type reads as UNKNOWN.
        /// </summary>
        public enum Type
        {
                UNKNOWN = 0,
                TARGET,
                MONSTER
        };
}
