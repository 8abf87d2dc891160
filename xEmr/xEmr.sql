-- xEmr's database schema and first rows, run once on a new database (@EmrDesktopUI_Uid is a fresh GUID).
CREATE TABLE Info (info_key TEXT PRIMARY KEY, info_value TEXT);
CREATE TABLE Params (param_owner TEXT, param_key TEXT, param_value TEXT, PRIMARY KEY (param_owner, param_key));
CREATE TABLE xuser (user_id TEXT PRIMARY KEY, user_password TEXT, user_code TEXT, user_fname TEXT, user_lname TEXT);
CREATE TABLE xdevices (device_id INTEGER PRIMARY KEY AUTOINCREMENT, device_uid TEXT, device_parent_uid TEXT, device_name TEXT, device_description TEXT, device_type INTEGER);
CREATE TABLE xroutes (enabled INTEGER, dst_xEngine_uid TEXT, dst_device_uid TEXT);
CREATE TABLE xpatient (patient_id INTEGER PRIMARY KEY AUTOINCREMENT, patient_mrn TEXT, patient_fname TEXT, patient_lname TEXT, patient_initial TEXT, patient_sex TEXT, patient_ssn TEXT, patient_maiden TEXT, patient_dob TEXT);
CREATE TABLE xphysicians (physician_id INTEGER PRIMARY KEY AUTOINCREMENT, enabled INTEGER, physician_code TEXT, physician_upin TEXT, physician_fname TEXT, physician_lname TEXT, physician_mname TEXT);
CREATE TABLE xresult (uid TEXT PRIMARY KEY, source_device_uid TEXT, timestamp TEXT, blob BLOB);
CREATE TABLE xorders (uid TEXT PRIMARY KEY, source_device_uid TEXT, timestamp TEXT, blob BLOB);
CREATE TABLE xOrderData (order_uid TEXT, order_itc TEXT, order_patientid INTEGER, order_sampleid TEXT, order_status TEXT);
CREATE TABLE xoutlog (timestamp TEXT, log_description TEXT, log_device_Uid TEXT, log_msg_Uid TEXT, log_status INTEGER, log_blob BLOB);
CREATE TABLE xSysTests (ts_code TEXT PRIMARY KEY, ts_name TEXT, ts_hostitc TEXT);
CREATE TABLE xSysResults (rs_id INTEGER PRIMARY KEY AUTOINCREMENT, rs_code TEXT, rs_name TEXT, rs_units TEXT, rs_alpharangetext TEXT, rs_hostirc TEXT, rs_dp INTEGER, rs_hostorder INTEGER, rs_type INTEGER);
CREATE TABLE xSysTestToResult (tr_tscode TEXT, tr_rscode TEXT);
CREATE TABLE xSysITC (itc_id INTEGER PRIMARY KEY AUTOINCREMENT, itc_inst INTEGER, itc_itc TEXT, itc_tcode TEXT);
CREATE TABLE xSysIRC (irc_id INTEGER PRIMARY KEY AUTOINCREMENT, irc_inst INTEGER, irc_irc TEXT, irc_rcode TEXT);
CREATE TABLE xRefRngNum (rr_id INTEGER PRIMARY KEY AUTOINCREMENT, rr_rsid INTEGER, rr_sex TEXT, rr_agelow INTEGER, rr_agehigh INTEGER, rr_low TEXT, rr_high TEXT, rr_criticallow TEXT, rr_criticalhigh TEXT);
CREATE TABLE xRefRngAlpha (ar_rsid INTEGER, ar_value TEXT, ar_flag TEXT);

INSERT INTO Info (info_key, info_value) VALUES ('xEmrModel', 'xEmr');
INSERT INTO Info (info_key, info_value) VALUES ('xemr_version', '1.0');
INSERT INTO Info (info_key, info_value) VALUES ('EmrDesktopUI_Uid', @EmrDesktopUI_Uid);
INSERT INTO xuser (user_id, user_password, user_code, user_fname, user_lname) VALUES ('admin', 'admin', 'admin', 'Admin', 'Admin');
