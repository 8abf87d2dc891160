/*
 * Polls on a timer and, for each chemistry device whose parameters turn on "can_download", gathers
 * open order rows for every test code mapped to that device, groups them by order uid, builds one
 * ASTM message per order, queues it for the device and saves the rows as downloaded. callBack
 * drives the passes, and getOrders does one pass over all devices. createDownload both builds the
 * message and marks each row "D" in memory, so it must run before setDownloaded, which stores that
 * status. All database access goes through Common.m_db, and any exception ends the current pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using xEngine.Framework;

namespace xEmr
{
    public class AutoDownload
    {
        ILogger m_log;
        xParamDictionary m_params;
        int waitTimeout { get; set; }

        public AutoDownload(ILogger logger_, int timeout_, xParamDictionary params_)
        {
            m_log = logger_;
            waitTimeout = timeout_;
            m_params = params_;
        }

        /// <summary>
        /// WaitOne returns true once the exit event is signalled, which ends the loop. A timeout
        /// returns false and starts another pass, so the first pass runs only after one full wait
        /// of waitTimeout milliseconds.
        /// </summary>
        public void callBack(ManualResetEvent exitEvent_)
        {
            while (true)
            {
                if (exitEvent_.WaitOne(waitTimeout))
                    break;

                getOrders();
            }

        }

        void getOrders()
        {
            try
            {
                List<xdevices> instruments = Common.m_db.ReadDevices((int)kvDeviceType.Chemistry);    //1 == instrument type
                foreach (xdevices dev in instruments)
                {
                    xParamDictionary deviceParams = Common.m_db.ReadParams(dev.device_name);
                    bool canDownload = deviceParams.ParamBool("can_download", "false");    //make sure toggle is on
                    if (!canDownload) continue;

                    // Orders are read per test code mapped to this device, so only tests this
                    // instrument can run are downloaded.
                    List<xSysITC> ITCs = Common.m_db.readITCS(dev.device_id);
                    List<xOrderData> orderData = new List<xOrderData>();
                    foreach (xSysITC itc in ITCs)
                    {
                        List<xOrderData> summary = Common.m_db.ReadOrderData("O", itc.itc_tcode);
                        if (summary != null)
                            orderData.AddRange(summary);
                    }

                    if (orderData.Count == 0) continue; //nothing to download

                    // Sorting by order_uid puts all rows of one order next to each other, which
                    // the grouping loop below needs. For example, uids A, B, A become A, A, B and
                    // give two messages; unsorted, they would give three, with order A split in
                    // two.
                    orderData = orderData.OrderBy(o => o.order_uid).ToList();

                    string currentUid = string.Empty;
                    List<xOrderData> workingSet = new List<xOrderData>();
                    foreach (xOrderData od in orderData)
                    {
                        //if this is a new uid, create an HL7 message for the previous order
                        if (currentUid != od.order_uid.ToString())
                        {
                            // The first row sees an empty working set and only starts a group.
                            // Later uid changes send and save the finished group before starting
                            // the next one.
                            if (workingSet.Count > 0)
                            {
                                xAstmStorage Storage = createDownload(workingSet, dev.device_id);

                                //post storage to host client
                                PostToHost(Storage, dev);

                                //update that orders are downloaded
                                setDownloaded(workingSet);

                                //clear the set
                                workingSet = null;
                            }

                            //start fresh for the new uid
                            workingSet = new List<xOrderData>();
                            currentUid = od.order_uid.ToString();
                        }
                        workingSet.Add(od);
                    }

                    // The loop never sends the group it is still filling. Since orderData is not
                    // empty here, this sends the last order's rows.
                    if (workingSet != null)
                    {
                        xAstmStorage Storage = createDownload(workingSet, dev.device_id);
                        PostToHost(Storage, dev);
                        setDownloaded(workingSet);
                        workingSet = null;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception skips the remaining devices for this pass. The next pass starts
                // after the next wait.
                Common.m_log.Error("Exception: " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// createDownload has already set each row's status to "D". This only saves the rows, so
        /// they are not picked up again as "O".
        /// </summary>
        void setDownloaded(List<xOrderData> list)
        {
            foreach (xOrderData od in list)
            {
                Common.m_db.UpdateOrderData(od);
            }
        }

        xAstmStorage createDownload(List<xOrderData> orderslist, int instrument)
        {
            // Needs a non-empty list whose rows share one order_uid. The patient, DOB, sex and
            // physician all come from the first patient of that order's stored HL7 message.
            xorders order = Common.m_db.ReadOrder(orderslist[0].order_uid.ToString());
            OrderData od = new OrderData();
            od.CreateOrder(order);

            xAstmStorage Storage = new xAstmStorage();

            xAstmPatient Patient = new xAstmPatient(Storage)
                {
                    f02_SequenceNr = 1,
                    f03_PracticeId = od.mrn,
                    f06_Patient = new xAstmPatientInfo(Storage)
                    {
                        c01_LastName = od.storage.Header.Patients[0].f05_Patient.c01_LastName,
                        c02_FirstName = od.storage.Header.Patients[0].f05_Patient.c02_FirstName,
                        c03_Initial = od.storage.Header.Patients[0].f05_Patient.c03_Initial
                    }
                };
            Patient.f09_Sex = od.storage.Header.Patients[0].f08_sex;
            // f07_DOB is converted with LocalDateTime, so the ASTM DOB is in the machine's local
            // time.
            Patient.f08_DOB = od.storage.Header.Patients[0].f07_DOB.LocalDateTime;

            Storage.Header.Patients.Add(Patient);

            // Each row becomes its own ASTM order record, numbered from 1 in list order. Each
            // record has one specimen ID and one instrument test code.
            int OrderNr = 1;
            foreach (xOrderData o in orderslist)
            {
                // A test code with no ITC for this instrument gives null, and reading itc_itc
                // then throws, which aborts the device loop.
                xSysITC itc = Common.m_db.ReadITCByTcode(o.order_itc, instrument);

                xAstmOrder Order = new xAstmOrder(Storage)
                    {
                        f02_SequenceNr = OrderNr++,
                        f03_SpecimenIds = new List<string>() { o.order_sampleid }
                    };
                xAstmTestInfo Test = new xAstmTestInfo(Storage) { c04_TestCode = itc.itc_itc };
                Order.f05_TestIds.Add(Test);

                // An order without ORC segments holds its OBRs directly under the patient.
                xHL7ObservationRequest obr = od.storage.Header.Patients[0].ORC.Count > 0 ? od.storage.Header.Patients[0].ORC[0].OBR[0] : od.storage.Header.Patients[0].OBR[0];
                // The same physician, taken from the first OBR found, is put on every order record
                // in this message.
                xAstmPhysicianInfo Ordering = new xAstmPhysicianInfo(Storage)
                {
                    c01_ID = obr.f16_OrderingProvider.c01_ID,
                    c02_LastName = obr.f16_OrderingProvider.c02_LastName,
                    c03_FirstName = obr.f16_OrderingProvider.c03_FirstName
                };
                Order.f17_OrderingPhysician.Add(Ordering);

                Patient.Orders.Add(Order);

                // The status changes only in memory here. setDownloaded saves it after the message
                // is queued.
                o.order_status = "D";
            }

            return Storage;
        }

        /// <summary>
        /// Serializes the ASTM message into an order wire message addressed to this one device. The
        /// sender uid comes from the "EmrDesktopUI_Uid" parameter and falls back to an empty Guid.
        /// </summary>
        void PostToHost(xAstmStorage Storage, xdevices instrument)
        {
            //serialize into packetBuffer
            PacketBuffer pb = new PacketBuffer();
            Storage.Serialize(pb);

            xwmOrder xwmOrd = new xwmOrder
            {
                MessageUid = Guid.NewGuid(),
                SendingEntityUidType = kvKey.xEmrClient,
                SendingEntityUid = new Guid(Common.m_db.Info.ParamString("EmrDesktopUI_Uid", Guid.Empty.ToString())),
                RecipientEntityUidType = kvKey.xEmrDevice,
                RecipientEntityUid = instrument.device_uid,
                SourceDeviceUid = Guid.Empty,
                BlobType = kvKey.xwmStorageAndOrderBlob1jd,
                BinaryBlob = pb.GetRangeCopy(0, pb.Length)
            };

            // The queue entry is routed by the device's parent engine uid and shares the wire
            // message's MessageUid with the output log row below.
            ResultsQueEntry entry = new ResultsQueEntry
            {
                MessageUid = xwmOrd.MessageUid,
                xEngineUid = instrument.device_parent_uid,
                Timestamp = DateTime.Now,
                ContainerXwmType = xwmOrd.GetType().AssemblyQualifiedName,
                xwm = xwmOrd
            };

            xoutlog outLog = new xoutlog
                {
                    timestamp = DateTime.Now,
                    log_description = string.Empty,
                    log_device_Uid = instrument.device_uid,
                    log_msg_Uid = entry.MessageUid,
                    log_status = (int)ClientStatus.ReadyForResults,
                    log_blob = xwmOrd.Serialize()
                };
            // The output log row is written before the message is queued, with status
            // ReadyForResults and the serialized wire message as its blob.
            Common.m_db.InsertOutputLog(outLog, 100);

            xClientDS.m_wireMsgOutQue.Add(entry);//using the result que to send orders to the instrument
        }
    }
}
