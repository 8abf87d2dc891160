using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// Background worker that sends analyzer results to host devices without user review, but only
    /// when every result flag passes the "auto_accept" setting.
    /// </summary>
    public class AutoAccept
    {
        ILogger m_log;
        xParamDictionary m_params;
        int waitTimeout { get; set; }

        public AutoAccept(ILogger logger_, int timeout_, xParamDictionary params_)
        {
            m_log = logger_;
            waitTimeout = timeout_;
            m_params = params_;
        }

        /// <summary>
        /// Thread body. It loops until the exit event is signalled, so each pass first sleeps for
        /// up to waitTimeout milliseconds. A timeout of 0 makes it spin without pausing.
        /// </summary>
        public void callBack(ManualResetEvent exitEvent_)
        {
            while (true)
            {
                // WaitOne returns true only when exit is signalled. A plain timeout falls through
                // to one processing pass.
                if (exitEvent_.WaitOne(waitTimeout))
                    break;

                if (Common.m_loggedInUser == null)      //we can't process till someone logs in
                    continue;

                // This reads the global Common.m_params, not the m_params passed to the
                // constructor. The "never" default means an unset key disables the whole pass.
                if (Common.m_params.ParamString("auto_accept", "never") == "never")
                    continue;

                // When orders exist, results are only sent if auto_match is on. With auto_match
                // off, nothing is accepted automatically, and the order-free path is not used as a
                // fallback.
                if (Common.m_hasOrders) //we've got an order list
                {
                    if (Common.m_params.ParamBool("auto_match", "false"))
                        autoAcceptWithOrders();
                }
                else //no orders. Auto-match doesn't apply
                    autoAcceptWithoutOrders();
            }
        }

        /// <summary>
        /// In this case, we don't bother to check if the MRN matches the current patient. 
        /// We just auto-accept, by patient sample ID, and only if all flags are within parameters.
        /// </summary>
        void autoAcceptWithoutOrders()
        {
            List<xresult> results = ConfigDbBase<xEmrConfigDb>.Instance.ReadResults();

            foreach (xresult result in results)
            {
                RunData rd = new RunData();
                rd.CreateRunData(result);
                // Results whose MRN has no stored patient are skipped and left in the result
                // table, so they are tried again on every pass.
                xpatient patient = ConfigDbBase<xEmrConfigDb>.Instance.ReadPatient(rd.mrn);
                if (patient != null)
                {
                    List<RunResults> runResultsList = Common.getResults(rd, patient.patient_sex, patient.patient_dob, rd.inst_params);

                    // One flag that fails the check blocks the whole run. A run with no results
                    // passes, because the loops find nothing to reject.
                    if (OkToAutoAcceptRunResults(runResultsList))
                    {
                        xphysicians physician = null;
                        // A value of 0 means no default physician. The message is then built with
                        // a null physician.
                        int defaultId = Common.m_params.ParamInt("default_physician", "0");
                        if (defaultId != 0)
                            physician = ConfigDbBase<xEmrConfigDb>.Instance.ReadPhysician(defaultId);

                        if (Common.m_params.ParamBool("auto_generate_sample", "false"))
                        {
                            string generateSampleId = string.Empty;
                            // If no ID can be generated, the analyzer's own specimen IDs are kept.
                            // On success, every panel in the run shares the single generated ID.
                            if (Common.getAutoSampleId(out generateSampleId))
                            {
                                foreach (RunResults runResults in runResultsList)
                                    runResults.specimenID = generateSampleId;
                            }
                        }

                        Hl7Out ho = new Hl7Out(patient, null, runResultsList, physician, null);
                        xHL7Storage Storage = ho.Create();

                        //post the results
                        PostToHost(Storage);

                        //delete the result
                        ConfigDbBase<xEmrConfigDb>.Instance.DeleteResult(rd.result_object);
                    }
                }
            }
        }

        /// <summary>
        /// Check whether all results are eligible to be auto accepted
        /// </summary>
        /// <param name="runResults"></param>
        /// <returns></returns>
        bool OkToAutoAcceptRunResults(List<RunResults> runResults)
        {
            // Every flag of every panel must pass. Any rejection ends the check early.
            foreach (RunResults res in runResults)
            {
                foreach (RunResult result in res.runResults)
                {
                    if (!OkToAutoAcceptResult(result.flag))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// We only auto-accept if there exists an order that exactly matches the results, and the results fit within parameters
        /// </summary>
        void autoAcceptWithOrders()
        {
            // Only the first order with matching results is processed in each pass. Other matching
            // orders wait for later passes.
            List<xorders> orders = ConfigDbBase<xEmrConfigDb>.Instance.ReadOrders();
            OrderData od = new OrderData();
            xorders valid_xorder = new xorders();
            List<RunData> runs = new List<RunData>();

            //first find an order that matches
            foreach (xorders order in orders)
            {
                // The same OrderData instance is refilled for each order. After the loop it holds
                // the last order read, which is the matched one when the loop breaks, so od is
                // valid below only in that case.
                od.CreateOrder(order);

                if (hasResults(od, out runs))
                {
                    valid_xorder = order;
                    break;
                }
            }

            // runs is reassigned by every hasResults call, so it is empty here unless the loop
            // broke on a match.
            if (runs.Count == 0)  //no orders that match results
                return;

            //we have a list of results with an exact match in sampleID
            //get analyzed data for this order
            List<WorkingRunResults> wrrList = new List<WorkingRunResults>();
            foreach (RunData run in runs)
            {
                WorkingRunResults wrr = new WorkingRunResults();
                wrr.run = run;

                // Results are evaluated with the order's sex and DOB rather than a patient record.
                foreach (RunResults res in Common.getResults(run, od.sex, od.dob.LocalDateTime, run.inst_params))
                    wrr.results.Add(res);

                wrrList.Add(wrr);
            }

            //now determine whether a result meets auto accept criteria
            List<WorkingRunResults> acceptList = new List<WorkingRunResults>();
            foreach (WorkingRunResults wrr in wrrList)
            {
                WorkingRunResults accepted = new WorkingRunResults();
                accepted.run = wrr.run;

                foreach (TestResults test in od.orderList)
                {
                    // A test is accepted only when exactly one panel in the run has its code. Zero
                    // or duplicate matches leave that test unaccepted.
                    List<RunResults> matches = wrr.results.FindAll(rr => rr.ts_code == test.ts_code);
                    if (matches.Count == 1)
                        //meets criteria if all results fall within auto_accept ranges
                        if (meetAutoAcceptCriteria(matches[0]))
                        {
                            if (Common.m_params.ParamBool("auto_generate_sample", "false"))
                            {
                                string generateSampleId = string.Empty;
                                // As in the order-free path, a failed call keeps the analyzer's
                                // specimen ID. Each accepted test gets its own call.
                                if (Common.getAutoSampleId(out generateSampleId))
                                    matches[0].specimenID = generateSampleId;
                            }

                            accepted.results.Add(matches[0]);
                        }

                }
                // A run goes forward only if every panel in it was accepted, as in the order-free
                // path, because its result row is deleted as a whole below. Otherwise it stays for
                // review.
                if (accepted.results.Count > 0 && accepted.results.Count == wrr.results.Count)
                    acceptList.Add(accepted);
            }

            if (acceptList.Count == 0) //nothing can be accepted
                return;

            //setup the HL7 message
            xHL7Storage Storage = initialize();

            //setup the patient and visit
            Storage = setupPatient(od.storage, Storage);

            //build a list Ids that we're going to send to the host
            List<xHL7ObservationRequest> reqs = new List<xHL7ObservationRequest>();

            //if no ORC, build a copy from the order data
            if (od.storage.Header.Patients[0].ORC.Count == 0)
            {
                // Order messages without ORC segments hold their OBRs directly under the patient,
                // so both layouts are flattened into a single OBR list.
                foreach (xHL7ObservationRequest obr in od.storage.Header.Patients[0].OBR)
                {
                    reqs.Add(obr);
                }
            }
            else //copy the OBR's from the order storage
            {
                foreach (xHL7CommonOrderSegment orc in od.storage.Header.Patients[0].ORC)
                {
                    foreach (xHL7ObservationRequest obr in orc.OBR)
                    {
                        reqs.Add(obr);
                    }
                }
            }

            //go through the results that we want to accept, and build an HL7 message
            //also keep track of the tests that we accepted
            List<string> acceptedTestList = new List<string>();
            foreach (WorkingRunResults accepted in acceptList)
            {
                //set up the results for this run
                foreach (RunResults result in accepted.results)
                {
                    // Results are tied to an order request by the host test code. Results whose
                    // code has no OBR are dropped from the message, yet their run is still deleted
                    // below.
                    xHL7ObservationRequest obr = reqs.Find(ob => ob.f04_TestId.c01_TestId == result.hostitc);
                    if (obr != null)
                    {
                        Storage = setupResults(result, Storage, obr);

                        xSysTests sysTest = ConfigDbBase<xEmrConfigDb>.Instance.ReadSysTestByITC(obr.f04_TestId.c01_TestId);
                        // The host code is mapped back to a system test code so it can be compared
                        // with order_itc on the order data rows.
                        acceptedTestList.Add(sysTest.ts_code);
                    }
                }
            }

            //post the results
            PostToHost(Storage);

            //delete the results
            foreach (WorkingRunResults accepted in acceptList)
                ConfigDbBase<xEmrConfigDb>.Instance.DeleteResult(accepted.run.result_object);

            //now update/delete the order
            List<xOrderData> odList = ConfigDbBase<xEmrConfigDb>.Instance.ReadOrderData(valid_xorder.uid);
            // Accepted tests are marked "V". Rows not matched keep their current status.
            foreach (string test in acceptedTestList)
            {
                xOrderData od1 = odList.Find(xo => xo.order_itc == test);

                if (od1 != null)
                    od1.order_status = "V";
            }

            //if all tests are verified, we can delete this order
            if (odList.Find(xo => xo.order_status != "V") == null)
            {
                foreach (xOrderData xod in odList)
                    ConfigDbBase<xEmrConfigDb>.Instance.DeleteOrderData(xod);

                ConfigDbBase<xEmrConfigDb>.Instance.DeleteOrder(valid_xorder);
            }
            else //just update the ones we have
            {
                foreach (xOrderData xod in odList)
                    ConfigDbBase<xEmrConfigDb>.Instance.UpdateOrderData(xod);
            }
        }

        /// <summary>
        /// Post Message to any interested EMR clients
        /// </summary>
        /// <param name="Storage"></param>
        void PostToHost(xHL7Storage Storage)
        {
            //serialize into packetBuffer
            PacketBuffer pb = new PacketBuffer();
            // The message is serialized once, and every host device receives its own copy of the
            // same bytes.
            Storage.Serialize(pb);

            //get list of clients, and check if they have a Host device. If so, send the message
            List<xClientInfo> clientList = xClientDS.GetClientList();

            foreach (xClientInfo client in clientList)
            {
                foreach (xdevices device in client.getDevices())
                {
                    //interested in Host devices
                    if (device.device_type == devType.Host)
                    {
                        xwmResults xwmRes = new xwmResults
                            {
                                MessageUid = Guid.NewGuid(),
                                SendingEntityUidType = kvKey.xEmrClient,
                                SendingEntityUid = new Guid(ConfigDbBase<xEmrConfigDb>.Instance.Info.ParamString("EmrDesktopUI_Uid", Guid.Empty.ToString())),
                                RecipientEntityUidType = kvKey.xEmrDevice,
                                RecipientEntityUid = device.device_uid,
                                SourceDeviceUid = Guid.Empty,
                                BlobType = kvKey.xwmStorageAndResultBlob4jd,
                                BinaryBlob = pb.GetRangeCopy(0, pb.Length)
                            };
                        // The message is only queued here. Whether it is delivered does not affect
                        // the result deletion that follows this call.
                        Common.QueWireMessage(xwmRes);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Compare order with result. If this is a HIS, only match the MRN. 
        /// If this is a LIS, only match sampleID (which should be unique anyway)
        /// </summary>
        /// <param name="order"></param>
        /// <param name="run"></param>
        /// <returns></returns>
        bool hasResults(OrderData order, out List<RunData> runs)
        {
            // Results are reread from the database for each order tried, so one pass performs one
            // read per order until a match is found.
            List<xresult> results = ConfigDbBase<xEmrConfigDb>.Instance.ReadResults();
            runs = new List<RunData>();

            foreach (xresult result in results)
            {
                RunData run = new RunData();
                run.CreateRunData(result);
                if (IsorderRunMatch(order, run))
                    runs.Add(run);
            }

            return runs.Count > 0;
        }

        /// <summary>
        /// Check whether all results are eligible for auto accept
        /// </summary>
        /// <param name="runResults"></param>
        /// <returns></returns>
        bool meetAutoAcceptCriteria(RunResults runResults)
        {
            foreach (RunResult result in runResults.runResults)
            {
                if (!OkToAutoAcceptResult(result.flag))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Empty or null flags always pass. Otherwise the rule is: "always" accepts any flag, "N"
        /// always passes, "H" and "L" pass only under "abnormal", and every other flag is rejected.
        /// </summary>
        bool OkToAutoAcceptResult(string flag)
        {
            if (string.IsNullOrEmpty(flag))
                return true;

            // The default here differs from the callBack check. callBack has already skipped the
            // pass when the key was absent, so this default does not come into play during normal
            // processing.
            string auto_accept = Common.m_params.ParamString("auto_accept", "never:");
            if (auto_accept == "always")
                return true;

            switch (flag)
            {
                case "N":   //always OK
                    return true;

                case "H":   //so long as we can auto accept something outside ref range
                case "L":
                    if (auto_accept == "abnormal")
                        return true;
                    else
                        return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Different logic depending on which application is in use
        /// </summary>
        /// <param name="order"></param>
        /// <param name="run"></param>
        /// <returns></returns>
        bool IsorderRunMatch(OrderData order, RunData run)
        {
            // With match_on_mrn, every result for the same patient matches the order. Otherwise
            // only an equal sample ID matches.
            if (Common.m_params.ParamBool("match_on_mrn", "false"))
                return order.mrn == run.mrn;

            return order.sampleId == run.sampleId;
        }

        #region HL7

        /// <summary>
        /// Setup an Outbound HL7 message from scratch, since we don't have any patient/visit info yet
        /// </summary>
        /// <returns></returns>
        xHL7Storage initialize()
        {
            xHL7Storage Storage = new xHL7Storage();

            // Builds an ORU^R01 header for HL7 version 2.3. AL and NE set the acknowledgement
            // types, and the processing ID and application names come from settings.
            xHL7Header Header = new xHL7Header(Storage)
            {
                f03_SendingApplication = new xHL7DH(Storage) { NameSpaceID = Common.m_params.ParamString("sending_app", "xEmr") },
                f04_SendingFacility = new xHL7DH(Storage) { NameSpaceID = Common.m_params.ParamString("sending_facility", "") },
                f05_ReceivingApplication = new xHL7DH(Storage) { NameSpaceID = Common.m_params.ParamString("receiving_app", "") },
                f06_ReceivingFacility = new xHL7DH(Storage) { NameSpaceID = Common.m_params.ParamString("receiving_facility", "VSW") },
                f07_Timestamp = DateTime.Now,
                f09_MessageType = "ORU^R01",
                f10_MessageControlId = Guid.NewGuid().ToString(),
                f11_ProcessingId = Common.m_params.ParamString("processing_id", "T"),
                f12_VersionId = "2.3",
                f15_AcceptAckType = "AL",
                f16_ApplicationAckType = "NE"
            };

            Storage.Header = Header;

            return Storage;
        }

        /// <summary>
        /// setup an HL7 patient from the analyzed data
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="Storage"></param>
        /// <returns></returns>
        xHL7Storage setupPatient(xHL7Storage order, xHL7Storage Storage)
        {
            // Only the first patient in the order message is copied. The order must hold at least
            // one patient with name and mother's maiden name parts present.
            xHL7Patient Patient = new xHL7Patient(Storage)
                {
                    f01_SequenceNr = 1,
                    f02_PatientIdExternal = order.Header.Patients[0].f02_PatientIdExternal,
                    f03_PatientIdInternal = order.Header.Patients[0].f03_PatientIdInternal,
                    f05_Patient = new xHL7PatientInfo(Storage)
                    {
                        c01_LastName = order.Header.Patients[0].f05_Patient.c01_LastName,
                        c02_FirstName = order.Header.Patients[0].f05_Patient.c02_FirstName,
                        c03_Initial = order.Header.Patients[0].f05_Patient.c03_Initial
                    },
                    f06_MothersMaiden = new xHL7PatientInfo(Storage)
                    {
                        c01_LastName = order.Header.Patients[0].f06_MothersMaiden.c01_LastName,
                        c02_FirstName = order.Header.Patients[0].f06_MothersMaiden.c02_FirstName,
                        c03_Initial = order.Header.Patients[0].f06_MothersMaiden.c03_Initial
                    },
                    f07_DOB = order.Header.Patients[0].f07_DOB,
                    f08_sex = order.Header.Patients[0].f08_sex,
                    f19_SSN = order.Header.Patients[0].f19_SSN
                };

            Storage.Header.Patients.Add(Patient);

            xHL7Visit PV1 = new xHL7Visit(Storage)
                {
                    f01_SequenceNr = 1
                };

            // Visit details are copied only when the order has a PV1. Otherwise an empty visit
            // with sequence 1 is sent.
            if (order.Header.Patients[0].PV1 != null)
            {
                PV1.f07_AttendingDoc = order.Header.Patients[0].PV1.f07_AttendingDoc;
                PV1.f08_ReferringDoc = order.Header.Patients[0].PV1.f08_ReferringDoc;
                PV1.f09_ConsultingDoc = order.Header.Patients[0].PV1.f09_ConsultingDoc;
                PV1.f17_AdmittingDoc = order.Header.Patients[0].PV1.f17_AdmittingDoc;
                PV1.f19_VisitId = order.Header.Patients[0].PV1.f19_VisitId;
            }

            Patient.PV1 = PV1;

            return Storage;
        }

        /// <summary>
        /// set up the results in an outbound HL7 message
        /// </summary>
        /// <param name="runResults"></param>
        /// <param name="Storage"></param>
        /// <returns></returns>
        xHL7Storage setupResults(RunResults runResults, xHL7Storage Storage, xHL7ObservationRequest oObr)
        {
            xHL7Patient Patient = Storage.Header.Patients[0];

            // A new ORC/OBR pair is added for each accepted panel, so every OBR's sequence number
            // is 1.
            int seq = 1;

            xHL7CommonOrderSegment ORC = new xHL7CommonOrderSegment(Storage)
            {
                f02_PlacerOrderNumber = oObr.f02_PlacerOrderNumber,
                f03_FillerOrderNumber = runResults.specimenID,
                f09_TransactionDateTime = DateTime.Now,
                f12_OrderingProvider = new xHL7PhysicianInfo(Storage)
                {
                    c01_ID = oObr.f16_OrderingProvider.c01_ID,
                    c02_LastName = oObr.f16_OrderingProvider.c02_LastName,
                    c03_FirstName = oObr.f16_OrderingProvider.c03_FirstName,
                    c04_Initial = oObr.f16_OrderingProvider.c04_Initial.Length == 0 ? string.Empty : oObr.f16_OrderingProvider.c04_Initial.Substring(0,1),
                    c08_SourceTable = "U"
                }
            };
            Patient.ORC.Add(ORC);

            xHL7ObservationRequest OBR = new xHL7ObservationRequest(Storage)
            {
                f01_SequenceNr = seq++,
                f02_PlacerOrderNumber = oObr.f02_PlacerOrderNumber,
                f03_FillerOrderNumber = runResults.specimenID,
                f04_TestId = new xHL7TestInfo(Storage)
                {
                    c01_TestId = runResults.hostitc,
                    c02_TestName = runResults.ts_name
                },
                f16_OrderingProvider = ORC.f12_OrderingProvider,
                f22_ResultsReported = DateTime.Now,
                f25_ResultStatus = "F"
            };
            ORC.OBR.Add(OBR);

            // Numbers the OBX segments 1, 2, 3 and so on within this panel's OBR.
            int resSeq = 1; //this is the result number for this specimen
            // The observer is the logged-in user. callBack checks that someone is logged in before
            // this point, but a logout between that check and this line would leave user null.
            xuser user = Common.m_loggedInUser;
            xHL7PhysicianInfo orderedBy = new xHL7PhysicianInfo(Storage)
            {
                c01_ID = user.user_code,
                c02_LastName = user.user_lname,
                c03_FirstName = user.user_fname
            };

            xHL7ProducerInfo producer = new xHL7ProducerInfo(Storage)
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

            Hl7Out hl7Out = new Hl7Out();

            foreach(RunResult result in runResults.runResults)
            {
                Hl7Out.HL7OutResults hlResults = hl7Out.getResult(result);

                xHL7Result OBX = new xHL7Result(Storage)
                {
                    f01_SequenceNr = resSeq++,
                    f02_ValueType = hlResults.valueType,
                    f03_TestIds = new xHL7TestInfo(Storage)
                    {
                        c01_TestId = result.hostirc,
                        c02_TestName = result.name,
                        c03_CodingSystem = "L"
                    },
                    f05_ResultValues = hlResults.observation,
                    f06_Units = new xHL7UnitsInfo(Storage){ 
                            c02_Text = hlResults.units,
                            c03_CodingSystem = "L"},
                    f07_ReferenceRanges = hlResults.referenceRange,
                    f08_ResultAbnormal = new List<string>() { hlResults.flag },
                    f11_ResultStatus = "F",
                    f14_ObservationTimestamp = hlResults.resultdt,
                    f15_ProducerId = producer,
                    f16_ObserverId = orderedBy
                };

                //set any comments
                if (!string.IsNullOrEmpty(result.comment))
                {
                    xHL7Comment comment = new xHL7Comment(Storage)
                    {
                        f01_SequenceNr = 1,
                        f02_CommentSource = "P",
                        f03_CommentText = result.comment
                    };

                    OBX.NTE.Add(comment);
                }
                
                OBR.OBX.Add(OBX);
            }

            return Storage;
        }

        #endregion

        /// <summary>
        /// Pairs one stored run with the panels chosen from it.
        /// </summary>
        class WorkingRunResults
        {
            public RunData run { get; set; }
            public List<RunResults> results = new List<RunResults>();
        }
    }
}
