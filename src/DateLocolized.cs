/*
 * Formats dates and time spans as text in the current language through StringLocalized. Weekday
 * and month names sit in static tables. GetDateString picks from them, and GetDeltaTimeString
 * builds an hours-and-minutes string.
 */
using UnityEngine;
using System;

public class DateLocolized {
    /// <summary>
    /// Ordered Monday first, unlike DayOfWeek, which numbers Sunday as 0. The switch below maps
    /// between the two orders.
    /// </summary>
    private static StringLocalized[] weekDays = new StringLocalized[7] {
            new StringLocalized() { ru = "Понедельник", en = "Monday" }, 
            new StringLocalized() { ru = "Вторник", en = "Tuesday" },
            new StringLocalized() { ru = "Среда", en = "Wednesday" },
            new StringLocalized() { ru = "Четверг", en = "Thursday" },
            new StringLocalized() { ru = "Пятница", en = "Friday" },
            new StringLocalized() { ru = "Суббота", en = "Saturday" },
            new StringLocalized() { ru = "Воскресенье", en = "Sunday" }};

    private static StringLocalized[] months = new StringLocalized[12] {
            new StringLocalized() { ru = "Января", en = "January" },
            new StringLocalized() { ru = "Февраля", en = "February" },
            new StringLocalized() { ru = "Марта", en = "March" },
            new StringLocalized() { ru = "Апреля", en = "April" },
            new StringLocalized() { ru = "Мая", en = "May" },
            new StringLocalized() { ru = "Июня", en = "June" },
            new StringLocalized() { ru = "Июля", en = "July" },
            new StringLocalized() { ru = "Августа", en = "August" },
            new StringLocalized() { ru = "Сентября", en = "September" },
            new StringLocalized() { ru = "Октября", en = "October" },
            new StringLocalized() { ru = "Ноября", en = "November" },
            new StringLocalized() { ru = "Декабря", en = "December" }
    };

    public static string GetDateString(DateTime dateTime) {
        StringLocalized dw = null;
        // DateTime.Month runs from 1 to 12, hence the -1 index.
        StringLocalized m = months[dateTime.Month - 1];

        switch(dateTime.DayOfWeek) {
            case DayOfWeek.Monday:
                dw = weekDays[0];
                break;
            case DayOfWeek.Tuesday:
                dw = weekDays[1];
                break;
            case DayOfWeek.Wednesday:
                dw = weekDays[2];
                break;
            case DayOfWeek.Thursday:
                dw = weekDays[3];
                break;
            case DayOfWeek.Friday:
                dw = weekDays[4];
                break;
            case DayOfWeek.Saturday:
                dw = weekDays[5];
                break;
            case DayOfWeek.Sunday:
                dw = weekDays[6];
                break;
        }

        // The result is the weekday name, a comma, the day number, the month name, a comma and
        // then the year.
        return dw.getString() + ", " + dateTime.Day.ToString() + " " + m.getString() + ", " + dateTime.Year.ToString();
    }



    public static string GetDeltaTimeString(long dTime) {
        string ret = null;

		// The quotient is rounded up and used as whole minutes, so 900000000 gives 1.5 and then 2.
		long dTimeMin = (long)Mathf.Ceil(dTime / 600000000f);
		// The minutes are split into hours and a remainder, so 90 gives 1 hour and 30 minutes.
		long dTimeHour = dTimeMin / 60;
		dTimeMin = dTimeMin - dTimeHour * 60;

		// ret starts as null, and C# concatenation treats null as empty. If both parts are zero or
		// less, for example when dTime is 0 or negative, the method returns null.
		if (dTimeHour > 0) {
			ret += dTimeHour.ToString () + " "
            + (new StringLocalized () { en = "h.", ru = "ч." }).getString () + " ";
		}

		if (dTimeMin > 0) {
			ret += dTimeMin.ToString () + " " + (new StringLocalized () { en = " min", ru = " мин" }).getString ();
		}

        return ret;
    }
}
