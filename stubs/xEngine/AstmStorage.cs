// Working replacement for the missing xEngine framework: ASTM E1394 record storage (object model, parser, writer).
// Uses the delimited-record helpers (xDelims, xRecord, xComposite) at the end of Hl7Storage.cs.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace xEngine.Framework
{
    /// <summary>
    /// ASTM E1394 records (H|\^&amp;, fields |, repeats \, components ^, escape &amp;; records ended by '\r').
    /// Tree: P = a patient in Header.Patients; O under the current P; R under the current O; C under the current R.
    /// L and other records are skipped.
    /// </summary>
    public class xAstmStorage
    {
        public xAstmStorage() { Header = new xAstmHeader(this); }

        public xAstmHeader Header { get; set; }

        /// <summary>Parses the text from pb.ReadPosition to pb.Length. False when there is no H record or the text is unreadable.</summary>
        public bool Deserialize(PacketBuffer pb, bool flag)
        {
            try
            {
                string text = pb.GetRangeCopyAsString(pb.ReadPosition, pb.Length - pb.ReadPosition);
                xDelims d = null;
                xAstmHeader header = null;
                xAstmPatient pat = null;
                xAstmOrder order = null;
                xAstmResult result = null;
                foreach (string rec in text.Split('\r', '\n'))
                {
                    string line = rec.Trim('\x02', '\x03', '\x04', '\x05', '\x17', '\uFEFF');
                    if (line.Length == 0) continue;
                    if (header == null)
                    {
                        if (line[0] != 'H' || line.Length < 2) continue;   // nothing counts before the H
                        d = xDelims.FromAstmHeader(line);
                        header = new xAstmHeader(this);
                        continue;
                    }
                    xRecord r = new xRecord(d, line, 1);
                    switch (r.Id)
                    {
                        case "P":
                            pat = new xAstmPatient(this); pat.Read(r); header.Patients.Add(pat);
                            order = null; result = null;
                            break;
                        case "O":
                            if (pat == null) break;
                            order = new xAstmOrder(this); order.Read(r); pat.Orders.Add(order);
                            result = null;
                            break;
                        case "R":
                            if (order == null) break;
                            result = new xAstmResult(this); result.Read(r); order.Results.Add(result);
                            break;
                        case "C":
                            if (result == null) break;
                            xAstmComment c = new xAstmComment(this); c.Read(r); result.Comments.Add(c);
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

        /// <summary>Appends H, then per patient P and per order O with its R and C records, then L; each ended by '\r'.</summary>
        public void Serialize(PacketBuffer pb)
        {
            if (Header == null) return;
            xDelims d = xDelims.Astm;
            StringBuilder sb = new StringBuilder();
            Action<xRecord> add = r => sb.Append(r.ToString()).Append('\r');
            add(new xRecord(d, "H", 1).Raw(2, d.EncodingCharacters));
            foreach (xAstmPatient p in xRecord.Each(Header.Patients))
            {
                add(p.Write(d));
                foreach (xAstmOrder o in xRecord.Each(p.Orders))
                {
                    add(o.Write(d));
                    int rseq = 1;
                    foreach (xAstmResult res in xRecord.Each(o.Results))
                    {
                        add(res.Write(d, rseq++));
                        int cseq = 1;
                        foreach (xAstmComment c in xRecord.Each(res.Comments)) add(c.Write(d, cseq++));
                    }
                }
            }
            add(new xRecord(d, "L", 1).Int(2, 1).Str(3, "N"));
            pb.Write(PacketEncoding.GetBytes(sb.ToString()));
        }
    }

    /// <summary>The H record; holds the patients.</summary>
    public class xAstmHeader
    {
        public xAstmHeader() { }
        public xAstmHeader(xAstmStorage storage) : this() { }
        public List<xAstmPatient> Patients { get; set; } = new List<xAstmPatient>();
    }

    /// <summary>P record.</summary>
    public class xAstmPatient
    {
        public xAstmPatient() { }
        public xAstmPatient(xAstmStorage storage) : this() { }

        public int f02_SequenceNr { get; set; }
        /// <summary>Practice assigned patient id (the MRN).</summary>
        public string f03_PracticeId { get; set; } = "";
        public string f04_LabId { get; set; } = "";
        public xAstmPatientInfo f06_Patient { get; set; } = new xAstmPatientInfo();
        /// <summary>DateTime.MinValue when missing; any time on 0001-01-01 (a missing DOB passed through LocalDateTime) is stored as MinValue.</summary>
        public DateTime f08_DOB { get { return m_dob; } set { m_dob = xRecord.Missing(value); } }
        private DateTime m_dob;
        public string f09_Sex { get; set; } = "";
        public List<xAstmOrder> Orders { get; set; } = new List<xAstmOrder>();

        internal void Read(xRecord r)
        {
            f02_SequenceNr = r.Int(2); f03_PracticeId = r.Str(3); f04_LabId = r.Str(4);
            f06_Patient = r.Obj<xAstmPatientInfo>(6); f08_DOB = r.Date(8); f09_Sex = r.Str(9);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "P", 1).Int(2, f02_SequenceNr).Str(3, f03_PracticeId).Str(4, f04_LabId)
                .Obj(6, f06_Patient).Date(8, f08_DOB).Str(9, f09_Sex);
        }
    }

    /// <summary>O record with its results.</summary>
    public class xAstmOrder
    {
        public xAstmOrder() { }
        public xAstmOrder(xAstmStorage storage) : this() { }

        public int f02_SequenceNr { get; set; }
        /// <summary>One entry per repetition; an empty field gives one empty entry.</summary>
        public List<string> f03_SpecimenIds { get; set; } = new List<string>();
        public List<xAstmTestInfo> f05_TestIds { get; set; } = new List<xAstmTestInfo>();
        public List<xAstmPhysicianInfo> f17_OrderingPhysician { get; set; } = new List<xAstmPhysicianInfo>();
        public DateTime f23_ResultsReportTimestamp { get; set; }
        public List<xAstmResult> Results { get; set; } = new List<xAstmResult>();

        internal void Read(xRecord r)
        {
            f02_SequenceNr = r.Int(2); f03_SpecimenIds = r.Strs(3); f05_TestIds = r.Objs<xAstmTestInfo>(5);
            f17_OrderingPhysician = r.Objs<xAstmPhysicianInfo>(17); f23_ResultsReportTimestamp = r.Date(23);
        }

        internal xRecord Write(xDelims d)
        {
            return new xRecord(d, "O", 1).Int(2, f02_SequenceNr).Strs(3, f03_SpecimenIds).Objs(5, f05_TestIds)
                .Objs(17, f17_OrderingPhysician).Date(23, f23_ResultsReportTimestamp);
        }
    }

    /// <summary>R record with its comments.</summary>
    public class xAstmResult
    {
        public xAstmResult() { }
        public xAstmResult(xAstmStorage storage) : this() { }

        public List<xAstmTestInfo> f03_TestIds { get; set; } = new List<xAstmTestInfo>();
        /// <summary>Component 1 of each repetition; an empty field gives one empty entry.</summary>
        public List<string> f04_ResulValues { get; set; } = new List<string>();
        public string f05_Units { get; set; } = "";
        public List<xAstmRange> f06_ReferenceRanges { get; set; } = new List<xAstmRange>();
        /// <summary>One entry per repetition; an empty field gives one empty entry.</summary>
        public List<string> f07_ResultAbnormal { get; set; } = new List<string>();
        public DateTime f12_StartedTimestamp { get; set; }
        public DateTime f13_CompletedTimestamp { get; set; }
        public List<xAstmComment> Comments { get; set; } = new List<xAstmComment>();

        internal void Read(xRecord r)
        {
            f03_TestIds = r.Objs<xAstmTestInfo>(3); f04_ResulValues = r.Strs(4); f05_Units = r.Str(5);
            f06_ReferenceRanges = r.Objs<xAstmRange>(6); f07_ResultAbnormal = r.Strs(7);
            f12_StartedTimestamp = r.Date(12); f13_CompletedTimestamp = r.Date(13);
        }

        internal xRecord Write(xDelims d, int seq)
        {
            return new xRecord(d, "R", 1).Int(2, seq).Objs(3, f03_TestIds).Strs(4, f04_ResulValues).Str(5, f05_Units)
                .Objs(6, f06_ReferenceRanges).Strs(7, f07_ResultAbnormal).Date(12, f12_StartedTimestamp).Date(13, f13_CompletedTimestamp);
        }
    }

    /// <summary>C record: the text is component 2 of field 4 (written as C|n|I|^text|G).</summary>
    public class xAstmComment
    {
        public xAstmComment() { }
        public xAstmComment(xAstmStorage storage) : this() { }

        public string f04c2_CommentText { get; set; } = "";

        internal void Read(xRecord r) { f04c2_CommentText = r.Obj<xAstmCommentText>(4).Text; }

        internal xRecord Write(xDelims d, int seq)
        {
            return new xRecord(d, "C", 1).Int(2, seq).Str(3, "I").Obj(4, new xAstmCommentText { Text = f04c2_CommentText }).Str(5, "G");
        }

        internal sealed class xAstmCommentText : xComposite
        {
            public xAstmCommentText() : base(2) { }
            public string Text { get { return G(1); } set { S(1, value); } }
        }
    }

    /// <summary>P-6 name: last^first^initial.</summary>
    public class xAstmPatientInfo : xComposite
    {
        public xAstmPatientInfo() : base(3) { }
        public xAstmPatientInfo(xAstmStorage storage) : this() { }
        public string c01_LastName { get { return G(0); } set { S(0, value); } }
        public string c02_FirstName { get { return G(1); } set { S(1, value); } }
        public string c03_Initial { get { return G(2); } set { S(2, value); } }
    }

    /// <summary>Universal test id ^^^code: the code is component 4.</summary>
    public class xAstmTestInfo : xComposite
    {
        public xAstmTestInfo() : base(4) { }
        public xAstmTestInfo(xAstmStorage storage) : this() { }
        public string c04_TestCode { get { return G(3); } set { S(3, value); } }
    }

    /// <summary>O-17 ordering physician: id^last^first.</summary>
    public class xAstmPhysicianInfo : xComposite
    {
        public xAstmPhysicianInfo() : base(3) { }
        public xAstmPhysicianInfo(xAstmStorage storage) : this() { }
        public string c01_ID { get { return G(0); } set { S(0, value); } }
        public string c02_LastName { get { return G(1); } set { S(1, value); } }
        public string c03_FirstName { get { return G(2); } set { S(2, value); } }
    }

    /// <summary>
    /// R-6 reference range, written "lo to hi^description". Component 1 is read as "lo to hi" or "lo-hi"
    /// (either side may be empty); text with no separator is all low part (e.g. "&lt;5" or "Negative").
    /// </summary>
    public class xAstmRange : xComposite
    {
        private static readonly Regex ToForm = new Regex(@"^(.*?)\s*\bto\b\s*(.*)$", RegexOptions.IgnoreCase);
        private static readonly Regex DashForm = new Regex(@"^(\s*-?[^-\s][^-]*)-(.*)$");

        public xAstmRange() : base(0) { }
        public xAstmRange(xAstmStorage storage) : this() { }

        public string c01_Lo { get; set; } = "";
        public string c01_Hi { get; set; } = "";
        public string c02_Description { get; set; } = "";

        internal override string[] Parts
        {
            get
            {
                string lo = c01_Lo ?? "", hi = c01_Hi ?? "";
                return new[] { hi.Length == 0 ? lo : lo.Length == 0 ? "to " + hi : lo + " to " + hi, c02_Description };
            }
        }

        internal override void Load(string[] parts)
        {
            string range = parts[0];
            Match m = ToForm.Match(range);
            if (!m.Success) m = DashForm.Match(range);
            c01_Lo = m.Success ? m.Groups[1].Value.Trim() : range.Trim();
            c01_Hi = m.Success ? m.Groups[2].Value.Trim() : "";
            c02_Description = parts.Length > 1 ? parts[1] : "";
        }
    }
}
