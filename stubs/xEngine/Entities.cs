// Working replacement for the missing xEngine framework: the rows of the configuration database (see ConfigDb.cs).
using System;

namespace xEngine.Framework
{
    /// <summary>A device registered by a connected xEngine (device_type 1 instrument, 4 order source, 5 host interface).</summary>
    public class xdevices
    {
        public int device_id { get; set; }
        public Guid device_uid { get; set; }
        public Guid device_parent_uid { get; set; }
        public string device_name { get; set; }
        public string device_description { get; set; }
        public int device_type { get; set; }
    }

    /// <summary>Where outbound messages go: one device of one xEngine.</summary>
    public class xroutes
    {
        public bool enabled { get; set; }
        public Guid dst_xEngine_uid { get; set; }
        public Guid dst_device_uid { get; set; }
    }

    /// <summary>A user who can log in (the id and password are columns of the table only).</summary>
    public class xuser
    {
        public string user_code { get; set; }
        public string user_fname { get; set; }
        public string user_lname { get; set; }
    }

    public class xpatient
    {
        public int patient_id { get; set; }
        public string patient_mrn { get; set; }
        public string patient_fname { get; set; }
        public string patient_lname { get; set; }
        public string patient_initial { get; set; }
        public string patient_sex { get; set; }
        public string patient_ssn { get; set; }
        public string patient_maiden { get; set; }
        public DateTime patient_dob { get; set; }
    }

    public class xphysicians
    {
        public int physician_id { get; set; }
        public bool enabled { get; set; }
        public string physician_code { get; set; }
        public string physician_upin { get; set; }
        public string physician_fname { get; set; }
        public string physician_lname { get; set; }
        /// <summary>Never null: the HL7 builder reads its Length.</summary>
        public string physician_mname { get; set; } = string.Empty;
    }

    /// <summary>A stored results message (blob = the serialized xwmResults) from one source device.</summary>
    public class xresult
    {
        public Guid uid { get; set; }
        public Guid source_device_uid { get; set; }
        public DateTime timestamp { get; set; }
        public byte[] blob { get; set; }
    }

    /// <summary>A stored order message (blob = the serialized xwmOrder) from one source device.</summary>
    public class xorders
    {
        public Guid uid { get; set; }
        public Guid source_device_uid { get; set; }
        public DateTime timestamp { get; set; }
        public byte[] blob { get; set; }
    }

    /// <summary>One ordered test of an order; order_status "O" open, "D" downloaded, "V" verified.</summary>
    public class xOrderData
    {
        public Guid order_uid { get; set; }
        public string order_itc { get; set; }
        public int order_patientid { get; set; }
        public string order_sampleid { get; set; }
        public string order_status { get; set; }
    }

    /// <summary>One outbound message; log_status 1 queued, 2 sent, 3 status report OK, 4 status report not OK.</summary>
    public class xoutlog
    {
        public DateTime timestamp { get; set; }
        public string log_description { get; set; }
        public Guid log_device_Uid { get; set; }
        public Guid log_msg_Uid { get; set; }
        public int log_status { get; set; }
        public byte[] log_blob { get; set; }
    }

    /// <summary>A system test; ts_hostitc is the host's code for it.</summary>
    public class xSysTests
    {
        public string ts_code { get; set; }
        public string ts_name { get; set; }
        public string ts_hostitc { get; set; }
    }

    /// <summary>A system result definition; rs_type 0 numeric, 1 alpha, -1 none; rs_id below 1 = not stored.</summary>
    public class xSysResults
    {
        public int rs_id { get; set; }
        public string rs_code { get; set; }
        public string rs_name { get; set; }
        public string rs_units { get; set; }
        public string rs_alpharangetext { get; set; }
        public string rs_hostirc { get; set; }
        public int rs_dp { get; set; }
        public int rs_hostorder { get; set; }
        public int rs_type { get; set; }
    }

    /// <summary>Links a test code to one of its result codes.</summary>
    public class xSysTestToResult
    {
        public string tr_tscode { get; set; }
        public string tr_rscode { get; set; }
    }

    /// <summary>An instrument's test code (itc_itc) for a system test code (itc_tcode) on device itc_inst.</summary>
    public class xSysITC
    {
        public int itc_id { get; set; }
        public int itc_inst { get; set; }
        public string itc_itc { get; set; }
        public string itc_tcode { get; set; }
    }

    /// <summary>An instrument's result code (irc_irc) for a system result code (irc_rcode) on device irc_inst.</summary>
    public class xSysIRC
    {
        public int irc_id { get; set; }
        public int irc_inst { get; set; }
        public string irc_irc { get; set; }
        public string irc_rcode { get; set; }
    }

    /// <summary>A numeric reference range of result rr_rsid; ages in hours; null = no bound.</summary>
    public class xRefRngNum
    {
        public int rr_id { get; set; }
        public int rr_rsid { get; set; }
        public string rr_sex { get; set; }
        public int? rr_agelow { get; set; }
        public int? rr_agehigh { get; set; }
        public decimal? rr_low { get; set; }
        public decimal? rr_high { get; set; }
        public decimal? rr_criticallow { get; set; }
        public decimal? rr_criticalhigh { get; set; }
    }

    /// <summary>An alpha reference value of result ar_rsid and the flag it gives.</summary>
    public class xRefRngAlpha
    {
        public int ar_rsid { get; set; }
        public string ar_value { get; set; }
        public string ar_flag { get; set; }
    }
}
