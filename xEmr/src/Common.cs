/*
 * Supports a system-tray desktop client with shared static state and helpers. The tray menu is
 * built from the configured devices and shows order and result counts. Outgoing wire messages are
 * fanned out to every configured route, with one output-log row and one queue entry per route. Age
 * strings are converted to and from hour counts, and results are flagged against reference ranges
 * that are chosen by age and sex. Instrument run data is turned into RunResults lists. OrderData
 * rebuilds an order from its stored blob and expands it into TestResults.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using xEngine.Framework;
using xEngine.Connector.ServerSocket;
using System.Windows.Forms;
using SystemTrayApp;

namespace xEmr
{
    using xServer = xEngine.Connector.ServerSocket.ServerSocket;
    public  static class Common
    {
        /// <summary>
        /// Maps record-field keys to display labels.
        /// </summary>
        public static xParamDictionary m_runParam = new xParamDictionary() { { "P.3", "MRN"}, { "P.4", "LabNo"}, { "O.3", "SpecimenId" } };
        public static xParamDictionary m_orderParam = new xParamDictionary() { { "PID.2", "External ID (PID.2)"}, { "PID.3", "Internal ID (PID.3)" }, 
                                                                                { "OBR.2", "Order Placer (OBR.2)" },{ "OBR.3", "Order Filler (OBR.3" } };               
        /// <summary>
        /// Controls whether Biopsy devices get an Orders entry when reBuildMenus builds the tray
        /// menu.
        /// </summary>
        public static bool m_hasOrders;
        /// <summary>
        /// Must be assigned before calcRefRange or OrderData.CreateOrder runs, because their catch
        /// blocks call it directly.
        /// </summary>
        public static ILogger m_log;
        /// <summary>
        /// calcRefRange and AddUpdateParam use this instance, so it must be set before they are
        /// called; the other database calls go through ConfigDbBase&lt;xEmrConfigDb&gt;.Instance
        /// instead.
        /// </summary>
        public static xEmrConfigDb m_db;
        /// <summary>
        /// Owner key under which AddUpdateParam saves the whole m_params dictionary.
        /// </summary>
        public const string me = "EmrDesktopUI";
        /// <summary>
        /// In-memory parameter cache that AddUpdateParam writes through to m_db; calcRefRange and
        /// getAutoSampleId read their switches from it.
        /// </summary>
        public static xParamDictionary m_params = new xParamDictionary();
        public static xParamDictionary m_instParams;
        public static xServer m_connector = null;
        public static Image LogOnHeader;
        public static string ModelName;
        public static xuser m_loggedInUser = null;
        public static ProcessIcon processIcon;

        public static void InitializeProcessIcon()
        {
            // processIcon has to be assigned before reBuildMenus runs, because that method reads
            // processIcon.ni to create the context menu.
            processIcon = new ProcessIcon();
            processIcon.Display(reBuildMenus(), null, "Vendor xEmr",  Properties.Resources.XEmrNotifyIcon);
        }        

        public static void UpdateProcessIcon(xdevices device)
        {
            // Builds a new ContextMenus over the same notify icon so the order and result counts
            // are read again from the database; InitializeProcessIcon must have run first.
            reBuildMenus().BuildMenu();
        }

        public static void DisposeProcessIcon()
        {
            if (processIcon != null) { processIcon.Dispose(); }
        }

        public static void SetBalloonTip(string title, string text)
        {
            // Replaces the tray icon image with the system Information icon, then shows the
            // balloon with a 30000 ms timeout; processIcon must already exist.
            processIcon.ni.Icon = System.Drawing.SystemIcons.Information;
            processIcon.ni.BalloonTipTitle = title;
            processIcon.ni.BalloonTipText = text;
            processIcon.ni.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            processIcon.ni.Visible = true;
            processIcon.ni.ShowBalloonTip(30000);
        }

        /// <summary>
        /// Adds one item per Biopsy device, only while m_hasOrders is set, showing its order count,
        /// and one item per Chemistry device showing its result count. Other device types get no
        /// item, and Exit is always added last.
        /// </summary>
        private static ContextMenus reBuildMenus()
        {
            ContextMenus cm = new ContextMenus(processIcon.ni);

            var devices = ConfigDbBase<xEmrConfigDb>.Instance.ReadDevices();
            foreach (var dev in devices)
            {
                if (dev.device_type == (int)kvDeviceType.Biopsy && m_hasOrders)
                {
                    cm.addMenuItem(dev.device_description + " Received: " + ConfigDbBase<xEmrConfigDb>.Instance.CountOrders(dev.device_uid).ToString(), new EventHandler(Orders_Click), Properties.Resources.EmrOrders, false);
                }
                else if (dev.device_type == (int)kvDeviceType.Chemistry)
                {
                    cm.addMenuItem(dev.device_description + " Received: " + ConfigDbBase<xEmrConfigDb>.Instance.CountResults(dev.device_uid).ToString(), new EventHandler(Results_Click), Properties.Resources.Instrument, false);
                }
            }
            cm.addMenuItem("Exit", new EventHandler(Exit_Click), Properties.Resources.Exit, true);
            return cm;
        }

        private static void Exit_Click(object sender, EventArgs e)
        {
            // The icon is disposed before Environment.Exit(0) ends the process with code 0.
            DisposeProcessIcon();
            Environment.Exit(0);
        }

        static void Orders_Click(object sender, EventArgs e)
        {
            // Opens a modal log dialog in Orders mode; the using block disposes the form once
            // ShowDialog returns.
            using (dOutputLog form = new dOutputLog("Orders"))
                form.ShowDialog();
        }

        static void Results_Click(object sender, EventArgs e)
        {

            using (dOutputLog form = new dOutputLog("Results"))
                form.ShowDialog();
        }

        public static VarMutex<ResultsQueEntry> m_msgMutex = new VarMutex<ResultsQueEntry>();
        /// <summary>
        /// Reads the routes on every call. With zero routes nothing is logged or queued. Otherwise
        /// each route gets a log row for its destination device and a queue entry for its
        /// destination engine, and all of them share the message's MessageUid; three routes give
        /// three log rows and three queue entries.
        /// </summary>
        public static void QueWireMessage(xWireMessageBase oxwm, string desc)
        {
            var routes = ConfigDbBase<xEmrConfigDb>.Instance.ReadEmrRoutes();
            if (routes.Count < 1)
            { return; };
            foreach(var r in routes)
            {
                // Stores the runtime type's assembly-qualified name next to the message object
                // itself.
                ResultsQueEntry que = new ResultsQueEntry()
                {
                    MessageUid = oxwm.MessageUid,
                    xEngineUid = r.dst_xEngine_uid,
                    Timestamp = DateTime.Now,
                    ContainerXwmType = oxwm.GetType().AssemblyQualifiedName,
                    xwm = oxwm
                };
                xoutlog log = new xoutlog()
                {
                    timestamp = DateTime.Now,
                    log_description = desc,
                    log_device_Uid = r.dst_device_uid,
                    log_msg_Uid = que.MessageUid,
                    log_status = (int)ClientStatus.ReadyForResults,
                    log_blob = oxwm.Serialize()
                };
                
                // The log row is written before the entry goes onto the shared outbound queue
                // xClientDS.m_wireMsgOutQue.
                ConfigDbBase<xEmrConfigDb>.Instance.InsertOutputLog(log, 100);
                xClientDS.m_wireMsgOutQue.Add(que);
            }            
        }

        public static void QueWireMessage(xWireMessageBase oxwm)
        {
            // Same as the overload above with an empty log description.
            QueWireMessage(oxwm, string.Empty);
        }

        /// <summary>
        /// Returns an age in hours, using 8760 per 365-day year, 730 per twelfth of that, and 24
        /// per day; age must be non-null.
        /// </summary>
        public static int? convertAge(string age)
        {
            int ageValue;
            char multiplier = 'x';
            string AgeNum = string.Empty;
            // A bare integer counts as years, so "5" gives 5*8760 = 43800.
            if (Int32.TryParse(age, out ageValue)) { return ageValue * 8760; }
            char[] ageArray = age.ToCharArray();
            for (int i = 0; i < ageArray.Length; i++)
            {
                // Every non-letter character goes into the number, and the last letter seen
                // becomes the unit. So "6M" gives 6*730 = 4380, and "1Y6M" collects "16" with unit
                // M, giving 11680.
                if (!Char.IsLetter(ageArray[i])) { AgeNum += ageArray[i].ToString(); } else { multiplier = ageArray[i]; }
            }
            // If the collected digits do not parse, ageValue becomes 0, so "Y" alone gives 0.
            Int32.TryParse(AgeNum, out ageValue);
            // Only the uppercase units Y, M, D and H are recognised; a lowercase letter, or no
            // letter at all when the text is not a plain integer, returns null.
            switch (multiplier)
            {
                case 'Y':
                    return ageValue * 8760;
                case 'M':
                    return ageValue * 730;
                case 'D':
                    return ageValue * 24;
                case 'H':
                    return ageValue;
            }
            return null;
        }

        /// <summary>
        /// Inverse of convertAge: picks the largest unit that divides the hours exactly. 43800
        /// gives "5Y"; 4380 gives "6M" because 0.5 years is not whole; 72 gives "3D"; 13 gives
        /// "13H".
        /// </summary>
        public static string returnAge(int? age)
        {
            if (age == null) return null;
            if (age == 0) return "0";
            // Decimal division keeps the fraction, so the Math.Truncate comparisons below can tell
            // exact multiples apart.
            Decimal years = ((Decimal)age) / 8760,
                    months = ((Decimal)age) / 730,
                    days = ((Decimal)age) / 24;
            if (years != 0 && years == Math.Truncate(years)) return string.Format("{0}Y", years);
            if (months != 0 && months == Math.Truncate(months)) return string.Format("{0}M", months);
            if (days != 0 && days == Math.Truncate(days)) return string.Format("{0}D", days);
            return string.Format("{0}H", age);
        }

        public static string returnPrecisionResult(string value, int dp)
        {
            decimal dvalue;
            // Text that is not a number, such as "<5" or "POS", is returned unchanged; parsing
            // follows the current culture.
            if (!Decimal.TryParse(value, out dvalue)) { return value; }

            return returnPrecisionResult(dvalue, dp);
        }

        public static string returnPrecisionResult(decimal? value, int dp)
        {
            if (value == null) return null;
            // Math.Round on a decimal rounds halves to even, and the "F" format pads zeros: 2.345
            // with dp 2 gives "2.34", and 2 gives "2.00". dp must be between 0 and 28 or
            // Math.Round throws.
            return Math.Round((decimal)value, dp).ToString(String.Format("F{0}", dp));
        }
        public static decimal? convertDecimal(string value)
        {
            // Empty, null or unparseable input all give null.
            if (value == string.Empty) return null;
            decimal dec;
            if (Decimal.TryParse(value, out dec)) { return dec; }
            return null;
        }

        public static int returnHourDiff(DateTime oldest, DateTime newest)
        {
            // Returns 0 when either date is unset (MinValue) or the dates are reversed, so an
            // unknown birth date is treated as age 0.
            if (newest == DateTime.MinValue || oldest == DateTime.MinValue) return 0;
            if (oldest > newest) return 0;
            // Convert.ToInt32 rounds the double to the nearest integer with halves to even: 1.5
            // hours gives 2, and 2.5 hours also gives 2.
            return Convert.ToInt32(newest.Subtract(oldest).TotalHours);
        }

        /// <summary>
        /// Builds a flag, bounds and display text for one result value. The patient age in hours at
        /// collection selects a numeric range row, and the value is compared against it. Text
        /// values are handled either by the alpha table or by removing a leading comparison sign.
        /// </summary>
        public static ReferenceRange calcRefRange(DateTime dob, DateTime collected, string sex, int rsid, string value, int dp)
        {
            ReferenceRange rr = new ReferenceRange();
            // Compared directly with rr_agelow and rr_agehigh, so those bounds use the same hour
            // units.
            int age = returnHourDiff(dob, collected);
            try
            {
                decimal dvalue;
                if (!Decimal.TryParse(value, out dvalue))
                {
                    if (value.Length == 0) { return rr; }
                    //check alpha ranges.
                    xSysResults rs = m_db.ReadSysResult(rsid);
                    // Result records with rs_type 1 are flagged only through the alpha table and
                    // return early, so the display text below is not built for them.
                    if (rs.rs_type == 1)
                    {
                        rr.rrstring = string.IsNullOrEmpty(rs.rs_alpharangetext) ? string.Empty : rs.rs_alpharangetext;
                        var alphaRanges = m_db.ReadRefRngAlphas(rsid);
                        if (alphaRanges.Count > 0)
                        {
                            // The match is exact and case-sensitive; with no matching row, no flag
                            // is set.
                            xRefRngAlpha r = alphaRanges.Find(xa => xa.ar_value == value);
                            if (r != null) { rr.rflag = r.ar_flag; }
                        }
                        return rr;
                    }
                    // Removes a leading "<", "<=", ">" or ">=" and compares the number that
                    // follows, so "<=0.5" is checked as 0.5 and ">10" as 10. A value of just "<"
                    // or ">" makes Substring(1, 1) throw, and the catch below logs it.
                    switch (value.Substring(0, 1))
                    {
                        case "<":
                            if (value.Substring(1, 1) == "=")
                            {
                                if (!Decimal.TryParse(value.Substring(2), out dvalue)) { return rr; }
                                break;
                            }
                            if (!Decimal.TryParse(value.Substring(1), out dvalue)) { return rr; }
                            break;
                        case ">":
                            if (value.Substring(1, 1) == "=")
                            {
                                if (!Decimal.TryParse(value.Substring(2), out dvalue)) { return rr; }
                            }
                            else { if (!Decimal.TryParse(value.Substring(1), out dvalue)) { return rr; } }
                            break;
                        // Any other text that does not parse is not a number, so it gets no
                        // range and no flag.
                        default:
                            return rr;
                    }
                }
                var ranges = ConfigDbBase<xEmrConfigDb>.Instance.ReadRefRngNum(rsid);
                // First choice is a row whose age window holds the age (low bound inclusive, high
                // bound exclusive) and whose sex matches exactly; rows with null bounds fail these
                // comparisons.
                var vrange = ranges.Find(xr => age >= xr.rr_agelow && age < xr.rr_agehigh && xr.rr_sex == sex);
                if (vrange == null)
                {
                    // The fallbacks run only when some row exists for this sex. They try an age
                    // match of any sex, then a row with both age bounds null. For example, a male
                    // of 500 hours with rows M 0-100 and F 0-1000 ends up on the F row.
                    if (ranges.FindAll(xr => xr.rr_sex == sex).Count > 0)
                    {
                        vrange = ranges.Find(xr => age >= xr.rr_agelow && age < xr.rr_agehigh);
                        if (vrange == null)
                        {
                            vrange = ranges.Find(xr => xr.rr_agelow == null && xr.rr_agehigh == null);
                        }
                    }
                    // Only when the fallbacks above found no row does a non-empty list use
                    // ranges[0].
                    if (vrange == null && ranges.Count > 0)
                    {
                        vrange = ranges[0];
                    }
                }
                if (vrange != null)
                {
                    // Checks run in priority order: critical low, critical high, low, high, then
                    // normal. Each check is inclusive unless its parameter is "True", which makes
                    // it strict. With critical low 2 and low 3.5, a value of 2 gives "CL"; with
                    // critical_lessthan set, it gives "L".
                    if (vrange.rr_criticallow != null && RangeCheckLow(dvalue, vrange.rr_criticallow, m_params.ParamBool("critical_lessthan", "False")))
                    {
                        rr.rflag = "CL";
                        // For critical flags, decides whether the reported bounds are the normal
                        // ones or, by default, the critical ones.
                        if (m_params.ParamBool("use_normalranges", "false"))
                        {
                            rr.rlow = returnPrecisionResult(vrange.rr_low, dp);
                            rr.rhigh = returnPrecisionResult(vrange.rr_high, dp);
                        }
                        else
                        {
                            rr.rlow = returnPrecisionResult(vrange.rr_criticallow, dp);
                            rr.rhigh = returnPrecisionResult(vrange.rr_criticalhigh, dp);
                        }
                    }
                    else if (vrange.rr_criticalhigh != null && RangeCheckHigh(dvalue, vrange.rr_criticalhigh, m_params.ParamBool("critical_greaterthan", "False")))
                    {
                        rr.rflag = "CH";
                        if (m_params.ParamBool("use_normalranges", "false"))
                        {
                            rr.rlow = returnPrecisionResult(vrange.rr_low, dp);
                            rr.rhigh = returnPrecisionResult(vrange.rr_high, dp);
                        }
                        else
                        {
                            rr.rlow = returnPrecisionResult(vrange.rr_criticallow, dp);
                            rr.rhigh = returnPrecisionResult(vrange.rr_criticalhigh, dp);
                        }
                    }
                    else if (vrange.rr_low != null && RangeCheckLow(dvalue, vrange.rr_low, m_params.ParamBool("low_lessthan", "False")))
                    {
                        rr.rflag = "L";
                        rr.rlow = returnPrecisionResult(vrange.rr_low, dp);
                        rr.rhigh = returnPrecisionResult(vrange.rr_high, dp);
                    }
                    else if (vrange.rr_high != null && RangeCheckHigh(dvalue, vrange.rr_high, m_params.ParamBool("high_greaterthan", "False")))
                    {
                        rr.rflag = "H";
                        rr.rlow = returnPrecisionResult(vrange.rr_low, dp);
                        rr.rhigh = returnPrecisionResult(vrange.rr_high, dp);
                    }
                    else
                    {
                        // In range: the flag is empty and the normal bounds are reported.
                        rr.rflag = string.Empty;
                        rr.rlow = returnPrecisionResult(vrange.rr_low, dp);
                        rr.rhigh = returnPrecisionResult(vrange.rr_high, dp);
                    }
                    
                }
            }
            catch (Exception _e)
            {
                // After logging, the partly filled rr still goes through the display-text step
                // below and is returned.
                m_log.Error(_e.Message);
                m_log.Error(_e.StackTrace);
            }
            // Builds the display text from the formatted bounds: only a high of 5.0 gives "< 5.0",
            // only a low of 3.5 gives "> 3.5", and both give "3.5 to 5.0". With neither bound,
            // rrstring is left as it was.
            if (string.IsNullOrEmpty(rr.rlow) && !string.IsNullOrEmpty(rr.rhigh))
            {
                rr.rrstring = "< " + rr.rhigh;
            }
            else if (string.IsNullOrEmpty(rr.rhigh) && !string.IsNullOrEmpty(rr.rlow))
            {
                rr.rrstring = "> " + rr.rlow;
            }
            else if (!string.IsNullOrEmpty(rr.rhigh) && !string.IsNullOrEmpty(rr.rlow))
            {
                rr.rrstring = rr.rlow + " to " + rr.rhigh;
            }
            return rr;
        }

        /// <summary>
        /// Comparing with a null range gives false; callers check for null before calling anyway.
        /// </summary>
        private static bool RangeCheckLow(Decimal value, decimal? range, bool lessThan)
        {
            if (lessThan)
            {
                return (value < range);
            }
            else
            {
                return (value <= range);
            }
        }

        private static bool RangeCheckHigh(Decimal value, decimal? range, bool greaterThan)
        {
            if (greaterThan)
            {
                return (value > range);
            }
            else
            {
                return (value >= range);
            }
        }

        /// <summary>
        /// Walks every patient and order in the run. The first test code of each order is mapped to
        /// a system test for this device, and orders with no mapping are skipped. Each result is
        /// mapped through the device's result codes, and unmapped results are dropped. Each
        /// RunResults list is sorted with RunResult's default comparison before being returned.
        /// </summary>
        public static List<RunResults> getResults(RunData run, string sex, DateTime dob_, xParamDictionary inst_params)
        {
            List<RunResults> results = new List<RunResults>();
            foreach (var pat in run.storage.Header.Patients)
            {
                foreach (var ord in pat.Orders)
                {
                    // Takes f05_TestIds[0] without checking it, so an order needs at least one
                    // test id; nothing here catches an exception from an empty list.
                    var itc = ConfigDbBase<xEmrConfigDb>.Instance.ReadITCByITC(ord.f05_TestIds[0].c04_TestCode, run.deviceID);
                    if (itc != null)
                    {
                        RunResults res = new RunResults();
                        // The system test is used without a null check, so every mapped test code
                        // must have a system test record.
                        var ts = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysTest(itc.itc_tcode);
                        res.ts_code = itc.itc_tcode;
                        res.ts_name = ts.ts_name;
                        res.hostitc = ts.ts_hostitc;
                        res.specimenID = ord.f03_SpecimenIds[0];
                        // testTime is declared outside the result loop. A result with neither
                        // timestamp keeps the previous result's time, or MinValue for the first
                        // one.
                        DateTime testTime = DateTime.MinValue;
                        foreach (var re in ord.Results)
                        {
                            RunResult r = new RunResult();                            
                            if (re.f13_CompletedTimestamp != DateTime.MinValue)
                            {
                                // Going through ToString and TryParse drops fractional seconds,
                                // and the current time is used if the parse fails.
                                if (!DateTime.TryParse(re.f13_CompletedTimestamp.ToString(), out testTime)) { testTime = DateTime.Now; }
                            }
                            else if (re.f12_StartedTimestamp != DateTime.MinValue && !DateTime.TryParse(re.f12_StartedTimestamp.ToString(), out testTime)) { testTime = DateTime.Now; }
                            r.runDT = testTime;
                            var irc = ConfigDbBase<xEmrConfigDb>.Instance.ReadIRCByIRC(re.f03_TestIds[0].c04_TestCode, run.deviceID);
                            if (irc != null) 
                            {
                                xSysResults resdbase = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysResult(irc.irc_rcode);
                                if (resdbase != null)
                                {
                                    // Without a system result record, these fields keep their
                                    // RunResult defaults; updateResults later skips entries whose
                                    // instID is -1.
                                    r.dp = resdbase.rs_dp;
                                    r.instID = resdbase.rs_id;
                                    r.hostirc = resdbase.rs_hostirc;
                                    r.hostorder = resdbase.rs_hostorder;
                                    r.type = resdbase.rs_type;
                                }
                                if (resdbase == null) { r.name = re.f03_TestIds[0].c04_TestCode; } else { r.name = resdbase.rs_name; }
                                if (re.f04_ResulValues.Count > 0)
                                {
                                    // Only the first value is used. The string overload of
                                    // returnPrecisionResult leaves non-numeric values as they are.
                                    if (resdbase == null) { r.value = re.f04_ResulValues[0]; } else { r.value = returnPrecisionResult(re.f04_ResulValues[0], resdbase.rs_dp); }
                                }
                                
                                // By default the instrument's units are used; otherwise the units
                                // come from the system result record, if there is one.
                                if (inst_params.ParamBool("use_instrument_units", "true")) { r.units = re.f05_Units; } else if (resdbase != null) { r.units = resdbase.rs_units; }
                                // By default the instrument's first abnormal flag and first range
                                // are used, with refrng set to "lo description hi". Otherwise
                                // calcRefRange computes them from sex, birth date and test time.
                                if (inst_params.ParamBool("use_instrument_range", "true"))
                                {
                                    if (re.f07_ResultAbnormal.Count > 0) r.flag = re.f07_ResultAbnormal[0];
                                    if ((re.f06_ReferenceRanges).Count > 0)
                                    {
                                        r.low = re.f06_ReferenceRanges[0].c01_Lo;
                                        r.hi = re.f06_ReferenceRanges[0].c01_Hi;
                                        r.refrng = re.f06_ReferenceRanges[0].c01_Lo + " " + re.f06_ReferenceRanges[0].c02_Description + " " + re.f06_ReferenceRanges[0].c01_Hi;
                                    }
                                }
                                else if (resdbase != null)
                                {
                                    ReferenceRange rangeVal = calcRefRange(dob_, testTime, sex, resdbase.rs_id, r.value, resdbase.rs_dp);
                                    r.flag = rangeVal.rflag;
                                    r.refrng = rangeVal.rrstring;
                                    r.hi = rangeVal.rhigh;
                                    r.low = rangeVal.rlow;
                                }
                                foreach (var c in re.Comments)
                                {
                                    // Comments are joined with newlines; when comment is the empty
                                    // string, the first one is added without a separator.
                                    if (r.comment == string.Empty) { r.comment = c.f04c2_CommentText; } else { r.comment += Environment.NewLine + c.f04c2_CommentText; }
                                }
                                res.runResults.Add(r);
                                
                            }                            
                            
                        }
                        results.Add(res);
                    }
                }
            }
            foreach (var rs in results)
            {
                rs.runResults.Sort();
            }
            return results;
        }

        public static List<RunResults> getResults(RunData run, string sex, string dob_, xParamDictionary inst_params)
        {
            DateTime dob = DateTime.MinValue;
            // An unparseable birth date becomes MinValue, which makes returnHourDiff give an age
            // of 0.
            if (!DateTime.TryParse(dob_, out dob)) { dob = DateTime.MinValue; }
            return getResults(run, sex, dob, inst_params);
        }

        /// <summary>
        /// Recomputes flags and ranges in place for results already built, using the given sex and
        /// birth date. It does nothing while use_instrument_range is on, which is the default.
        /// </summary>
        public static void updateResults(List<RunResults> runs, string sex, string dob_, xParamDictionary inst_params)
        {
            if (inst_params.ParamBool("use_instrument_range", "true")) return;
            DateTime dob = DateTime.MinValue;
            if (!DateTime.TryParse(dob_, out dob)) { dob = DateTime.MinValue; }
            foreach (RunResults rr in runs)
            {               

                foreach (RunResult r in rr.runResults)
                {
                    if (r.instID != -1)
                    {
                        ReferenceRange rangeVal = calcRefRange(dob, r.runDT, sex, r.instID, r.value, r.dp);
                        r.flag = rangeVal.rflag;
                        r.refrng = rangeVal.rrstring;
                        r.low = rangeVal.rlow;
                        r.hi = rangeVal.rhigh;
                    }
                        
                }               
            }
        }

        public static void AddUpdateParam(string key, string value)
        {
           // Updates the in-memory parameter, then saves the whole m_params dictionary under the
           // owner key each time.
           if (!m_params.ContainsKey(key))
            {
                m_params.Add(key, value);
            }
            else
            {
                m_params[key] = value;
            }
            m_db.InsertOrReplaceParams(m_params, me);            
        }

        /// <summary>
        /// When auto_generate_sample is on, increments the last stored id, saves it and returns
        /// true. The "-1" default means no id is stored yet, so the first id comes from "100000"
        /// and is "100001". Every later call continues from the saved value.
        /// </summary>
        public static bool getAutoSampleId(out string sampleid_)
        {
            sampleid_ = string.Empty;
            if (m_params.ParamBool("auto_generate_sample", "false"))
            {
                string last_value = m_params.ParamString("starting_sampleId", "-1");
                if (last_value == "-1") { last_value = "100000"; }
                sampleid_ = AlphaNumericIncrement(last_value);
                AddUpdateParam("starting_sampleId", sampleid_);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Increments in a base-35 digit set of 1-9 then a-z, which has no zero. The reversed list
        /// puts the least significant character at index 0. 'z' wraps to '1' and carries, and a
        /// carry past the last character appends '1'. So "19" gives "1a", "1z" gives "21", and "zz"
        /// gives "111".
        /// </summary>
        private static string AlphaNumericIncrement(string text)
        {
            if (text == null || text.Trim().Length == 0)
                return "1";
            text = text.Trim();
            string alphanumerics = "123456789abcdefghijklmnopqrstuvwxyz";
            // The result is always lowercase, because the input is lowercased here.
            List<char> lookup = text.ToLower().Trim().ToCharArray().Reverse().ToList();
            bool carry = true;
            int last = lookup.Count() - 1;
            for (int i = 0; carry && i < lookup.Count(); i++)
            {
                carry = false;
                if (lookup[i] == 'z')
                {
                    lookup[i] = '1';
                    if (i < last) { carry = true; } else { lookup.Add('1'); }
                }
                else
                {
                    // A character outside the set, such as '0', gives IndexOf -1, so it becomes
                    // '1'; this is how "100000" becomes "100001".
                    lookup[i] = char.Parse(alphanumerics.Substring(alphanumerics.IndexOf(lookup[i]) + 1, 1));
                }
            }
            lookup.Reverse();
            return String.Join("", lookup);
        }
    }

    /// <summary>
    /// Holds one order rebuilt from a stored xorders row by CreateOrder; SyncRoot is a lock object
    /// for callers.
    /// </summary>
    public class OrderData
    {
        private object m_SyncRoot = new object();
        public object SyncRoot { get { return this.m_SyncRoot; } }
        public Guid uid { get; set; }
        public DateTime timestamp { get; set; }
        public string mrn { get; set; }
        public string sampleId { get; set; }
        public string patientName { get; set; }
        public DateTimeOffset dob { get; set; }
        public string sex { get; set; }
        public string displayinfo { get; set; }
        public List<TestResults> orderList { get; set; }
        public xHL7Storage storage { get; set; }
        public xorders order_object { get; set; }
        public OrderData()
        {
        }
        /// <summary>
        /// Decodes the order blob into an xwmOrder and parses its HL7 payload. The display fields
        /// are filled from the first patient, and orderList gets one entry per observation request.
        /// Any early return or caught exception leaves the fields that were not yet set at their
        /// defaults.
        /// </summary>
        public void CreateOrder(xorders order_)
        {
            try
            {
                xwmOrder msg;
                PacketBuffer buffer = new PacketBuffer();
                buffer.Write(order_.blob, order_.blob.Length);
                buffer.ReadPosition += 5; //skip routing Info
                if (!xWireMessageBase.Deserialize(buffer, out msg)) { return; }
                xHL7Patient pat;
                switch (msg.BlobType)
                {
                    case kvKey.binaryBlob:
                        // For any other blob type, the original buffer, already read past the
                        // message, is what gets parsed as HL7.
                        buffer = new PacketBuffer(msg.BinaryBlob, false);
                        break;
                    case kvKey.stringBlob:
                        buffer = new PacketBuffer(PacketEncoding.GetBytes(msg.StringBlob.Replace('\n', '\r')), false);
                        break;
                    
                    default:
                        break;
                }
                storage = new xEngine.Framework.xHL7Storage();
                storage.RecordDelimiter1 = '\n';
                if (!storage.Deserialize(buffer, true)) { return; }
                // With no patients, the method returns before any field is set, so uid stays
                // Guid.Empty and orderList stays null.
                if (storage.Header.Patients.Count == 0) return;
                timestamp = order_.timestamp;
                uid = order_.uid;
                mrn = storage.Header.Patients[0].f02_PatientIdExternal;
                if (storage.Header.Patients[0].ORC.Count > 0)
                {
                    // The sample id comes from the first observation request's placer number, so
                    // at least one is needed; otherwise the exception is caught and logged, and
                    // only the fields set so far are kept.
                    sampleId = storage.Header.Patients[0].ORC[0].OBR[0].f02_PlacerOrderNumber;    
                }
                else
                {
                    sampleId = storage.Header.Patients[0].OBR[0].f02_PlacerOrderNumber;    
                }
                
                // The name is stored as "Last,First".
                patientName = storage.Header.Patients[0].f05_Patient.c01_LastName + "," + storage.Header.Patients[0].f05_Patient.c02_FirstName;
                dob = storage.Header.Patients[0].f07_DOB;
                sex = storage.Header.Patients[0].f08_sex;
                displayinfo = "MRN: " + storage.Header.Patients[0].f02_PatientIdExternal;
                if (storage.Header.Patients[0].PV1 == null) { displayinfo += " Visit: {none} "; } else { displayinfo += " Visit: " + storage.Header.Patients[0].PV1.f19_VisitId; }
                displayinfo += " Order: " + sampleId + " Patient: " + storage.Header.Patients[0].f05_Patient.c01_LastName + "," + storage.Header.Patients[0].f05_Patient.c02_FirstName + " DOB: " + storage.Header.Patients[0].f07_DOB.LocalDateTime.ToShortDateString();
                order_object = order_;
                orderList = new List<TestResults>();
                pat = storage.Header.Patients[0];
                // Observation requests can sit directly under the patient or be grouped under
                // order segments. Both paths add one TestResults per request whose test id maps to
                // a system test, and requests with no mapping are skipped.
                if (pat.ORC.Count == 0)
                {
                    foreach (xHL7ObservationRequest obr in pat.OBR)
                    {
                        var test = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysTestByITC(obr.f04_TestId.c01_TestId);
                        if (test != null)
                        {
                            TestResults tr = new TestResults(obr.f02_PlacerOrderNumber);
                            tr.CreateTestResults(test.ts_code);
                            orderList.Add(tr);
                        }
                    }
                }
                else
                {
                    foreach (xHL7CommonOrderSegment orc in pat.ORC)
                    {
                        foreach (xHL7ObservationRequest obr in orc.OBR)
                        {
                            var test = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysTestByITC(obr.f04_TestId.c01_TestId);
                            if (test != null)
                            {
                                TestResults tr = new TestResults(obr.f02_PlacerOrderNumber);
                                tr.CreateTestResults(test.ts_code);
                                orderList.Add(tr);
                            }
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                Common.m_log.Error("OrderData:");
                Common.m_log.Error(_e.Message);
                Common.m_log.Error(_e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Holds the placer order number and the system result definitions for one test.
    /// </summary>
    public class TestResults
    {
        public string ts_code { get; set; }
        public string placerId { get; set; }
        public List<xSysResults> resultList { get; set; }
        public TestResults(string placer)
        {
            placerId = placer;
        }

        /// <summary>
        /// Resets resultList and adds one entry per test-to-result link in the order they are read.
        /// Whatever ReadSysResult returns is added, including null.
        /// </summary>
        public void CreateTestResults(string tc)
        {
            this.ts_code = tc;
            resultList = new List<xSysResults>();
            var resulting = ConfigDbBase<xEmrConfigDb>.Instance.ReadTestToResults(tc);
            foreach (var res in resulting)
            {
                var r = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysResult(res.tr_rscode);
                resultList.Add(r);
            }
        }
    }
}
