using System;
using System.Globalization;

namespace xEmr
{
    /// <summary>
    /// Holds the date and time display styles shared by the whole program, and the parse and check
    /// rules built on them. The date style is one of two patterns; every check below reads the day
    /// and month positions from it.
    /// </summary>
    public static class Date_Time
    {
        private static string m_DateFormat = "MM/dd/yyyy";
        private static string m_TimeFormat = "24 hour";

        public static string sDateFormat
        {
            get { return m_DateFormat; }
            set
            {
                // Only these two patterns are accepted, because CheckValidStrDate and
                // CheckValidDate switch on exactly these strings to find the month field.
                if (value != "MM/dd/yyyy" && value != "dd/MM/yyyy")
                    throw new Exception("Invalid Date Format String");

                // The format info is updated before the stored string, so a rejected value leaves
                // both unchanged.
                DateTimeFormat.ShortDatePattern = value;
                m_DateFormat = value;
            }
        }


        /// <summary>
        /// format time
        ///  AM/PM or 24 hour
        /// </summary>
        public static string sTimeFormat
        {
            get { return m_TimeFormat; }
            set
            {
                if (value != "AM/PM" && value != "24 hour")
                    throw new Exception("Invalid Time Format String");

                switch (value)
                {
                    case "AM/PM":
                        // "hh" is the 12-hour field, so "tt" is needed to tell morning from
                        // afternoon.
                        DateTimeFormat.ShortTimePattern = "hh:mm tt";
                        break;
                    case "24 hour":
                        DateTimeFormat.ShortTimePattern = "HH:mm";
                        break;
                }
                m_TimeFormat = value;
            }
        }

        /// <summary>
        /// Built with the initial date pattern and "HH:mm" (24 hour). The setters change this shared
        /// instance, so later parses and formats follow the current style.
        /// </summary>
        private static DateTimeFormatInfo DateTimeFormat = new DateTimeFormatInfo()
        {
            ShortDatePattern = m_DateFormat,
            ShortTimePattern = "HH:mm"
        };

        /// <summary>
        /// convert a DateTime to a formatted date string
        /// </summary>
        public static string DateTimeToString(DateTime dt)
        {
            // Goes through the shared format info, not through the current culture's patterns:
            // the short date and short time patterns ("g").
            return dt.ToString("g", DateTimeFormat);
        }
        
        /// <summary>
        ///  return a date using the format 
        ///  set in sDateFormat 
        /// </summary>
        public static string DateToString(DateTime dt)
        {          
            return dt.ToString(Date_Time.sDateFormat);
        }


        /// <summary>
        /// return datetime format string;
        /// </summary>
        public static string sDateTimeFormat { get { return (sDateFormat + " " + sTimeFormat); } }

        /// <summary>
        ///  check the date string and time portion of the string for valid 
        /// </summary>
        public static bool isValidDateTime(string mDateTime)
        {
            // Expects the date and the time separated by a single space, for example "03/14/2024
            // 13:05". Extra spaces give extra parts, and only the first two are looked at.
            string[] sDate = mDateTime.Split(' ');

            if (sDate.Length < 2)
                return false;

            if (CheckValidStrDate(sDate[0], false))
            {
                DateTime Time = DateTime.MinValue;
                if (DateTime.TryParse(sDate[1], out Time))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// check if string is a valid date.
        /// will return false if;
        /// 1 - the string can't be converted to a date
        /// 2 - there is no month, day or year.
        ///   - both day and month fall out of range 1 - 12
        ///   - year is not 4 digits
        /// 3 - allowfuture flag is false and date specified is greater the system date
        /// 4 - the year specified is more than maxyears years before current date
        /// 
        /// return false if any one of the above statements is true
        /// </summary>
        public static bool CheckValidStrDate(string mDate, bool allowfuture, int maxyears = 120)
        {
            // Needs three parts split on '/', none of them empty. A date such as "3-14-2024" fails
            // here.
            string[] sDate = mDate.Split('/');

            if (sDate.Length < 3)
                return false;

            if (sDate[0] == string.Empty || sDate[1] == string.Empty || sDate[2] == string.Empty)
                return false;

            // A day or month that is not a number, blank-filled included, is not a date.
            int part;
            if (!int.TryParse(sDate[0], out part) || !int.TryParse(sDate[1], out part))
                return false;

            switch (DateTimeFormat.ShortDatePattern)
            {
                case "MM/dd/yyyy":
                    // The day limit here is 32, while the dd/MM branch uses 31. Day values that do
                    // not exist in the month are left for DateTime.Parse to reject.
                    if (Convert.ToInt32(sDate[0]) < 1 || Convert.ToInt32(sDate[0]) > 12)
                        return false;
                    else if (Convert.ToInt32(sDate[1]) < 1 || Convert.ToInt32(sDate[1]) > 32)
                        return false;
                    break;
                case "dd/MM/yyyy":
                    if (Convert.ToInt32(sDate[1]) < 1 || Convert.ToInt32(sDate[1]) > 12)
                        return false;
                    else if (Convert.ToInt32(sDate[0]) < 1 || Convert.ToInt32(sDate[0]) > 31)
                        return false;
                    break;
            }

            // The year must be 2 digits or 4 or more. Three digits, as in "03/14/202", are
            // rejected.
            if (sDate[2].Length < 2 || sDate[2].Length == 3)
                return false;

            DateTime theDate;

            try
            {
                // A parse failure returns false instead of throwing, so callers only ever get a
                // true or false answer.
                theDate = DateTime.Parse(mDate, DateTimeFormat);
            }
            catch
            {
                return false;
            }

            int years = 0;
            if (!dateToYears(mDate, out years))
                return false;

            // Counts calendar years only. With maxyears 120 in 2024, any date in 1904 passes
            // whatever its month.
            if (years > maxyears)
                return false;

            if (!allowfuture)
            {
                DateTime theTime = DateTime.Now;
                // The compare includes the time of day, so a date-only value for today is not
                // counted as the future.
                if (DateTime.Compare(theDate, theTime) > 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// convert the date specified to the number of years
        /// between its year and the current year
        /// </summary>
        public static bool dateToYears(string mDate, out int years)
        {
            years = 0;
            DateTime theDate;

            try
            {
                theDate = DateTime.Parse(mDate, DateTimeFormat);
            }
            catch
            {
                return false;
            }

            DateTime time = DateTime.Now;
            // Calendar-year difference: 12/31/2023 against 01/01/2024 gives 1. A future date gives
            // a negative number.
            years = time.Year - theDate.Year;

            return true;
        }

        /// <summary>
        /// check the date string and return an error message,
        /// or an empty string when the date is valid
        /// </summary>
        public static string CheckValidDate(string mDate, bool allowfuture)
        {
            string[] sDate = mDate.Split('/');
            // All three parts blank, as an empty masked field "  /  /", counts as valid and
            // returns the empty string. Fewer than three parts makes this indexing throw.
            if (sDate[0].Trim() == string.Empty && sDate[1].Trim() == string.Empty && sDate[2].Trim() == string.Empty)
                return string.Empty;

            // Same year-length rule as CheckValidStrDate, and it is checked before the month and
            // day messages.
            if (sDate[2].Length < 2 || sDate[2].Length == 3)
                return "Invalid Year";
            else
            {
                switch (DateTimeFormat.ShortDatePattern)
                {
                    case "MM/dd/yyyy":
                        if (sDate[0].Trim() == string.Empty)
                            return "Month missing";
                        break;
                    case "dd/MM/yyyy":
                        if (sDate[0].Trim() == string.Empty)
                            return "Day missing";
                        break;
                }
            }


            switch (DateTimeFormat.ShortDatePattern)
            {
                case "MM/dd/yyyy":
                    if (sDate[1].Trim() == string.Empty)
                        return "Day missing";
                    if (Convert.ToInt32(sDate[0]) < 1 || Convert.ToInt32(sDate[0]) > 12)
                        return "Invalid Month";
                    else if (Convert.ToInt32(sDate[1]) < 1 || Convert.ToInt32(sDate[1]) > 32)
                        return "Invalid Day";
                    break;
                case "dd/MM/yyyy":
                    if (sDate[1].Trim() == string.Empty)
                        return "Month missing";
                    if (Convert.ToInt32(sDate[1]) < 1 || Convert.ToInt32(sDate[1]) > 12)
                        return "Invalid Month";
                    else if (Convert.ToInt32(sDate[0]) < 1 || Convert.ToInt32(sDate[0]) > 31)
                        return "Invalid Day";
                    break;
            }


            DateTime theTime = DateTime.Now;
            DateTime theDate;
            DateTime minDate = DateTime.Now.AddYears(-120);

            // TryParse here uses the shared DateTimeFormat, as CheckValidStrDate does, so the day
            // and month are read in the configured order.
            if (!DateTime.TryParse(mDate, DateTimeFormat, DateTimeStyles.None, out theDate))
                return "Invalid Date";

            if (!allowfuture && DateTime.Compare(theDate, theTime) > 0)
                return "Date cannot be greater than today";

            // Compares years only, so any date in the year 120 years back is still accepted.
            if (theDate.Year < minDate.Year)
                return "Date cannot be older than 120 years ago";

            return string.Empty;
        }
    }
}
