/*
 * One ad's show time, as a UTC file time, and a click flag.
 */
using System;

public class RecordAdsState
{
        public string ads_id;
        public long date;
        public bool clicked;

        public string ToString()
        {
                DateTime dt = DateTime.FromFileTimeUtc(date);
                TimeSpan span = DateTime.UtcNow - dt;
                // Minutes and Seconds are parts, not totals: 2 h 5 min 3 s prints mins=5.
                return "{ads_id=" + ads_id + ", clicked=" + clicked + ", date=" + dt + ", mins=" + span.Minutes + ", secs=" + span.Seconds + "}";
        }
}
