/*
 * Holds result rows for a run. RunResult is one analyte's value, units, flag and range, and
 * RunResults groups those rows under a test code, name and specimen. RunResult compares only by
 * hostorder, so sorting a runResults list puts the rows in host order.
 */
using System;
using System.Collections.Generic;

namespace xEmr
{
    public class RunResult :  IComparable<RunResult>
    {
        public string  name { get; set; }
        public string  value { get; set; }
        public string  units { get; set; }
        public string  flag { get; set; }
        public string  refrng { get; set; }
        public string  hi { get; set; }
        public string  low { get; set; }
        public string  comment { get; set; }
        public DateTime runDT { get; set; }
        public int instID { get; set; }
        public int dp { get; set; }
        public string hostirc { get; set; }
        public int hostorder { get; set; }
        public int type { get; set; }

        /// <summary>
        /// Rows with equal hostorder compare as 0, so List.Sort, which is not stable, can leave
        /// them in any order.
        /// </summary>
        public int CompareTo(RunResult compareresult)
        {
            // A null value means that this object is greater.
            if (compareresult == null)
            {
                return 1;
            }
            else
            {
                return this.hostorder.CompareTo(compareresult.hostorder);
            }
        }

        public RunResult()
        {
            // hi and low are not set here, so they stay null while the other strings start empty.
            name = string.Empty;
            value = string.Empty;
            units = string.Empty;
            flag = string.Empty;
            refrng = string.Empty;
            comment = string.Empty;
            hostirc = string.Empty;
            // runDT starts as the time the row is built unless a caller sets it.
            runDT = DateTime.Now;
            hostorder = 0;
            // instID, dp and type start at -1, and hostorder starts at 0.
            instID = -1;
            dp = -1;
            type = -1;
        }
    }

    public class RunResults
    {
        public string ts_code { get; set; }
        public string ts_name { get; set; }
        public string hostitc { get; set; }
        public string specimenID { get; set; }
        public List<RunResult> runResults { get; set; }

        public RunResults()
        {
            // The list starts empty, so callers can add rows without a null check.
            runResults = new List<RunResult>();
        }
    }
}
