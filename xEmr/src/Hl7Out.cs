/*
 * Builds an HL7 2.3 ORU^R01 result message as an xHL7Storage tree from one patient, an optional
 * order, a physician, an optional tech and a list of test runs. Create sets the header from
 * Common.m_params and adds a single PID with a PV1. Order data, when an order is given, fills the
 * address, doctors, placer number and collection time. For each run it nests an ORC, then an OBR,
 * then the OBX segments. Each OBX takes its value and type from getResult, which formats the value
 * through returnDisplayableResult.
 */
using System;
using System.Collections.Generic;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// Turns one patient, an optional order, and a list of test runs into an ORU^R01 result
    /// message. There is one ORC/OBR pair per run and one OBX per result.
    /// </summary>
    public class Hl7Out
    {
        /// <summary>
        /// Output values for one result as getResult fills them; Create reads valueType,
        /// observation, units and resultdt from it.
        /// </summary>
        public class HL7OutResults
        {
            public string hostResultCode;
            public string resultName;
            public int rs_dp;
            public string units;
            public string valueType;
            public string observation;
            public string flag;
            public string referenceRange;
            public string tech;
            public DateTime resultdt;
            public string comment;
            public bool used;
        }

        /// <summary>
        /// Holds the display form of one result value: the rounded text, the parsed number, any
        /// leading '&lt;' or '&gt;' modifier, and whether the value was not numeric.
        /// </summary>
        public class numericResult
        {
            private bool _notNumber;
            private decimal _dResult;
            private decimal _dcutoff;
            private decimal _dupperlimit;
            /// <summary>
            /// String fields start empty rather than null, so a field that returnDisplayableResult
            /// does not set reads as an empty string.
            /// </summary>
            private string _sResult = string.Empty;
            private string _modifier = string.Empty;
            private string _flag = string.Empty;
            private string _drugresult = string.Empty;
            private string _cutoff = string.Empty;
            private string _upperLimit = string.Empty;

            public string cutOff
            {
                get { return _cutoff; }
                set { _cutoff = value; }
            }
            public decimal dCutOff
            {
                get { return _dcutoff; }
                set { _dcutoff = value; }
            }
            public string upperLimit
            {
                get { return _upperLimit; }
                set { _upperLimit = value; }
            }
            public decimal dUpperLimit
            {
                get { return _dupperlimit; }
                set { _dupperlimit = value; }
            }
            public string drugResult
            {
                get { return _drugresult; }
                set { _drugresult = value; }
            }
            public decimal dResult
            {
                get { return _dResult; }
                set { _dResult = value; }
            }
            public string sResult
            {
                get { return _sResult; }
                set { _sResult = value; }
            }
            public string flag
            {
                get { return _flag; }
                set { _flag = value; }
            }
            public string modifier
            {
                get { return _modifier; }
                set { _modifier = value; }
            }
            /// <summary>
            /// Set for an empty value, plain text, or a '&lt;' or '&gt;' followed by text;
            /// getResult turns it into value type TX.
            /// </summary>
            public bool notNumber
            {
                get { return _notNumber; }
                set { _notNumber = value; }
            }
        }

        /// <summary>
        /// Set once by the constructor. m_order may be null, and Create checks it before each use.
        /// </summary>
        private xpatient m_patient;
        private OrderData m_order;
        private List<RunResults> m_results;
        private xphysicians m_physician;
        private xuser m_tech;
        /// <summary>
        /// A null physician is replaced with a new xphysicians, so Create reads its fields without
        /// checking the object itself for null. A null tech makes Create report the logged-in user
        /// instead.
        /// </summary>
        public Hl7Out(xpatient patient_, OrderData order_, List<RunResults> results_, xphysicians physician_, xuser tech)
        {
            m_patient = patient_;
            m_order = order_;
            m_results = results_;
            m_physician = physician_ ?? new xphysicians();
            m_tech = tech;
        }

        /// <summary>
        /// Leaves every field null, so only getResult and returnDisplayableResult can be used after
        /// this constructor; Create reads m_patient at once.
        /// </summary>
        public Hl7Out()
        {
        }

        /// <summary>
        /// Each call builds a new message tree, so calling it twice gives two messages with
        /// different control ids.
        /// </summary>
        public xHL7Storage Create()
        {
            xHL7Storage hl7 = new xHL7Storage();

            // Message control id is a fresh Guid for every message, so resending a rebuilt message
            // never reuses an id.
            xHL7Header header = new xHL7Header(hl7)
            {
                f03_SendingApplication = new xHL7DH(hl7) { NameSpaceID = Common.m_params.ParamString("sending_app", "xEmr") },
                f04_SendingFacility = new xHL7DH(hl7) { NameSpaceID = Common.m_params.ParamString("sending_facility", "") },
                f05_ReceivingApplication = new xHL7DH(hl7) { NameSpaceID = Common.m_params.ParamString("receiving_app", "") },
                f06_ReceivingFacility = new xHL7DH(hl7) { NameSpaceID = Common.m_params.ParamString("receiving_facility", "VSW") },
                f07_Timestamp = DateTime.Now,
                f09_MessageType = "ORU^R01",
                f10_MessageControlId = Guid.NewGuid().ToString(),
                f11_ProcessingId = Common.m_params.ParamString("processing_id", "T"),
                f12_VersionId = "2.3",
                f15_AcceptAckType = "AL",
                f16_ApplicationAckType = "NE" 
            };

            // The patient list hangs off the header, so the header must be attached before the
            // patient is added below.
            hl7.Header = header;

            // The MRN fills both the external and internal id, and the sequence is 1 because the
            // message carries one patient.
            xHL7Patient Patient = new xHL7Patient(hl7)
            {
                f01_SequenceNr = 1,
                f02_PatientIdExternal = m_patient.patient_mrn,
                f03_PatientIdInternal = m_patient.patient_mrn,
                f05_Patient = new xHL7PatientInfo(hl7)
                {
                    c01_LastName = m_patient.patient_lname,
                    c02_FirstName = m_patient.patient_fname,
                    c03_Initial = m_patient.patient_initial
                },
                f06_MothersMaiden = new xHL7PatientInfo(hl7)
                {
                    c01_LastName = m_patient.patient_maiden
                },
                f07_DOB = m_patient.patient_dob,
                f08_sex = m_patient.patient_sex,
                f19_SSN = m_patient.patient_ssn 
            };

            // Without an order there is no address, and the visit and order numbers are left
            // empty.
            if (m_order != null)
            {
                // Copied field by field from the first patient of the order's stored message,
                // which must therefore have at least one patient.
                Patient.f11_Address = new xHL7AddressInfo(hl7)
                {
                    c01_Address = m_order.storage.Header.Patients[0].f11_Address.c01_Address,
                    c02_Address2 = m_order.storage.Header.Patients[0].f11_Address.c02_Address2,
                    c03_City = m_order.storage.Header.Patients[0].f11_Address.c03_City,
                    c04_State = m_order.storage.Header.Patients[0].f11_Address.c04_State,
                    c05_Zip = m_order.storage.Header.Patients[0].f11_Address.c05_Zip

                };
            }


            hl7.Header.Patients.Add(Patient);

            // A PV1 is always added with sequence 1. Without an order, or with an order that has
            // no PV1, its doctor and visit fields stay empty.
            xHL7Visit Visit = new xHL7Visit(hl7) { f01_SequenceNr = 1 };
            // The doctors and visit id are copied from the order's PV1 segment. Only the first
            // patient in the order is used.
            if (m_order != null && m_order.storage.Header.Patients[0].PV1 != null )
            {
                Visit.f07_AttendingDoc = m_order.storage.Header.Patients[0].PV1.f07_AttendingDoc;
                Visit.f08_ReferringDoc = m_order.storage.Header.Patients[0].PV1.f08_ReferringDoc;
                Visit.f09_ConsultingDoc = m_order.storage.Header.Patients[0].PV1.f09_ConsultingDoc;
                Visit.f17_AdmittingDoc = m_order.storage.Header.Patients[0].PV1.f17_AdmittingDoc;
                Visit.f19_VisitId = m_order.storage.Header.Patients[0].PV1.f19_VisitId;
            }
            Patient.PV1 = Visit;

            // OBR-1 counts across all runs, so three runs give 1, 2 and 3. The OBX counter below
            // restarts at 1 for each run.
            int sequence = 1;
            foreach (RunResults rr in m_results)
            {
                // One ORC per run, keyed by the run's specimen id. The initial is the first letter
                // of the middle name, so "James" gives "J", and the source table is "U" only when
                // a UPIN is present.
                xHL7CommonOrderSegment orc = new xHL7CommonOrderSegment(hl7)
                {
                    f03_FillerOrderNumber = rr.specimenID,
                    f09_TransactionDateTime = DateTime.Now,
                    f12_OrderingProvider =  new xHL7PhysicianInfo(hl7)
                    {
                        c01_ID = m_physician.physician_upin,
                        c02_LastName = m_physician.physician_lname,
                        c03_FirstName = m_physician.physician_fname,
                        c04_Initial = m_physician.physician_mname.Length == 0 ? string.Empty : m_physician.physician_mname.Substring(0,1),
                        c08_SourceTable = string.IsNullOrEmpty(m_physician.physician_upin) ? string.Empty : "U"
                    }
                };

                // The placer order number comes from the order's first ORC, and every run in this
                // message gets that same value.
                if (m_order != null && m_order.storage.Header.Patients[0].ORC.Count > 0)
                {
                    orc.f02_PlacerOrderNumber = m_order.storage.Header.Patients[0].ORC[0].f02_PlacerOrderNumber;
                }

                Patient.ORC.Add(orc);

                // OBR-16 is the same provider object as ORC-12, so both segments report the same
                // doctor.
                xHL7ObservationRequest obr = new xHL7ObservationRequest(hl7)
                {
                    f01_SequenceNr = sequence++,
                    f03_FillerOrderNumber = rr.specimenID,
                    f04_TestId = new xHL7TestInfo(hl7)
                    {
                        c01_TestId = rr.hostitc,
                        c02_TestName = rr.ts_name
                    },
                    f16_OrderingProvider = orc.f12_OrderingProvider,
                    f22_ResultsReported = DateTime.Now,
                    f25_ResultStatus = "F",
                };

                DateTime collectedTime = DateTime.MinValue;

                if (m_order != null)
                {
                    if (m_order.storage.Header.Patients[0].ORC.Count > 0)
                    {
                        // This indexes OBR[0] of the first ORC, so an order with an ORC but no OBR
                        // throws here.
                        collectedTime = m_order.storage.Header.Patients[0].ORC[0].OBR[0].f07_CollectedTimeStamp.DateTime;
                    }
                    else
                    {
                        // An order with no ORC keeps its OBR directly under the patient, and the
                        // collection time is taken from the first one.
                        collectedTime = m_order.storage.Header.Patients[0].OBR[0].f07_CollectedTimeStamp.DateTime;
                    }
                }

                // MinValue means no collection time was found. In that case the run time of the
                // first result is used, and a run with no results throws.
                if (collectedTime == DateTime.MinValue)
                    collectedTime = rr.runResults[0].runDT;

                obr.f07_CollectedTimeStamp = collectedTime;

                // The OBR goes under this run's ORC, so the nesting is patient, ORC, OBR, OBX.
                orc.OBR.Add(obr);

                int resultSequence = 1;

                // Built once per run and shared by every OBX of that run as OBX-16.
                xHL7PhysicianInfo tech = null;
                // When no tech was passed in, the logged-in user is reported as the observer.
                xuser receivingUser = Common.m_loggedInUser;
                if (m_tech == null)
                {
                    tech = new xHL7PhysicianInfo(hl7)
                    {
                        c01_ID = receivingUser.user_code,
                        c02_LastName = receivingUser.user_lname,
                        c03_FirstName = receivingUser.user_fname,
                    };
                }
                else
                {
                    tech = new xHL7PhysicianInfo(hl7)
                    {
                        c01_ID = m_tech.user_code,
                        c02_LastName = m_tech.user_lname,
                        c03_FirstName = m_tech.user_fname
                    };
                };


                // Read from the parameters again for each run. Missing parameters give empty
                // fields rather than an error.
                xHL7ProducerInfo producer = new xHL7ProducerInfo(hl7)
                {
                    c01_ID = Common.m_params.ParamString("producer_id", ""),
                    c02_Name = Common.m_params.ParamString("producer_name", ""),
                    c03_Address = Common.m_params.ParamString("producer_addr1", ""),
                    c04_City = Common.m_params.ParamString("producer_city", ""),
                    c05_State = Common.m_params.ParamString("producer_state", ""),
                    c06_Zip = Common.m_params.ParamString("producer_zip", ""),
                    c07_Director = Common.m_params.ParamString("producer_medicalDirector", ""),
                    c08_Phone = Common.m_params.ParamString("producer_phone", "")
                };

                foreach (RunResult runresult in rr.runResults)
                {
                    // OBX-7 uses runresult.refrng directly. The low/hi-adjusted referenceRange
                    // from getResult is not used here.
                    HL7OutResults result = getResult(runresult);
                    // OBX-2 and OBX-5 come from getResult. OBX-8 holds the run's raw flag, not the
                    // flag from returnDisplayableResult.
                    xHL7Result obx = new xHL7Result(hl7)
                    {
                        f01_SequenceNr = resultSequence++,
                        f02_ValueType = result.valueType,
                        f03_TestIds = new xHL7TestInfo(hl7) 
                        { 
                            c01_TestId = runresult.hostirc,
                            c02_TestName = runresult.name,
                            c03_CodingSystem = "L"
                        },

                        f05_ResultValues = result.observation, 
                        f06_Units = new xHL7UnitsInfo(hl7)
                        {
                            c02_Text =result.units,
                            c03_CodingSystem = "L"
                        },
                        
                        f07_ReferenceRanges = runresult.refrng,
                        f08_ResultAbnormal = new List<string>() { runresult.flag },
                        f11_ResultStatus = "F",
                        f14_ObservationTimestamp = result.resultdt,
                        f15_ProducerId = producer,
                        f16_ObserverId = tech
                    };

                    // At most one NTE per OBX, so its sequence number is always 1.
                    if (!string.IsNullOrEmpty(runresult.comment))
                    {
                        xHL7Comment comment = new xHL7Comment(hl7)
                        {
                            f01_SequenceNr = 1,
                            f02_CommentSource = "P",
                            f03_CommentText = runresult.comment
                        };

                        obx.NTE.Add(comment);
                    }

                    obr.OBX.Add(obx);
                }
            }
            
            return hl7;
        }

        /// <summary>
        /// Maps one run result to output fields. An empty value is sent as TX and a number as NM.
        /// </summary>
        public HL7OutResults getResult(RunResult result)
        {
            // The display text and the TX/NM choice both come from returnDisplayableResult, using
            // the result's decimal places.
            numericResult nr = returnDisplayableResult(result.dp, result.value, result.flag);
            HL7OutResults _result = new HL7OutResults()
            {
                flag = nr.flag,
                hostResultCode = result.hostirc,
                observation = nr.sResult,
                referenceRange = result.refrng,
                resultdt = result.runDT,
                resultName = result.name,
                rs_dp = result.dp,
                units = result.units,
                comment = result.comment
            };

            // With no low and no high limit the range is cleared, even when refrng has text.
            if (string.IsNullOrEmpty(result.low) && string.IsNullOrEmpty(result.hi))
            {
                _result.referenceRange = string.Empty;
            }
            // With only one limit present, that limit becomes the whole range. With both present,
            // refrng is kept as is.
            if (!string.IsNullOrEmpty(result.low) && string.IsNullOrEmpty(result.hi))
            {
                _result.referenceRange = result.low;
            }
            if (string.IsNullOrEmpty(result.low) && !string.IsNullOrEmpty(result.hi))
            {
                _result.referenceRange = result.hi;
            }

            // Examples: "" and "POS" give TX; "5.2" and ">10" give NM.
            if (nr.notNumber)
                _result.valueType = "TX";
            else
                _result.valueType = "NM";

            return _result;
        }

        /// <summary>
        /// Tries three cases in order: an empty value, a plain decimal, then a decimal after a
        /// leading '&lt;' or '&gt;'. Anything else is returned as text. Math.Round takes dp only
        /// from 0 to 28, and a value outside that throws. Parsing uses the current culture, so the
        /// decimal separator depends on it.
        /// </summary>
        public numericResult returnDisplayableResult(int dp, string result, string flag)
        {
            numericResult nr = new numericResult();

            // The value is empty, so sResult stays an empty string and the flag is not copied.
            if (string.IsNullOrEmpty(result))
            {
                nr.notNumber = true;
                return nr;
            }

            decimal d = 0;
            if (decimal.TryParse(result, out d))
            {
                // Rounds to dp decimal places and pads to that width. For example, "5.456" with dp
                // 1 gives "5.5", and "5" with dp 2 gives "5.00".
                nr.sResult = Math.Round(d, dp).ToString(string.Format("F{0}", dp));
                nr.dResult = d;
                nr.flag = flag;
                return nr;
            }

            // Only a leading '<' or '>' is treated as a bound. Any other text is sent back
            // unchanged as not a number.
            if (result[0] != '<' && result[0] != '>')
            {
                nr.notNumber = true;
                nr.sResult = result;
                return nr;
            }

            // The modifier is stored before the rest is parsed. It stays set even when the rest
            // turns out not to be a number, for example "<abc".
            nr.modifier = result.Substring(0, 1);
            // A lone "<" leaves an empty remainder, which fails to parse and falls through to the
            // text case.
            if (decimal.TryParse(result.Substring(1, result.Length - 1), out d))
            {
                nr.sResult = Math.Round(d, dp).ToString(string.Format("F{0}", dp));
                // The modifier is put back in front, so ">10.25" with dp 1 gives ">10.3". The flag
                // is not copied in this case.
                nr.sResult = result.Substring(0, 1) + nr.sResult.Substring(0, nr.sResult.Length);
                nr.dResult = d;
                return nr;
            }

            // Here the text keeps its modifier, so "<abc" is sent back unchanged as not a number.
            nr.notNumber = true;
            nr.sResult = result;
            return nr;
        }
    }
}
