// Working replacement for the missing xEngine framework: the program's configuration database on SQLite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace xEngine.Framework
{
    /// <summary>The database opened last by OpenInstance of the derived class.</summary>
    public abstract class ConfigDbBase<T> where T : ConfigDbBase<T>
    {
        public static T Instance { get; protected set; }
    }

    /// <summary>
    /// The program's database: one SQLite file whose schema and first rows come from xEmr.sql (beside the program).
    /// One connection serves all threads; every call holds a lock for its whole run. Values go in as parameters:
    /// Guids as text, DateTimes as round-trip ("o") text, decimals as invariant text, byte[] as BLOB, nulls as NULL.
    /// </summary>
    public class xEmrConfigDb : ConfigDbBase<xEmrConfigDb>
    {
        private const string ScriptFile = "xEmr.sql";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private readonly object m_lock = new object();
        private readonly SqliteConnection m_conn;

        /// <summary>The installation's own values: xEmrModel, xemr_version, EmrDesktopUI_Uid.</summary>
        public xParamDictionary Info { get; private set; }

        /// <summary>The folder that holds the database file.</summary>
        public string DatabaseDir { get; private set; }

        private xEmrConfigDb(string dbFile)
        {
            string path = Path.GetFullPath(dbFile);
            DatabaseDir = Path.GetDirectoryName(path);
            Directory.CreateDirectory(DatabaseDir);

            m_conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ConnectionString);
            m_conn.Open();
            try
            {
                // A file without the Info table is new (or was left empty by a failed first run): create it.
                if (Convert.ToInt32(Scalar("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'Info'")) == 0)
                    RunScript(File.ReadAllText(FindScript()));

                Info = new xParamDictionary();
                foreach (var kv in Query("SELECT info_key, info_value FROM Info",
                    r => new KeyValuePair<string, string>(S(r["info_key"]), S(r["info_value"]))))
                    Info[kv.Key] = kv.Value;
            }
            catch
            {
                m_conn.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Opens (creating folder and database when absent) the database file and makes it Instance.
        /// Throws an exception whose InnerException tells why when it cannot.
        /// </summary>
        public static xEmrConfigDb OpenInstance(string dbFile)
        {
            try
            {
                Instance = new xEmrConfigDb(dbFile);
                // The program's log goes beside its database.
                Logger.BaseDirectory = Instance.DatabaseDir;
                return Instance;
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot open the database '" + dbFile + "'", ex);
            }
        }

        private static string FindScript()
        {
            string[] dirs = { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(xEmrConfigDb).Assembly.Location) };
            foreach (string dir in dirs)
            {
                if (string.IsNullOrEmpty(dir)) continue;
                string file = Path.Combine(dir, ScriptFile);
                if (File.Exists(file)) return file;
            }
            throw new FileNotFoundException("The database script " + ScriptFile + " is not beside the program", ScriptFile);
        }

        private void RunScript(string sql)
        {
            lock (m_lock)
            {
                using (SqliteTransaction tx = m_conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = Cmd(sql, "@EmrDesktopUI_Uid", Guid.NewGuid()))
                    {
                        cmd.Transaction = tx;
                        cmd.ExecuteNonQuery();
                    }
                    tx.Commit();
                }
            }
        }

        #region plumbing
        private static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is Guid) return ((Guid)v).ToString();
            if (v is DateTime) return ((DateTime)v).ToString("o", Inv);
            if (v is bool) return (bool)v ? 1 : 0;
            if (v is decimal) return ((decimal)v).ToString(Inv);
            return v;
        }

        private SqliteCommand Cmd(string sql, params object[] namesAndValues)
        {
            SqliteCommand cmd = m_conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < namesAndValues.Length; i += 2)
                cmd.Parameters.AddWithValue((string)namesAndValues[i], ToDb(namesAndValues[i + 1]));
            return cmd;
        }

        private int Exec(string sql, params object[] namesAndValues)
        {
            lock (m_lock)
                using (SqliteCommand cmd = Cmd(sql, namesAndValues))
                    return cmd.ExecuteNonQuery();
        }

        private object Scalar(string sql, params object[] namesAndValues)
        {
            lock (m_lock)
                using (SqliteCommand cmd = Cmd(sql, namesAndValues))
                    return cmd.ExecuteScalar();
        }

        /// <summary>Runs an INSERT and returns the rowid it gave.</summary>
        private int Insert(string sql, params object[] namesAndValues)
        {
            lock (m_lock)
            {
                Exec(sql, namesAndValues);
                return Convert.ToInt32(Scalar("SELECT last_insert_rowid()"));
            }
        }

        private List<TRow> Query<TRow>(string sql, Func<IDataRecord, TRow> map, params object[] namesAndValues)
        {
            var list = new List<TRow>();
            lock (m_lock)
                using (SqliteCommand cmd = Cmd(sql, namesAndValues))
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read()) list.Add(map(r));
            return list;
        }

        private TRow QueryOne<TRow>(string sql, Func<IDataRecord, TRow> map, params object[] namesAndValues) where TRow : class
        {
            List<TRow> list = Query(sql, map, namesAndValues);
            return list.Count > 0 ? list[0] : null;
        }

        private static string S(object o) { return o == null || o is DBNull ? null : Convert.ToString(o, Inv); }
        private static int I(object o) { return o == null || o is DBNull ? 0 : Convert.ToInt32(o, Inv); }
        private static int? NI(object o) { return o == null || o is DBNull ? (int?)null : Convert.ToInt32(o, Inv); }
        private static decimal? ND(object o) { return o == null || o is DBNull ? (decimal?)null : decimal.Parse(S(o), NumberStyles.Float, Inv); }
        private static bool Bo(object o) { return I(o) != 0; }
        private static byte[] B(object o) { return o as byte[]; }
        private static Guid G(object o) { return o is Guid ? (Guid)o : (o == null || o is DBNull ? Guid.Empty : new Guid(S(o))); }
        private static DateTime D(object o)
        {
            if (o is DateTime) return (DateTime)o;
            return o == null || o is DBNull ? DateTime.MinValue : DateTime.Parse(S(o), Inv, DateTimeStyles.RoundtripKind);
        }
        #endregion

        #region devices and routes
        private static xdevices MapDevice(IDataRecord r)
        {
            return new xdevices
            {
                device_id = I(r["device_id"]),
                device_uid = G(r["device_uid"]),
                device_parent_uid = G(r["device_parent_uid"]),
                device_name = S(r["device_name"]),
                device_description = S(r["device_description"]),
                device_type = I(r["device_type"])
            };
        }

        public List<xdevices> ReadDevices()
        {
            return Query("SELECT * FROM xdevices ORDER BY device_id", MapDevice);
        }

        public List<xdevices> ReadDevices(int type)
        {
            return Query("SELECT * FROM xdevices WHERE device_type = @type ORDER BY device_id", MapDevice, "@type", type);
        }

        public xdevices ReadDevice(Guid deviceUid)
        {
            return QueryOne("SELECT * FROM xdevices WHERE device_uid = @uid LIMIT 1", MapDevice, "@uid", deviceUid);
        }

        /// <summary>Stores the device and sets its device_id.</summary>
        public void InsertDevice(xdevices d)
        {
            d.device_id = Insert("INSERT INTO xdevices (device_uid, device_parent_uid, device_name, device_description, device_type) VALUES (@uid, @parent, @name, @desc, @type)",
                "@uid", d.device_uid, "@parent", d.device_parent_uid, "@name", d.device_name, "@desc", d.device_description, "@type", d.device_type);
        }

        /// <summary>Number of stored orders whose source is the device.</summary>
        public int CountOrders(Guid deviceUid)
        {
            return Convert.ToInt32(Scalar("SELECT count(*) FROM xorders WHERE source_device_uid = @uid", "@uid", deviceUid));
        }

        /// <summary>Number of stored results whose source is the device.</summary>
        public int CountResults(Guid deviceUid)
        {
            return Convert.ToInt32(Scalar("SELECT count(*) FROM xresult WHERE source_device_uid = @uid", "@uid", deviceUid));
        }

        public List<xroutes> ReadEmrRoutes()
        {
            return Query("SELECT * FROM xroutes ORDER BY rowid", r => new xroutes
            {
                enabled = Bo(r["enabled"]),
                dst_xEngine_uid = G(r["dst_xEngine_uid"]),
                dst_device_uid = G(r["dst_device_uid"])
            });
        }

        public void InsertEmrRoute(xroutes route)
        {
            Exec("INSERT INTO xroutes (enabled, dst_xEngine_uid, dst_device_uid) VALUES (@en, @eng, @dev)",
                "@en", route.enabled, "@eng", route.dst_xEngine_uid, "@dev", route.dst_device_uid);
        }
        #endregion

        #region params and users
        /// <summary>The key/value rows stored for one owner (empty when none).</summary>
        public xParamDictionary ReadParams(string owner)
        {
            var dict = new xParamDictionary();
            foreach (var kv in Query("SELECT param_key, param_value FROM Params WHERE param_owner = @owner ORDER BY rowid",
                r => new KeyValuePair<string, string>(S(r["param_key"]), S(r["param_value"])), "@owner", owner))
                dict[kv.Key] = kv.Value;
            return dict;
        }

        /// <summary>Writes every key of the dictionary for the owner, replacing stored values of the same keys.</summary>
        public void InsertOrReplaceParams(xParamDictionary dict, string owner)
        {
            lock (m_lock)
            {
                using (SqliteTransaction tx = m_conn.BeginTransaction())
                {
                    foreach (KeyValuePair<string, string> kv in dict)
                    {
                        using (SqliteCommand cmd = Cmd("INSERT OR REPLACE INTO Params (param_owner, param_key, param_value) VALUES (@owner, @key, @value)",
                            "@owner", owner, "@key", kv.Key, "@value", kv.Value))
                        {
                            cmd.Transaction = tx;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tx.Commit();
                }
            }
        }

        /// <summary>The users whose id and password both match (exact, case-sensitive).</summary>
        public List<xuser> ReadUsers(string id, string pw)
        {
            return Query("SELECT * FROM xuser WHERE user_id = @id AND user_password = @pw", r => new xuser
            {
                user_code = S(r["user_code"]),
                user_fname = S(r["user_fname"]),
                user_lname = S(r["user_lname"])
            }, "@id", id, "@pw", pw);
        }
        #endregion

        #region physicians and patients
        private static xphysicians MapPhysician(IDataRecord r)
        {
            return new xphysicians
            {
                physician_id = I(r["physician_id"]),
                enabled = Bo(r["enabled"]),
                physician_code = S(r["physician_code"]),
                physician_upin = S(r["physician_upin"]),
                physician_fname = S(r["physician_fname"]),
                physician_lname = S(r["physician_lname"]),
                physician_mname = S(r["physician_mname"]) ?? string.Empty
            };
        }

        /// <summary>All physicians, or only the enabled ones when enabledOnly is true.</summary>
        public List<xphysicians> ReadPhysicians(bool enabledOnly)
        {
            string where = enabledOnly ? " WHERE enabled = 1" : "";
            return Query("SELECT * FROM xphysicians" + where + " ORDER BY physician_id", MapPhysician);
        }

        public xphysicians ReadPhysician(int id)
        {
            return QueryOne("SELECT * FROM xphysicians WHERE physician_id = @id", MapPhysician, "@id", id);
        }

        /// <summary>Stores the physician and returns the new physician_id.</summary>
        public int InsertPhysician(xphysicians p)
        {
            return Insert("INSERT INTO xphysicians (enabled, physician_code, physician_upin, physician_fname, physician_lname, physician_mname) VALUES (@en, @code, @upin, @fname, @lname, @mname)",
                "@en", p.enabled, "@code", p.physician_code, "@upin", p.physician_upin, "@fname", p.physician_fname, "@lname", p.physician_lname, "@mname", p.physician_mname);
        }

        public void UpdatePhysician(xphysicians p)
        {
            Exec("UPDATE xphysicians SET enabled = @en, physician_code = @code, physician_upin = @upin, physician_fname = @fname, physician_lname = @lname, physician_mname = @mname WHERE physician_id = @id",
                "@en", p.enabled, "@code", p.physician_code, "@upin", p.physician_upin, "@fname", p.physician_fname, "@lname", p.physician_lname, "@mname", p.physician_mname, "@id", p.physician_id);
        }

        /// <summary>The patient with this MRN, or null.</summary>
        public xpatient ReadPatient(string mrn)
        {
            return QueryOne("SELECT * FROM xpatient WHERE patient_mrn = @mrn ORDER BY patient_id LIMIT 1", r => new xpatient
            {
                patient_id = I(r["patient_id"]),
                patient_mrn = S(r["patient_mrn"]),
                patient_fname = S(r["patient_fname"]),
                patient_lname = S(r["patient_lname"]),
                patient_initial = S(r["patient_initial"]),
                patient_sex = S(r["patient_sex"]),
                patient_ssn = S(r["patient_ssn"]),
                patient_maiden = S(r["patient_maiden"]),
                patient_dob = D(r["patient_dob"])
            }, "@mrn", mrn);
        }

        /// <summary>Stores the patient and sets its patient_id.</summary>
        public void InsertPatient(xpatient p)
        {
            p.patient_id = Insert("INSERT INTO xpatient (patient_mrn, patient_fname, patient_lname, patient_initial, patient_sex, patient_ssn, patient_maiden, patient_dob) VALUES (@mrn, @fname, @lname, @init, @sex, @ssn, @maiden, @dob)",
                "@mrn", p.patient_mrn, "@fname", p.patient_fname, "@lname", p.patient_lname, "@init", p.patient_initial, "@sex", p.patient_sex,
                "@ssn", p.patient_ssn, "@maiden", p.patient_maiden, "@dob", p.patient_dob);
        }
        #endregion

        #region results and orders
        private static xresult MapResult(IDataRecord r)
        {
            return new xresult { uid = G(r["uid"]), source_device_uid = G(r["source_device_uid"]), timestamp = D(r["timestamp"]), blob = B(r["blob"]) };
        }

        private static xorders MapOrder(IDataRecord r)
        {
            return new xorders { uid = G(r["uid"]), source_device_uid = G(r["source_device_uid"]), timestamp = D(r["timestamp"]), blob = B(r["blob"]) };
        }

        /// <summary>All stored results, oldest first.</summary>
        public List<xresult> ReadResults()
        {
            return Query("SELECT * FROM xresult ORDER BY timestamp, rowid", MapResult);
        }

        public void InsertResult(xresult res)
        {
            Exec("INSERT INTO xresult (uid, source_device_uid, timestamp, blob) VALUES (@uid, @src, @ts, @blob)",
                "@uid", res.uid, "@src", res.source_device_uid, "@ts", res.timestamp, "@blob", res.blob);
        }

        public void DeleteResult(xresult res)
        {
            Exec("DELETE FROM xresult WHERE uid = @uid", "@uid", res.uid);
        }

        /// <summary>All stored orders, oldest first.</summary>
        public List<xorders> ReadOrders()
        {
            return Query("SELECT * FROM xorders ORDER BY timestamp, rowid", MapOrder);
        }

        /// <summary>The order whose uid is this text, or null.</summary>
        public xorders ReadOrder(string uid)
        {
            Guid g;
            if (!Guid.TryParse(uid, out g)) return null;
            return QueryOne("SELECT * FROM xorders WHERE uid = @uid", MapOrder, "@uid", g);
        }

        public void InsertOrder(xorders order)
        {
            Exec("INSERT INTO xorders (uid, source_device_uid, timestamp, blob) VALUES (@uid, @src, @ts, @blob)",
                "@uid", order.uid, "@src", order.source_device_uid, "@ts", order.timestamp, "@blob", order.blob);
        }

        public void DeleteOrder(xorders order)
        {
            Exec("DELETE FROM xorders WHERE uid = @uid", "@uid", order.uid);
        }
        #endregion

        #region order data (one row per ordered test; a row is known by order_uid and order_itc)
        private static xOrderData MapOrderData(IDataRecord r)
        {
            return new xOrderData
            {
                order_uid = G(r["order_uid"]),
                order_itc = S(r["order_itc"]),
                order_patientid = I(r["order_patientid"]),
                order_sampleid = S(r["order_sampleid"]),
                order_status = S(r["order_status"])
            };
        }

        /// <summary>The rows of one order.</summary>
        public List<xOrderData> ReadOrderData(Guid orderUid)
        {
            return Query("SELECT * FROM xOrderData WHERE order_uid = @uid ORDER BY rowid", MapOrderData, "@uid", orderUid);
        }

        /// <summary>The rows with this status whose order_itc equals the code (empty list when none).</summary>
        public List<xOrderData> ReadOrderData(string status, string itc)
        {
            return Query("SELECT * FROM xOrderData WHERE order_status = @status AND order_itc = @itc ORDER BY rowid", MapOrderData,
                "@status", status, "@itc", itc);
        }

        public void InsertOrderData(xOrderData od)
        {
            Exec("INSERT INTO xOrderData (order_uid, order_itc, order_patientid, order_sampleid, order_status) VALUES (@uid, @itc, @pid, @sid, @status)",
                "@uid", od.order_uid, "@itc", od.order_itc, "@pid", od.order_patientid, "@sid", od.order_sampleid, "@status", od.order_status);
        }

        public void UpdateOrderData(xOrderData od)
        {
            Exec("UPDATE xOrderData SET order_patientid = @pid, order_sampleid = @sid, order_status = @status WHERE order_uid = @uid AND order_itc = @itc",
                "@pid", od.order_patientid, "@sid", od.order_sampleid, "@status", od.order_status, "@uid", od.order_uid, "@itc", od.order_itc);
        }

        public void DeleteOrderData(xOrderData od)
        {
            Exec("DELETE FROM xOrderData WHERE order_uid = @uid AND order_itc = @itc", "@uid", od.order_uid, "@itc", od.order_itc);
        }
        #endregion

        #region output log (a row is known by log_msg_Uid and log_device_Uid)
        private static xoutlog MapOutLog(IDataRecord r)
        {
            return new xoutlog
            {
                timestamp = D(r["timestamp"]),
                log_description = S(r["log_description"]),
                log_device_Uid = G(r["log_device_Uid"]),
                log_msg_Uid = G(r["log_msg_Uid"]),
                log_status = I(r["log_status"]),
                log_blob = B(r["log_blob"])
            };
        }

        /// <summary>
        /// Stores a log row. The callers pass 100 as the second argument; nothing in the code shows what it
        /// limits, so it is accepted and ignored.
        /// </summary>
        public void InsertOutputLog(xoutlog log, int limit)
        {
            Exec("INSERT INTO xoutlog (timestamp, log_description, log_device_Uid, log_msg_Uid, log_status, log_blob) VALUES (@ts, @desc, @dev, @msg, @status, @blob)",
                "@ts", log.timestamp, "@desc", log.log_description, "@dev", log.log_device_Uid, "@msg", log.log_msg_Uid, "@status", log.log_status, "@blob", log.log_blob);
        }

        /// <summary>The (first) row logged for this message uid, or null.</summary>
        public xoutlog ReadOutputLog(Guid msgUid)
        {
            return QueryOne("SELECT * FROM xoutlog WHERE log_msg_Uid = @msg ORDER BY rowid LIMIT 1", MapOutLog, "@msg", msgUid);
        }

        /// <summary>All log rows, newest first.</summary>
        public List<xoutlog> ReadOutputLogs()
        {
            return Query("SELECT * FROM xoutlog ORDER BY timestamp DESC, rowid DESC", MapOutLog);
        }

        public void UpdateOutputLog(xoutlog log)
        {
            Exec("UPDATE xoutlog SET timestamp = @ts, log_description = @desc, log_status = @status, log_blob = @blob WHERE log_msg_Uid = @msg AND log_device_Uid = @dev",
                "@ts", log.timestamp, "@desc", log.log_description, "@status", log.log_status, "@blob", log.log_blob, "@msg", log.log_msg_Uid, "@dev", log.log_device_Uid);
        }
        #endregion

        #region tests, result definitions and their links
        private static xSysTests MapTest(IDataRecord r)
        {
            return new xSysTests { ts_code = S(r["ts_code"]), ts_name = S(r["ts_name"]), ts_hostitc = S(r["ts_hostitc"]) };
        }

        public List<xSysTests> ReadSysTests()
        {
            return Query("SELECT * FROM xSysTests ORDER BY rowid", MapTest);
        }

        public xSysTests ReadSysTest(string tsCode)
        {
            return QueryOne("SELECT * FROM xSysTests WHERE ts_code = @code", MapTest, "@code", tsCode);
        }

        /// <summary>The test whose host code (ts_hostitc) is this, or null.</summary>
        public xSysTests ReadSysTestByITC(string hostCode)
        {
            return QueryOne("SELECT * FROM xSysTests WHERE ts_hostitc = @code ORDER BY rowid LIMIT 1", MapTest, "@code", hostCode);
        }

        public void InsertSysTest(xSysTests t)
        {
            Exec("INSERT INTO xSysTests (ts_code, ts_name, ts_hostitc) VALUES (@code, @name, @host)",
                "@code", t.ts_code, "@name", t.ts_name, "@host", t.ts_hostitc);
        }

        public void UpdateSysTest(xSysTests t)
        {
            Exec("UPDATE xSysTests SET ts_name = @name, ts_hostitc = @host WHERE ts_code = @code",
                "@code", t.ts_code, "@name", t.ts_name, "@host", t.ts_hostitc);
        }

        private static xSysResults MapSysResult(IDataRecord r)
        {
            return new xSysResults
            {
                rs_id = I(r["rs_id"]),
                rs_code = S(r["rs_code"]),
                rs_name = S(r["rs_name"]),
                rs_units = S(r["rs_units"]),
                rs_alpharangetext = S(r["rs_alpharangetext"]),
                rs_hostirc = S(r["rs_hostirc"]),
                rs_dp = I(r["rs_dp"]),
                rs_hostorder = I(r["rs_hostorder"]),
                rs_type = I(r["rs_type"])
            };
        }

        public List<xSysResults> ReadSysResults()
        {
            return Query("SELECT * FROM xSysResults ORDER BY rs_id", MapSysResult);
        }

        public xSysResults ReadSysResult(int rsId)
        {
            return QueryOne("SELECT * FROM xSysResults WHERE rs_id = @id", MapSysResult, "@id", rsId);
        }

        public xSysResults ReadSysResult(string rsCode)
        {
            return QueryOne("SELECT * FROM xSysResults WHERE rs_code = @code ORDER BY rs_id LIMIT 1", MapSysResult, "@code", rsCode);
        }

        /// <summary>Stores the result definition and returns the new rs_id.</summary>
        public int InsertSysResult(xSysResults rs)
        {
            return Insert("INSERT INTO xSysResults (rs_code, rs_name, rs_units, rs_alpharangetext, rs_hostirc, rs_dp, rs_hostorder, rs_type) VALUES (@code, @name, @units, @alpha, @host, @dp, @order, @type)",
                "@code", rs.rs_code, "@name", rs.rs_name, "@units", rs.rs_units, "@alpha", rs.rs_alpharangetext, "@host", rs.rs_hostirc,
                "@dp", rs.rs_dp, "@order", rs.rs_hostorder, "@type", rs.rs_type);
        }

        public void UpdateSysResult(xSysResults rs)
        {
            Exec("UPDATE xSysResults SET rs_code = @code, rs_name = @name, rs_units = @units, rs_alpharangetext = @alpha, rs_hostirc = @host, rs_dp = @dp, rs_hostorder = @order, rs_type = @type WHERE rs_id = @id",
                "@code", rs.rs_code, "@name", rs.rs_name, "@units", rs.rs_units, "@alpha", rs.rs_alpharangetext, "@host", rs.rs_hostirc,
                "@dp", rs.rs_dp, "@order", rs.rs_hostorder, "@type", rs.rs_type, "@id", rs.rs_id);
        }

        public List<xSysTestToResult> ReadTestToResults(string tsCode)
        {
            return Query("SELECT * FROM xSysTestToResult WHERE tr_tscode = @code ORDER BY rowid",
                r => new xSysTestToResult { tr_tscode = S(r["tr_tscode"]), tr_rscode = S(r["tr_rscode"]) }, "@code", tsCode);
        }

        public void InsertSysTestToResult(xSysTestToResult tr)
        {
            Exec("INSERT INTO xSysTestToResult (tr_tscode, tr_rscode) VALUES (@ts, @rs)", "@ts", tr.tr_tscode, "@rs", tr.tr_rscode);
        }

        /// <summary>Deletes the one link given (the name is plural, the argument is one link).</summary>
        public void DeleteSysTestToResults(xSysTestToResult tr)
        {
            Exec("DELETE FROM xSysTestToResult WHERE tr_tscode = @ts AND tr_rscode = @rs", "@ts", tr.tr_tscode, "@rs", tr.tr_rscode);
        }
        #endregion

        #region instrument test codes (ITC) and result codes (IRC)
        private static xSysITC MapITC(IDataRecord r)
        {
            return new xSysITC { itc_id = I(r["itc_id"]), itc_inst = I(r["itc_inst"]), itc_itc = S(r["itc_itc"]), itc_tcode = S(r["itc_tcode"]) };
        }

        /// <summary>The test codes of one instrument (device_id).</summary>
        public List<xSysITC> readITCS(int deviceId)
        {
            return Query("SELECT * FROM xSysITC WHERE itc_inst = @dev ORDER BY itc_id", MapITC, "@dev", deviceId);
        }

        /// <summary>The mapping of an instrument's own test code on that instrument, or null.</summary>
        public xSysITC ReadITCByITC(string instCode, int devId)
        {
            return QueryOne("SELECT * FROM xSysITC WHERE itc_itc = @code AND itc_inst = @dev ORDER BY itc_id LIMIT 1", MapITC, "@code", instCode, "@dev", devId);
        }

        /// <summary>The mapping of a system test code on an instrument, or null.</summary>
        public xSysITC ReadITCByTcode(string tsCode, int devId)
        {
            return QueryOne("SELECT * FROM xSysITC WHERE itc_tcode = @code AND itc_inst = @dev ORDER BY itc_id LIMIT 1", MapITC, "@code", tsCode, "@dev", devId);
        }

        /// <summary>Inserts when itc_id is -1 or 0 (and sets itc_id), else updates that row.</summary>
        public void InsertOrUpdateITC(xSysITC itc)
        {
            if (itc.itc_id <= 0)
                itc.itc_id = Insert("INSERT INTO xSysITC (itc_inst, itc_itc, itc_tcode) VALUES (@inst, @itc, @tcode)",
                    "@inst", itc.itc_inst, "@itc", itc.itc_itc, "@tcode", itc.itc_tcode);
            else
                Exec("UPDATE xSysITC SET itc_inst = @inst, itc_itc = @itc, itc_tcode = @tcode WHERE itc_id = @id",
                    "@inst", itc.itc_inst, "@itc", itc.itc_itc, "@tcode", itc.itc_tcode, "@id", itc.itc_id);
        }

        private static xSysIRC MapIRC(IDataRecord r)
        {
            return new xSysIRC { irc_id = I(r["irc_id"]), irc_inst = I(r["irc_inst"]), irc_irc = S(r["irc_irc"]), irc_rcode = S(r["irc_rcode"]) };
        }

        /// <summary>The mapping of an instrument's own result code on that instrument, or null.</summary>
        public xSysIRC ReadIRCByIRC(string instCode, int devId)
        {
            return QueryOne("SELECT * FROM xSysIRC WHERE irc_irc = @code AND irc_inst = @dev ORDER BY irc_id LIMIT 1", MapIRC, "@code", instCode, "@dev", devId);
        }

        /// <summary>The mapping of a system result code on an instrument, or null.</summary>
        public xSysIRC ReadIRCByRcode(string rsCode, int devId)
        {
            return QueryOne("SELECT * FROM xSysIRC WHERE irc_rcode = @code AND irc_inst = @dev ORDER BY irc_id LIMIT 1", MapIRC, "@code", rsCode, "@dev", devId);
        }

        /// <summary>Inserts when irc_id is -1 or 0 (and sets irc_id), else updates that row.</summary>
        public void InsertOrUpdateIRC(xSysIRC irc)
        {
            if (irc.irc_id <= 0)
                irc.irc_id = Insert("INSERT INTO xSysIRC (irc_inst, irc_irc, irc_rcode) VALUES (@inst, @irc, @rcode)",
                    "@inst", irc.irc_inst, "@irc", irc.irc_irc, "@rcode", irc.irc_rcode);
            else
                Exec("UPDATE xSysIRC SET irc_inst = @inst, irc_irc = @irc, irc_rcode = @rcode WHERE irc_id = @id",
                    "@inst", irc.irc_inst, "@irc", irc.irc_irc, "@rcode", irc.irc_rcode, "@id", irc.irc_id);
        }
        #endregion

        #region reference ranges
        public List<xRefRngNum> ReadRefRngNum(int rsId)
        {
            return Query("SELECT * FROM xRefRngNum WHERE rr_rsid = @rs ORDER BY rr_id", r => new xRefRngNum
            {
                rr_id = I(r["rr_id"]),
                rr_rsid = I(r["rr_rsid"]),
                rr_sex = S(r["rr_sex"]),
                rr_agelow = NI(r["rr_agelow"]),
                rr_agehigh = NI(r["rr_agehigh"]),
                rr_low = ND(r["rr_low"]),
                rr_high = ND(r["rr_high"]),
                rr_criticallow = ND(r["rr_criticallow"]),
                rr_criticalhigh = ND(r["rr_criticalhigh"])
            }, "@rs", rsId);
        }

        /// <summary>Stores the range and returns the new rr_id.</summary>
        public int InsertRefRngNum(xRefRngNum rr)
        {
            return Insert("INSERT INTO xRefRngNum (rr_rsid, rr_sex, rr_agelow, rr_agehigh, rr_low, rr_high, rr_criticallow, rr_criticalhigh) VALUES (@rs, @sex, @alow, @ahigh, @low, @high, @clow, @chigh)",
                "@rs", rr.rr_rsid, "@sex", rr.rr_sex, "@alow", rr.rr_agelow, "@ahigh", rr.rr_agehigh,
                "@low", rr.rr_low, "@high", rr.rr_high, "@clow", rr.rr_criticallow, "@chigh", rr.rr_criticalhigh);
        }

        public void UpdateRefRngNum(xRefRngNum rr)
        {
            Exec("UPDATE xRefRngNum SET rr_rsid = @rs, rr_sex = @sex, rr_agelow = @alow, rr_agehigh = @ahigh, rr_low = @low, rr_high = @high, rr_criticallow = @clow, rr_criticalhigh = @chigh WHERE rr_id = @id",
                "@rs", rr.rr_rsid, "@sex", rr.rr_sex, "@alow", rr.rr_agelow, "@ahigh", rr.rr_agehigh,
                "@low", rr.rr_low, "@high", rr.rr_high, "@clow", rr.rr_criticallow, "@chigh", rr.rr_criticalhigh, "@id", rr.rr_id);
        }

        /// <summary>Deletes the range with this rr_id.</summary>
        public void DeleteRefRngNum(xRefRngNum rr)
        {
            Exec("DELETE FROM xRefRngNum WHERE rr_id = @id", "@id", rr.rr_id);
        }

        public List<xRefRngAlpha> ReadRefRngAlphas(int rsId)
        {
            return Query("SELECT * FROM xRefRngAlpha WHERE ar_rsid = @rs ORDER BY rowid",
                r => new xRefRngAlpha { ar_rsid = I(r["ar_rsid"]), ar_value = S(r["ar_value"]), ar_flag = S(r["ar_flag"]) }, "@rs", rsId);
        }

        /// <summary>An alpha range has no id: the row of the same result and value gets the new flag, else a row is added.</summary>
        public void InsertOrUpdateRefRngAlpha(xRefRngAlpha ar)
        {
            lock (m_lock)
            {
                if (Exec("UPDATE xRefRngAlpha SET ar_flag = @flag WHERE ar_rsid = @rs AND ar_value = @value",
                        "@flag", ar.ar_flag, "@rs", ar.ar_rsid, "@value", ar.ar_value) == 0)
                    Exec("INSERT INTO xRefRngAlpha (ar_rsid, ar_value, ar_flag) VALUES (@rs, @value, @flag)",
                        "@rs", ar.ar_rsid, "@value", ar.ar_value, "@flag", ar.ar_flag);
            }
        }

        /// <summary>Deletes the alpha range of this result with this value.</summary>
        public void DeleteRefRngAlpha(xRefRngAlpha ar)
        {
            Exec("DELETE FROM xRefRngAlpha WHERE ar_rsid = @rs AND ar_value = @value", "@rs", ar.ar_rsid, "@value", ar.ar_value);
        }
        #endregion
    }
}
