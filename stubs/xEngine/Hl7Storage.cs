// Working replacement for the missing xEngine framework: HL7 v2 message storage (object model, parser, writer).
// The delimited-record helpers at the end of this file (xDelims, xRecord, xComposite) are shared with AstmStorage.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace xEngine.Framework
{
    /// <summary>
    /// One HL7 v2 message (| ^ ~ \ &amp;, segments ended by '\r'). Tree: MSH = Header; PID = a patient;
    /// PV1 and ORC under the current patient; OBR under the current ORC, or under the patient when no ORC
    /// came before it; OBX under the current OBR; NTE under the current OBX. Other segments are skipped.
    /// </summary>
    public class xHL7Storage
    {
        public xHL7Storage() { Header = new xHL7Header(this); RecordDelimiter1 = '\n'; }

        public xHL7Header Header { get; set; }

        /// <summary>A second segment terminator used when parsing ('\r' always ends a segment).</summary>
        public char RecordDelimiter1 { get; set; }

        /// <summary>Parses the text from pb.ReadPosition to pb.Length. False when there is no MSH or the text is unreadable.</summary>
        public bool Deserialize(PacketBuffer pb, bool flag)
        {
            try
            {
                string text = pb.GetRangeCopyAsString(pb.ReadPosition, pb.Length - pb.ReadPosition);
                xDelims d = null;
                xHL7Header header = null;
                xHL7Patient pat = null;
                xHL7CommonOrderSegment orc = null;
                xHL7ObservationRequest obr = null;
                xHL7Result obx = null;
                foreach (string seg in text.Split('\r', RecordDelimiter1))
                {
                    string line = seg.Trim('\x0b', '\x1c', '\n', '\uFEFF');
                    if (line.Length < 3) continue;
                    if (header == null)
                    {
                        if (!line.StartsWith("MSH") || line.Length < 4) continue;   // nothing counts before the MSH
                        d = xDelims.FromMsh(line);
                        header = new xHL7Header(this);
                        header.Read(new xRecord(d, line, 1));
                        continue;
                    }
                    xRecord r = new xRecord(d, line, 0);
                    switch (r.Id)
                    {
                        case "PID":
                            pat = new xHL7Patient(this); pat.Read(r); header.Patients.Add(pat);
                            orc = null; obr = null; obx = null;
                            break;
                        case "PV1":
                            if (pat != null) { pat.PV1 = new xHL7Visit(this); pat.PV1.Read(r); }
                            break;
                        case "ORC":
                            if (pat == null) break;
                            orc = new xHL7CommonOrderSegment(this); orc.Read(r); pat.ORC.Add(orc);
                            obr = null; obx = null;
                            break;
                        case "OBR":
                            if (pat == null) break;
                            obr = new xHL7ObservationRequest(this); obr.Read(r);
                            if (orc != null) orc.OBR.Add(obr); else pat.OBR.Add(obr);
                            obx = null;
                            break;
                        case "OBX":
                            if (obr == null) break;
                            obx = new xHL7Result(this); obx.Read(r); obr.OBX.Add(obx);
                            break;
                        case "NTE":
                            if (obx == null) break;
                            xHL7Comment nte = new xHL7Comment(this); nte.Read(r); obx.NTE.Add(nte);
                            break;
                    }
                }
                if (header == null) return false;
                Header = header;
                pb.ReadPosition = pb.Length;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Appends the message as text: MSH, then per patient PID, PV1, the OBRs without ORC, then each ORC with its OBR/OBX/NTE.</summary>
        public void Serialize(PacketBuffer pb)
        {
            if (Header == null) return;
            xDelims d = xDelims.HL7;
            StringBuilder sb = new StringBuilder();
            Action<xRecord> add = r => sb.Append(r.ToString()).Append('\r');
            Action<xHL7ObservationRequest> addObr = obr =>
            {
                add(obr.Write(d));
                foreach (xHL7Result obx in xRecord.Each(obr.OBX))
                {
                    add(obx.Write(d));
                    foreach (xHL7Comment nte in xRecord.Each(obx.NTE)) add(nte.Write(d));
                }
            };
            add(Header.Write(d));
            foreach (xHL7Patient p in xRecord.Each(Header.Patients))
            {
                add(p.Write(d));
                if (p.PV1 != null) add(p.PV1.Write(d));
                foreach (xHL7ObservationRequest obr in xRecord.Each(p.OBR)) addObr(obr);
                foreach (xHL7CommonOrderSegment orc in xRecord.Each(p.ORC))
                {
                    add(orc.Write(d));
                    foreach (xHL7ObservationRequest obr in xRecord.Each(orc.OBR)) addObr(obr);
                }
            }
            pb.Write(PacketEncoding.GetBytes(sb.ToString()));
        }
    }

    /// <summary>MSH segment (MSH-1 is the field separator, so f03 is the first field after the encoding characters).</summary>
    public class xHL7Header
    {
        public xHL7Header() { }
        public xHL7Header(xHL7Storage storage) : this() { }

        public xHL7DH f03_SendingApplication { get; set; } = new xHL7DH();
        public xHL7DH f04_SendingFacility { get; set; } = new xHL7DH();
        public xHL7DH f05_ReceivingApplication { get; set; } = new xHL7DH();
        public xHL7DH f06_ReceivingFacility { get; set; } = new xHL7DH();
        public DateTime f07_Timestamp { get; set; }
        /// <summary>Kept as raw text with its components, e.g. "ORU^R01".</summary>
        public string f09_MessageType { get; set; } = "";
        public string f10_MessageControlId { get; set; } = "";
        public string f11_ProcessingId { get; set; } = "";
        public string f12_VersionId { get; set; } = "";
        public string f15_AcceptAckType { get; set; } = "";
        public string f16_ApplicationAckType { get; set; } = "";
        public List<xHL7Patient> Patients { get; set; } = new List<xHL7Patient>();

        internal void Read(xRecord r)
        {
            f03_SendingApplication = r.Obj<xHL7DH>(3); f04_SendingFacility = r.Obj<xHL7DH>(4);
            f05_ReceivingApplication = r.Obj<xHL7DH>(5); f06_ReceivingFacility = r.Obj<xHL7DH>(6);
            f07_Timestamp = r.Date(7); f09_MessageType = r.Raw(9); f10_MessageControlId = r.Str(10);
            f11_ProcessingId = r.Str(11); f12_VersionId = r.Str(12); f15_AcceptAckType = r.Str(15); f16_ApplicationAckType = r.Str(16);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "MSH", 1).Raw(2, d.EncodingCharacters)
                .Obj(3, f03_SendingApplication).Obj(4, f04_SendingFacility).Obj(5, f05_ReceivingApplication).Obj(6, f06_ReceivingFacility)
                .Date(7, f07_Timestamp).Raw(9, f09_MessageType).Str(10, f10_MessageControlId).Str(11, f11_ProcessingId)
                .Str(12, f12_VersionId).Str(15, f15_AcceptAckType).Str(16, f16_ApplicationAckType);
        }
    }

    /// <summary>PID segment with what hangs under it.</summary>
    public class xHL7Patient
    {
        public xHL7Patient() { }
        public xHL7Patient(xHL7Storage storage) : this() { }

        public int f01_SequenceNr { get; set; }
        public string f02_PatientIdExternal { get; set; } = "";
        public string f03_PatientIdInternal { get; set; } = "";
        public xHL7PatientInfo f05_Patient { get; set; } = new xHL7PatientInfo();
        public xHL7PatientInfo f06_MothersMaiden { get; set; } = new xHL7PatientInfo();
        /// <summary>DateTimeOffset.MinValue when missing.</summary>
        public DateTimeOffset f07_DOB { get; set; } = DateTimeOffset.MinValue;
        public string f08_sex { get; set; } = "";
        public xHL7AddressInfo f11_Address { get; set; } = new xHL7AddressInfo();
        public string f19_SSN { get; set; } = "";
        /// <summary>Null when the message has no PV1 for this patient.</summary>
        public xHL7Visit PV1 { get; set; }
        public List<xHL7CommonOrderSegment> ORC { get; set; } = new List<xHL7CommonOrderSegment>();
        /// <summary>OBR segments that came before any ORC of this patient.</summary>
        public List<xHL7ObservationRequest> OBR { get; set; } = new List<xHL7ObservationRequest>();

        internal void Read(xRecord r)
        {
            f01_SequenceNr = r.Int(1); f02_PatientIdExternal = r.Str(2); f03_PatientIdInternal = r.Str(3);
            f05_Patient = r.Obj<xHL7PatientInfo>(5); f06_MothersMaiden = r.Obj<xHL7PatientInfo>(6);
            f07_DOB = xRecord.ToOffset(r.Date(7)); f08_sex = r.Str(8); f11_Address = r.Obj<xHL7AddressInfo>(11); f19_SSN = r.Str(19);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "PID", 0).Int(1, f01_SequenceNr).Str(2, f02_PatientIdExternal).Str(3, f03_PatientIdInternal)
                .Obj(5, f05_Patient).Obj(6, f06_MothersMaiden).Date(7, f07_DOB.DateTime).Str(8, f08_sex)
                .Obj(11, f11_Address).Str(19, f19_SSN);
        }
    }

    /// <summary>PV1 segment.</summary>
    public class xHL7Visit
    {
        public xHL7Visit() { }
        public xHL7Visit(xHL7Storage storage) : this() { }

        public int f01_SequenceNr { get; set; }
        public xHL7PhysicianInfo f07_AttendingDoc { get; set; } = new xHL7PhysicianInfo();
        public xHL7PhysicianInfo f08_ReferringDoc { get; set; } = new xHL7PhysicianInfo();
        public xHL7PhysicianInfo f09_ConsultingDoc { get; set; } = new xHL7PhysicianInfo();
        public xHL7PhysicianInfo f17_AdmittingDoc { get; set; } = new xHL7PhysicianInfo();
        public string f19_VisitId { get; set; } = "";

        internal void Read(xRecord r)
        {
            f01_SequenceNr = r.Int(1); f07_AttendingDoc = r.Obj<xHL7PhysicianInfo>(7); f08_ReferringDoc = r.Obj<xHL7PhysicianInfo>(8);
            f09_ConsultingDoc = r.Obj<xHL7PhysicianInfo>(9); f17_AdmittingDoc = r.Obj<xHL7PhysicianInfo>(17); f19_VisitId = r.Str(19);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "PV1", 0).Int(1, f01_SequenceNr).Obj(7, f07_AttendingDoc).Obj(8, f08_ReferringDoc)
                .Obj(9, f09_ConsultingDoc).Obj(17, f17_AdmittingDoc).Str(19, f19_VisitId);
        }
    }

    /// <summary>ORC segment with its OBRs.</summary>
    public class xHL7CommonOrderSegment
    {
        public xHL7CommonOrderSegment() { }
        public xHL7CommonOrderSegment(xHL7Storage storage) : this() { }

        public string f02_PlacerOrderNumber { get; set; } = "";
        public string f03_FillerOrderNumber { get; set; } = "";
        public DateTime f09_TransactionDateTime { get; set; }
        public xHL7PhysicianInfo f12_OrderingProvider { get; set; } = new xHL7PhysicianInfo();
        public List<xHL7ObservationRequest> OBR { get; set; } = new List<xHL7ObservationRequest>();

        internal void Read(xRecord r)
        {
            f02_PlacerOrderNumber = r.Str(2); f03_FillerOrderNumber = r.Str(3); f09_TransactionDateTime = r.Date(9);
            f12_OrderingProvider = r.Obj<xHL7PhysicianInfo>(12);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "ORC", 0).Str(2, f02_PlacerOrderNumber).Str(3, f03_FillerOrderNumber)
                .Date(9, f09_TransactionDateTime).Obj(12, f12_OrderingProvider);
        }
    }

    /// <summary>OBR segment with its OBXs.</summary>
    public class xHL7ObservationRequest
    {
        public xHL7ObservationRequest() { }
        public xHL7ObservationRequest(xHL7Storage storage) : this() { }

        public int f01_SequenceNr { get; set; }
        public string f02_PlacerOrderNumber { get; set; } = "";
        public string f03_FillerOrderNumber { get; set; } = "";
        public xHL7TestInfo f04_TestId { get; set; } = new xHL7TestInfo();
        /// <summary>DateTimeOffset.MinValue when missing.</summary>
        public DateTimeOffset f07_CollectedTimeStamp { get; set; } = DateTimeOffset.MinValue;
        public xHL7PhysicianInfo f16_OrderingProvider { get; set; } = new xHL7PhysicianInfo();
        public DateTime f22_ResultsReported { get; set; }
        public string f25_ResultStatus { get; set; } = "";
        public List<xHL7Result> OBX { get; set; } = new List<xHL7Result>();

        internal void Read(xRecord r)
        {
            f01_SequenceNr = r.Int(1); f02_PlacerOrderNumber = r.Str(2); f03_FillerOrderNumber = r.Str(3);
            f04_TestId = r.Obj<xHL7TestInfo>(4); f07_CollectedTimeStamp = xRecord.ToOffset(r.Date(7));
            f16_OrderingProvider = r.Obj<xHL7PhysicianInfo>(16); f22_ResultsReported = r.Date(22); f25_ResultStatus = r.Str(25);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "OBR", 0).Int(1, f01_SequenceNr).Str(2, f02_PlacerOrderNumber).Str(3, f03_FillerOrderNumber)
                .Obj(4, f04_TestId).Date(7, f07_CollectedTimeStamp.DateTime).Obj(16, f16_OrderingProvider)
                .Date(22, f22_ResultsReported).Str(25, f25_ResultStatus);
        }
    }

    /// <summary>OBX segment with its NTEs.</summary>
    public class xHL7Result
    {
        public xHL7Result() { }
        public xHL7Result(xHL7Storage storage) : this() { }

        public int f01_SequenceNr { get; set; }
        public string f02_ValueType { get; set; } = "";
        public xHL7TestInfo f03_TestIds { get; set; } = new xHL7TestInfo();
        /// <summary>The whole field as text (components included).</summary>
        public string f05_ResultValues { get; set; } = "";
        public xHL7UnitsInfo f06_Units { get; set; } = new xHL7UnitsInfo();
        /// <summary>The whole field as text, e.g. "70-110".</summary>
        public string f07_ReferenceRanges { get; set; } = "";
        /// <summary>One entry per repetition; an empty field gives one empty entry.</summary>
        public List<string> f08_ResultAbnormal { get; set; } = new List<string>();
        public string f11_ResultStatus { get; set; } = "";
        public DateTime f14_ObservationTimestamp { get; set; }
        public xHL7ProducerInfo f15_ProducerId { get; set; } = new xHL7ProducerInfo();
        public xHL7PhysicianInfo f16_ObserverId { get; set; } = new xHL7PhysicianInfo();
        public List<xHL7Comment> NTE { get; set; } = new List<xHL7Comment>();

        internal void Read(xRecord r)
        {
            f01_SequenceNr = r.Int(1); f02_ValueType = r.Str(2); f03_TestIds = r.Obj<xHL7TestInfo>(3);
            f05_ResultValues = r.Text(5); f06_Units = r.Obj<xHL7UnitsInfo>(6); f07_ReferenceRanges = r.Text(7);
            f08_ResultAbnormal = r.Strs(8); f11_ResultStatus = r.Str(11); f14_ObservationTimestamp = r.Date(14);
            f15_ProducerId = r.Obj<xHL7ProducerInfo>(15); f16_ObserverId = r.Obj<xHL7PhysicianInfo>(16);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "OBX", 0).Int(1, f01_SequenceNr).Str(2, f02_ValueType).Obj(3, f03_TestIds)
                .Text(5, f05_ResultValues).Obj(6, f06_Units).Text(7, f07_ReferenceRanges).Strs(8, f08_ResultAbnormal)
                .Str(11, f11_ResultStatus).Date(14, f14_ObservationTimestamp).Obj(15, f15_ProducerId).Obj(16, f16_ObserverId);
        }
    }

    /// <summary>NTE segment.</summary>
    public class xHL7Comment
    {
        public xHL7Comment() { }
        public xHL7Comment(xHL7Storage storage) : this() { }

        public int f01_SequenceNr { get; set; }
        public string f02_CommentSource { get; set; } = "";
        /// <summary>The whole field as text; line breaks are carried as escapes.</summary>
        public string f03_CommentText { get; set; } = "";

        internal void Read(xRecord r) { f01_SequenceNr = r.Int(1); f02_CommentSource = r.Str(2); f03_CommentText = r.Text(3); }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "NTE", 0).Int(1, f01_SequenceNr).Str(2, f02_CommentSource).Text(3, f03_CommentText);
        }
    }

    /// <summary>HD: hierarchic designator (component 1 only).</summary>
    public class xHL7DH : xComposite
    {
        public xHL7DH() : base(1) { }
        public xHL7DH(xHL7Storage storage) : this() { }
        public string NameSpaceID { get { return G(0); } set { S(0, value); } }
    }

    /// <summary>XPN: last^first^initial.</summary>
    public class xHL7PatientInfo : xComposite
    {
        public xHL7PatientInfo() : base(3) { }
        public xHL7PatientInfo(xHL7Storage storage) : this() { }
        public string c01_LastName { get { return G(0); } set { S(0, value); } }
        public string c02_FirstName { get { return G(1); } set { S(1, value); } }
        public string c03_Initial { get { return G(2); } set { S(2, value); } }
    }

    /// <summary>XAD: address^address2^city^state^zip.</summary>
    public class xHL7AddressInfo : xComposite
    {
        public xHL7AddressInfo() : base(5) { }
        public xHL7AddressInfo(xHL7Storage storage) : this() { }
        public string c01_Address { get { return G(0); } set { S(0, value); } }
        public string c02_Address2 { get { return G(1); } set { S(1, value); } }
        public string c03_City { get { return G(2); } set { S(2, value); } }
        public string c04_State { get { return G(3); } set { S(3, value); } }
        public string c05_Zip { get { return G(4); } set { S(4, value); } }
    }

    /// <summary>CE: id^name^coding system.</summary>
    public class xHL7TestInfo : xComposite
    {
        public xHL7TestInfo() : base(3) { }
        public xHL7TestInfo(xHL7Storage storage) : this() { }
        public string c01_TestId { get { return G(0); } set { S(0, value); } }
        public string c02_TestName { get { return G(1); } set { S(1, value); } }
        public string c03_CodingSystem { get { return G(2); } set { S(2, value); } }
    }

    /// <summary>XCN: id^last^first^initial^^^^source table.</summary>
    public class xHL7PhysicianInfo : xComposite
    {
        public xHL7PhysicianInfo() : base(8) { }
        public xHL7PhysicianInfo(xHL7Storage storage) : this() { }
        public string c01_ID { get { return G(0); } set { S(0, value); } }
        public string c02_LastName { get { return G(1); } set { S(1, value); } }
        public string c03_FirstName { get { return G(2); } set { S(2, value); } }
        public string c04_Initial { get { return G(3); } set { S(3, value); } }
        public string c08_SourceTable { get { return G(7); } set { S(7, value); } }
    }

    /// <summary>Producer (OBX-15): id^name^address^city^state^zip^director^phone.</summary>
    public class xHL7ProducerInfo : xComposite
    {
        public xHL7ProducerInfo() : base(8) { }
        public xHL7ProducerInfo(xHL7Storage storage) : this() { }
        public string c01_ID { get { return G(0); } set { S(0, value); } }
        public string c02_Name { get { return G(1); } set { S(1, value); } }
        public string c03_Address { get { return G(2); } set { S(2, value); } }
        public string c04_City { get { return G(3); } set { S(3, value); } }
        public string c05_State { get { return G(4); } set { S(4, value); } }
        public string c06_Zip { get { return G(5); } set { S(5, value); } }
        public string c07_Director { get { return G(6); } set { S(6, value); } }
        public string c08_Phone { get { return G(7); } set { S(7, value); } }
    }

    /// <summary>Units CE: ^text^coding system.</summary>
    public class xHL7UnitsInfo : xComposite
    {
        public xHL7UnitsInfo() : base(3) { }
        public xHL7UnitsInfo(xHL7Storage storage) : this() { }
        public string c02_Text { get { return G(1); } set { S(1, value); } }
        public string c03_CodingSystem { get { return G(2); } set { S(2, value); } }
    }

    // ---------------------------------------------------------------------------------------------
    // Shared by the HL7 and ASTM storages.

    /// <summary>A field value made of components; component strings read as "" when unset.</summary>
    public abstract class xComposite
    {
        private readonly string[] m_c;
        protected xComposite(int count) { m_c = new string[count]; }
        protected string G(int i) { return m_c[i] ?? string.Empty; }
        protected void S(int i, string value) { m_c[i] = value; }
        internal virtual string[] Parts { get { return m_c; } }
        internal virtual void Load(string[] parts)
        {
            for (int i = 0; i < m_c.Length; i++) m_c[i] = i < parts.Length ? parts[i] : string.Empty;
        }
    }

    /// <summary>Delimiters of one message: field, component, repetition, escape and sub-component ('\0' = none).</summary>
    internal sealed class xDelims
    {
        public readonly char F, C, R, E, Sub;
        public xDelims(char f, char c, char r, char e, char sub) { F = f; C = c; R = r; E = e; Sub = sub; }

        public static readonly xDelims HL7 = new xDelims('|', '^', '~', '\\', '&');
        public static readonly xDelims Astm = new xDelims('|', '^', '\\', '&', '\0');

        /// <summary>The characters after the field separator in MSH / H: "^~\&amp;" for HL7, "\^&amp;" for ASTM.</summary>
        public string EncodingCharacters { get { return Sub == '\0' ? new string(new[] { R, C, E }) : new string(new[] { C, R, E, Sub }); } }

        /// <summary>From "MSH|^~\&amp;..." (defaults for what is missing).</summary>
        public static xDelims FromMsh(string line)
        {
            char f = line[3];
            int end = line.IndexOf(f, 4);
            string enc = end < 0 ? line.Substring(4) : line.Substring(4, end - 4);
            Func<int, char, char> at = (i, dflt) => i < enc.Length ? enc[i] : dflt;
            return new xDelims(f, at(0, '^'), at(1, '~'), at(2, '\\'), at(3, '&'));
        }

        /// <summary>From "H|\^&amp;..." (defaults for what is missing).</summary>
        public static xDelims FromAstmHeader(string line)
        {
            Func<int, char, char> at = (i, dflt) => i < line.Length && line[i] != line[1] ? line[i] : dflt;
            return new xDelims(line[1], at(3, '^'), at(2, '\\'), at(4, '&'), '\0');
        }

        public string Escape(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s)
            {
                string code = ch == F ? "F" : ch == C ? "S" : ch == R ? "R" : ch == E ? "E" : (Sub != '\0' && ch == Sub) ? "T"
                    : ch == '\r' ? "X0D" : ch == '\n' ? "X0A" : null;
                if (code == null) sb.Append(ch); else sb.Append(E).Append(code).Append(E);
            }
            return sb.ToString();
        }

        public string Unescape(string s)
        {
            if (s.IndexOf(E) < 0) return s;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int end = s[i] == E ? s.IndexOf(E, i + 1) : -1;
                string value = end > i ? Decode(s.Substring(i + 1, end - i - 1)) : null;
                if (value == null) { sb.Append(s[i]); continue; }
                sb.Append(value);
                i = end;
            }
            return sb.ToString();
        }

        private string Decode(string code)
        {
            switch (code)
            {
                case "F": return F.ToString();
                case "S": return C.ToString();
                case "R": return R.ToString();
                case "E": return E.ToString();
                case "T": return Sub == '\0' ? null : Sub.ToString();
                case ".br": return "\r\n";
            }
            if (code.Length < 3 || code.Length % 2 == 0 || code[0] != 'X') return null;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < code.Length; i += 2)
            {
                int b;
                if (!int.TryParse(code.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b)) return null;
                sb.Append((char)b);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// One segment / record split on its field separator. Field n is at index n - offset (offset 1 for MSH and
    /// all ASTM records, where field 1 is the id or the separator, 0 for the other HL7 segments).
    /// Readers (one argument) return unescaped values, "" for missing; writers (two arguments) escape and chain.
    /// </summary>
    internal sealed class xRecord
    {
        private static readonly string[] NoParts = new string[0];
        private readonly xDelims m_d;
        private readonly List<string> m_f;
        private readonly int m_off;

        public xRecord(xDelims d, string line, int offset)
        {
            m_d = d; m_off = offset;
            m_f = new List<string>(line.Split(d.F));
        }

        public string Id { get { return m_f[0].Trim(); } }

        // ---- reading
        public string Raw(int n) { int i = n - m_off; return i > 0 && i < m_f.Count ? m_f[i] : string.Empty; }
        public string Text(int n) { return m_d.Unescape(Raw(n)); }
        public string Str(int n) { return Comps(Raw(n).Split(m_d.R)[0])[0]; }
        public int Int(int n) { int v; return int.TryParse(Str(n).Trim(), out v) ? v : 0; }
        public DateTime Date(int n) { return ParseDate(Str(n)); }
        public List<string> Strs(int n) { return Raw(n).Split(m_d.R).Select(rep => Comps(rep)[0]).ToList(); }

        public T Obj<T>(int n) where T : xComposite, new()
        {
            T t = new T(); t.Load(Comps(Raw(n).Split(m_d.R)[0])); return t;
        }

        /// <summary>One item per repetition; an empty field gives an empty list.</summary>
        public List<T> Objs<T>(int n) where T : xComposite, new()
        {
            string raw = Raw(n);
            if (raw.Length == 0) return new List<T>();
            return raw.Split(m_d.R).Select(rep => { T t = new T(); t.Load(Comps(rep)); return t; }).ToList();
        }

        private string[] Comps(string rep) { return rep.Split(m_d.C).Select(m_d.Unescape).ToArray(); }

        // ---- writing
        public xRecord Raw(int n, string raw)
        {
            int i = n - m_off;
            while (m_f.Count <= i) m_f.Add(string.Empty);
            m_f[i] = raw ?? string.Empty;
            return this;
        }

        public xRecord Text(int n, string value) { return Raw(n, m_d.Escape(value)); }
        public xRecord Str(int n, string value) { return Raw(n, m_d.Escape(value)); }
        public xRecord Int(int n, int value) { return Raw(n, value == 0 ? string.Empty : value.ToString(CultureInfo.InvariantCulture)); }
        public xRecord Date(int n, DateTime value) { return Raw(n, FormatDate(value)); }
        public xRecord Strs(int n, List<string> values) { return Raw(n, string.Join(m_d.R.ToString(), Each(values).Select(m_d.Escape))); }
        public xRecord Obj(int n, xComposite value) { return Raw(n, Join(value)); }
        public xRecord Objs<T>(int n, List<T> values) where T : xComposite { return Raw(n, string.Join(m_d.R.ToString(), Each(values).Select(Join))); }

        private string Join(xComposite value)
        {
            string[] parts = value == null ? NoParts : value.Parts;
            return string.Join(m_d.C.ToString(), parts.Select(m_d.Escape)).TrimEnd(m_d.C);
        }

        /// <summary>The fields joined, trailing empty fields left out.</summary>
        public override string ToString()
        {
            int last = m_f.Count - 1;
            while (last > 0 && m_f[last].Length == 0) last--;
            return string.Join(m_d.F.ToString(), m_f.Take(last + 1));
        }

        // ---- shared helpers
        public static IEnumerable<T> Each<T>(List<T> list) { return list ?? Enumerable.Empty<T>(); }

        /// <summary>yyyyMMddHHmmss (also yyyyMMddHHmm, yyyyMMddHH, yyyyMMdd; fraction and zone ignored); DateTime.MinValue when missing or bad.</summary>
        public static DateTime ParseDate(string s)
        {
            string digits = new string((s ?? string.Empty).Trim().TakeWhile(char.IsDigit).ToArray());
            string[] formats = { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMddHH", "yyyyMMdd" };
            DateTime dt;
            return DateTime.TryParseExact(digits, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : DateTime.MinValue;
        }

        /// <summary>"" for a missing date (see Missing).</summary>
        public static string FormatDate(DateTime dt)
        {
            dt = Missing(dt);
            return dt == DateTime.MinValue ? string.Empty : dt.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Any time on 0001-01-01 becomes DateTime.MinValue: DateTimeOffset.MinValue.LocalDateTime is such a time east of UTC
        /// (e.g. 09:18 in Tokyo), and callers pass it on for a missing date.
        /// </summary>
        public static DateTime Missing(DateTime dt) { return dt < DateTime.MinValue.AddDays(1) ? DateTime.MinValue : dt; }

        /// <summary>DateTime to DateTimeOffset (local offset) without the throw east of UTC: MinValue maps to DateTimeOffset.MinValue.</summary>
        public static DateTimeOffset ToOffset(DateTime dt)
        {
            if (dt == DateTime.MinValue) return DateTimeOffset.MinValue;
            try { return new DateTimeOffset(dt); }
            catch (ArgumentOutOfRangeException) { return new DateTimeOffset(DateTime.SpecifyKind(dt, DateTimeKind.Unspecified), TimeSpan.Zero); }
        }
    }
}
