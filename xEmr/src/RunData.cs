/*
 * Builds a summary of one instrument run from a stored result record. The record's blob is
 * unpacked into a results wire message, and that message's binary blob is parsed as ASTM storage.
 * The first patient and that patient's first order then supply the MRN, specimen ID and a one-line
 * display string. The source device is read from the configuration database for its ID and
 * parameters. CreateRunData never throws: a failure is logged or returns quietly, and any
 * properties set before the failure keep their values.
 */
using System;
using System.Linq;

using xEngine.Framework;

namespace xEmr
{
    public class RunData
    {
        public Guid uid { get; set; }
        public int deviceID { get; set; }
        public DateTime timestamp { get; set; }
        public string displayInfo { get; set; }
        public xAstmStorage storage { get; set; }
        public string mrn { get; set; }
        public string sampleId { get; set; }
        public xresult result_object { get; set; }
        public xParamDictionary inst_params { get; set; }

        public RunData()
        {

        }
        public void CreateRunData(xresult run_)
        {
            try
            {
                PacketBuffer pb = new PacketBuffer();
                pb.Write(run_.blob, run_.blob.Length);
                // get past message headers
                pb.ReadPosition += 5;

                // Get the wire message
                xwmResults resultMsg;
                // If the wire message does not deserialize, the method returns without logging and
                // without setting any property.
                if (!xWireMessageBase.Deserialize(pb, out resultMsg))
                {
                    return;
                }

                // Get the Astm Storage object
                xAstmStorage astmStorage = new xAstmStorage();
                if (!astmStorage.Deserialize(new PacketBuffer(resultMsg.BinaryBlob, false), true))
                {
                    Common.m_log.Error("Unable to parse ASTM Wire Message");
                    return;
                }

                // Only index 0 of the patients and orders is read below, so a run needs at least
                // one patient with at least one order.
                if (astmStorage.Header.Patients.Count < 1 || astmStorage.Header.Patients[0].Orders.Count < 1)
                {
                    return;
                }

                // These three properties are set before the device lookup. If that lookup throws,
                // they keep their values while uid, storage and result_object stay unset.
                timestamp = run_.timestamp;
                mrn = astmStorage.Header.Patients[0].f03_PracticeId;
                sampleId = astmStorage.Header.Patients[0].Orders[0].f03_SpecimenIds[0];

                xdevices instrument = ConfigDbBase<xEmrConfigDb>.Instance.ReadDevice(run_.source_device_uid);
                inst_params = ConfigDbBase<xEmrConfigDb>.Instance.ReadParams(instrument.device_name);
                deviceID = instrument.device_id;

                // Bulid header string for UI
                string mrnStr = "???";
                // An empty field is shown as a placeholder. For example, an empty practice ID
                // gives "MRN: ???", and an empty specimen ID gives "Specimen: ????".
                if (astmStorage.Header.Patients[0].f03_PracticeId != string.Empty)
                {
                    mrnStr = astmStorage.Header.Patients[0].f03_PracticeId;
                }

                string labid = "???";
                if (astmStorage.Header.Patients[0].f04_LabId != string.Empty)
                {
                    labid = astmStorage.Header.Patients[0].f04_LabId;
                }

                string specStr = "????";
                if (astmStorage.Header.Patients[0].Orders[0].f03_SpecimenIds[0] != string.Empty)
                {
                    specStr = astmStorage.Header.Patients[0].Orders[0].f03_SpecimenIds[0];
                }

                DateTime dt;
                // The report timestamp is turned into a string and parsed back; if it cannot be
                // parsed, the current local time is shown instead.
                if (!DateTime.TryParse(astmStorage.Header.Patients[0].Orders[0].f23_ResultsReportTimestamp.ToString(), out dt))
                {
                    dt = DateTime.Now;
                }

                displayInfo = "MRN: " + mrnStr + " Lab ID: " + labid + " Specimen: " + specStr + " Run D/TL " + Date_Time.DateTimeToString(dt) + " Instrument: " + instrument.device_description;

                // save data
                uid = resultMsg.MessageUid;
                // storage and result_object are assigned only after every earlier step has
                // succeeded.
                storage = astmStorage;
                result_object = run_;
            }
            catch (Exception x)
            {
                // The exception is logged as a tag, its message and its stack trace, and it is not
                // rethrown.
                Common.m_log.Error("RunData:");
                Common.m_log.Error(x.Message);
                Common.m_log.Error(x.StackTrace);
            }
        }
    }
}
