/*
 * Drains the inbound and holding wire-message queues on a worker loop and applies each message to
 * the shared client and device state. Logins create or refresh a client record and its heartbeat
 * timer, device info registers devices and routes, heartbeats restart the timer, orders and
 * results are stored in the config database, and status reports update output-log entries.
 * callBack passes each message to the HandleWireMessage overload matching its runtime type, and
 * each overload takes xClientDS.SyncRoot before calling the matching process method. Results and
 * orders whose connection or source device isn't registered yet are parked in the holding queue
 * and retried by callBack once their xEngine has a client with that device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace xEmr
{     
    /// <summary>
    /// Derives from Control so that it owns a window handle, through which the worker loop posts
    /// tray updates with InvokeIfRequired.
    /// </summary>
    public class xwm_InQue :Control
    {
        /// <summary>
        /// Milliseconds callBack waits on the exit event before each pass. A pass handles at most
        /// one held and one inbound message, so this also limits throughput: 100 allows about ten
        /// passes a second, and 0 makes the loop spin without pausing.
        /// </summary>
        Int32 WaitTimeout { get; set; }

        /// <summary>
        /// Injected logger used for login, device and ack messages; the handlers also write to
        /// Common.m_log.
        /// </summary>
        xEngine.Framework.ILogger m_log;
        xEngine.Framework.xParamDictionary m_params;

        /// <summary>
        /// timeout_ becomes WaitTimeout in milliseconds. The handle is created here, before
        /// callBack runs, so InvokeIfRequired has a target from the first message on.
        /// </summary>
        public xwm_InQue(xEngine.Framework.ILogger logger_, Int32 timeout_, xEngine.Framework.xParamDictionary params_)
        {
            m_log = logger_;
            WaitTimeout = timeout_;
            m_params = params_;
            // The handle belongs to the creating thread (EmrUIBase's, the UI thread), so the tray
            // updates below are posted there from the worker.
            CreateHandle();
        }

        /// <summary>
        /// Runs until exitEvent_ is set, blocking its caller. Each pass first looks at the head of
        /// the holding queue. If that entry's xEngine now has a client with its source device, the
        /// entry is handled and the pass ends, so parked messages drain before new ones. Otherwise
        /// one entry is taken from the inbound queue. Only the head of the holding queue is
        /// inspected on each pass.
        /// </summary>
        public void callBack(System.Threading.ManualResetEvent exitEvent_)
        {
            while (true)
            {
                // WaitOne returns true as soon as the event is signalled, which ends the loop; a
                // timeout just starts the next pass.
                if (exitEvent_.WaitOne(WaitTimeout)) break;

                if (!xClientDS.m_wireMsgHoldingQue.isEmpty)
                {
                    // Peek leaves the entry in place, so it is removed only once both its client
                    // and its device are found.
                    xwmHoldingQue held = xClientDS.m_wireMsgHoldingQue.Peek();
                    // Held entries are matched by the xEngine that sent them, not by the
                    // connection, since the connection they arrived on may have closed and a new
                    // one logged in.
                    xClientInfo heldClient = xClientDS.GetClientResourceByxEngine(held.xEngineUID);
                    if (heldClient != null)
                    {
                        xEngine.Framework.xdevices heldDevice = heldClient.GetDevice(held.xwm.SourceDeviceUid);
                        if (heldDevice != null)
                        {
                            // Removes the entry from the holding queue before handling it; if the
                            // handler parks it again, it re-enters at the back.
                            held = xClientDS.m_wireMsgHoldingQue.Next();
                            m_log.Debug2("Processing " + held.xwm.GetType().AssemblyQualifiedName + Environment.NewLine +
                                "Wire Message for Client " + heldDevice.device_uid.ToString());
                            // Passes the current connection's ResourceUid, so the handler resolves
                            // this logged-in client rather than the connection the message first
                            // arrived on.
                            HandleWireMessage((dynamic)held.xwm, heldClient.ResourceUid);
                            // Skips the inbound queue on this pass, giving held messages priority
                            // while they are ready.
                            continue;
                        }
                    }
                    // Not ready yet: with other entries behind it, it goes to the back of the queue
                    // (one move per pass), so an xEngine or device that never registers does not
                    // hold up the others.
                    if (xClientDS.m_wireMsgHoldingQue.Count > 1)
                        xClientDS.m_wireMsgHoldingQue.Add(xClientDS.m_wireMsgHoldingQue.Next());
                }

                if (!xClientDS.m_wireMsgInQue.isEmpty)
                {
                    // Reached only on passes where no held message was handled.
                    WireMessageIn incoming = xClientDS.m_wireMsgInQue.Next();
                    m_log.Debug2("Processing " + incoming.xwm.GetType().AssemblyQualifiedName + Environment.NewLine +
                        "Wire Message for Client " + incoming.m_clientGuid.ToString());
                    // m_clientGuid is the resource id of the connection the message arrived on,
                    // which every handler resolves with GetClientInfoByResource.
                    HandleWireMessage((dynamic)incoming.xwm, incoming.m_clientGuid);
                }
            }
        }

        /// <summary>
        /// Handles results. The message is parked with the sending xEngine's uid unless both the
        /// connection's client and the source device are registered; otherwise processResults
        /// stores it. The whole step runs under SyncRoot.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmResults xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                Common.m_log.Debug4("Starting to processing xwmResults");
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                // A connection closed since the message came is held as an unregistered device is,
                // for its xEngine's next login.
                if (thisClient == null || thisClient.GetDevice(xwm_.SourceDeviceUid) == null)
                {
                    // The held entry keeps the message object and its type name, a new MessageUid
                    // and the arrival time. xEngineUID is what callBack later matches against
                    // logged-in clients.
                    xwmHoldingQue held = new xwmHoldingQue();
                    held.MessageUid = Guid.NewGuid();
                    held.xEngineUID = xwm_.SendingEntityUid;
                    held.Timestamp = DateTime.Now;
                    held.ContainerXwmType = xwm_.GetType().AssemblyQualifiedName;
                    held.xwm = xwm_;
                    xClientDS.m_wireMsgHoldingQue.Add(held);
                    return;
                }
                // thisClient is non-null and owns the device at this point, so the device check in
                // processResults passes.
                processResults(xwm_, thisClient);
                Common.m_log.Debug4("Finished Processing xwmResults");
            }
        }

        /// <summary>
        /// Login needs no device, so a null client is passed on and rejected by processLogin with
        /// an error log.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmLogin xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                processLogin(xwm_, thisClient);
            }
        }

        /// <summary>
        /// Device info for an unknown connection is dropped with an Info log, not parked in the
        /// holding queue.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmDeviceInfo xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                if (thisClient == null)
                {
                    Common.m_log.Info("xEmr: Received Device Info for a non-existing resource: " + client.ToString());
                    return;
                }
                processDeviceInfo(xwm_, thisClient);
            }
        }

        /// <summary>
        /// Heartbeats restart the compliance timer only for connections that have logged in; a
        /// heartbeat that arrives before login is ignored.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmHeartbeat xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                if (thisClient == null)
                {
                    Common.m_log.Info("xEmr: Received Heartbeat for a non-existing resource: " + client.ToString());
                    return;
                }
                if (thisClient.xEngineUid != Guid.Empty) //registered client  stop and  restart the heartbeat complaince timer
                {
                    thisClient.offLine = false;
                    xClientDS.Heartbeat(xClientDS.TimerAction.restart, thisClient);
                }
            }
        }

        /// <summary>
        /// Mirrors the results handler: an unregistered connection or device parks the order in the
        /// holding queue, otherwise processOrder stores it.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmOrder xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                Common.m_log.Debug4("Starting to process xwmOrder");
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                // A connection closed since the message came is held as an unregistered device is,
                // for its xEngine's next login.
                if (thisClient == null || thisClient.GetDevice(xwm_.SourceDeviceUid) == null)
                {
                    xwmHoldingQue held = new xwmHoldingQue();
                    held.MessageUid = Guid.NewGuid();
                    held.Timestamp = DateTime.Now;
                    held.xEngineUID = xwm_.SendingEntityUid;
                    held.ContainerXwmType = xwm_.GetType().AssemblyQualifiedName;
                    held.xwm = xwm_;
                    xClientDS.m_wireMsgHoldingQue.Add(held);
                    return;
                }
                processOrder(xwm_, thisClient);
                Common.m_log.Debug4("Finished Processing xwmOrder");
            }
        }

        /// <summary>
        /// Status reports for unknown connections are dropped with an Info log rather than held.
        /// </summary>
        private void HandleWireMessage(xEngine.Framework.xwmStatusReport xwm_, Guid client)
        {
            lock (xClientDS.SyncRoot)
            {
                Common.m_log.Debug4("Starting to processing xwmStatusReport");
                xClientInfo thisClient = xClientDS.GetClientInfoByResource(client);
                if (thisClient == null)
                {
                    Common.m_log.Info("xEmr: Received Status Report for a non-existing resource: " + client.ToString());
                    return;
                }
                processStatusReport(xwm_, thisClient);
                Common.m_log.Debug4("Finished Processing xwmStatusReport");
            }
        }

        /// <summary>
        /// Registers each device listed in the message for this client. A device not yet on the
        /// client is looked up in the config database. If it is missing there too, it is inserted
        /// with this xEngine as parent, given a new online xDeviceInfo entry and, if bidirectional,
        /// an enabled route, and then joins the client's device list. A device found in the
        /// database joins the list, and its existing xDeviceInfo, if any, is set online. A device
        /// already on the client only sets the client online. Returns true whenever the client has
        /// logged in.
        /// </summary>
        public bool processDeviceInfo(xEngine.Framework.xwmDeviceInfo thisMsg, xClientInfo thisEngine)
        {
            // A connection that has not logged in has no xEngine uid, so its devices would have no
            // parent and the message is refused.
            if (thisEngine.xEngineUid == Guid.Empty)
            {
                m_log.Error("Received Device Info message for non existent xEngine");
                return false;
            }
            Common.m_log.Debug("Registering Devices");
            foreach (var item in thisMsg.Devices)
            {

                xEngine.Framework.xdevices  thisDevice = thisEngine.GetDevice(item.DeviceUid);
                if (thisDevice == null)
                {
                    // Reads by device uid, so a device seen in an earlier session is reused from
                    // its stored record instead of being inserted again.
                    thisDevice =
                        xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.ReadDevice(item.DeviceUid);

                         if (thisDevice == null)
                         {
                             Common.m_log.Debug("Registering new device:");
                            thisDevice = new xEngine.Framework.xdevices();
                            // device_id is set to -1 before InsertDevice; the lookups in this
                            // class use the uid, not the id.
                            thisDevice.device_id=-1;
                            thisDevice.device_uid = item.DeviceUid;
                            thisDevice.device_parent_uid = thisEngine.xEngineUid;
                            thisDevice.device_name = item.DeviceName;
                            thisDevice.device_description = item.DeviceDesc;
                            thisDevice.device_type = (int)item.DeviceType;

                            xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertDevice(thisDevice);

                            Common.m_log.Debug("    Guid: " + item.DeviceUid.ToString());
                            Common.m_log.Debug("    Name: " + item.DeviceName);
                            Common.m_log.Debug("    Type: " + item.DeviceType);

                    xDeviceInfo di = new xDeviceInfo();
                    di.device = thisDevice;
                    di.offLine = false;
                    // Only newly created devices get an xDeviceInfo entry here; devices found in
                    // the database rely on an entry already present, which the other branch looks
                    // up.
                    xClientDS.xDeviceInfo.Add(di);

                    // The route is inserted only when the device itself is first created, so a
                    // device already known to the database gets no new route.
                    if (thisDevice.device_type == (int)xEngine.Framework.kvDeviceType.BidirectionalInterface)
                            {
                        xEngine.Framework.xroutes thisRoute = new xEngine.Framework.xroutes();
                        thisRoute.enabled = true;
                        thisRoute.dst_xEngine_uid = thisDevice.device_parent_uid;
                        thisRoute.dst_device_uid = thisDevice.device_uid;
                        xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertEmrRoute(thisRoute);
                    }
                    // Adding the device to the client is what lets later results and orders from
                    // it pass the GetDevice checks and releases its held messages in callBack.
                    thisEngine.devices.Add(thisDevice);
                }
                else
                {
                    m_log.Debug("Registering existing device");
                    Common.m_log.Debug("    Guid: " + item.DeviceUid.ToString());
                    Common.m_log.Debug("    Name: " + item.DeviceName);
                    Common.m_log.Debug("    Type: " + item.DeviceType);

                    thisEngine.devices.Add(thisDevice);

                    // Matches by device_uid; if no entry exists, the device is still added to the
                    // client, just without a status entry.
                    xDeviceInfo di = xClientDS.xDeviceInfo.Find(info => info.device.device_uid == thisDevice.device_uid);
                    if (di != null)
                    {
                        di.offLine = false;
                    }
                }
            }
            else
            {
                    m_log.Debug(" Re-Registering existing device");

                    Common.m_log.Debug("    Guid: " + item.DeviceUid.ToString());
                    Common.m_log.Debug("    Name: " + item.DeviceName);
                    Common.m_log.Debug("    Type: " + item.DeviceType);
                    // Sets the client, not the device, online when the device is already
                    // registered on it.
                    thisEngine.offLine = false;
                }
            }
            return true;
        }

        /// <summary>
        /// A connection whose xEngineUid is still empty is logging in for the first time. If
        /// another client record already exists for the same xEngine, that older connection's timer
        /// is stopped and it is disconnected before the new connection takes over the identity. A
        /// connection that has already logged in just refreshes its data. Errors are logged and
        /// swallowed, so the result is true for any non-null client.
        /// </summary>
        public bool processLogin(xEngine.Framework.xwmLogin thisMsg, xClientInfo thisClient)
        {
            if (thisClient == null)
            {
                Common.m_log.Error("Invalid Client Info");
                return false;
            }
            Common.m_log.Debug("Processing Login for xEngine " + thisMsg.SendingEntityUid.ToString());
            try
            {
                if (thisClient.xEngineUid == Guid.Empty)
                {
                    xClientInfo existingClient = xClientDS.GetClientResourceByxEngine(thisMsg.SendingEntityUid);
                    if (existingClient != null)
                    {
                        // The old record's timer is stopped before the disconnect, so it is no
                        // longer running while that connection is removed.
                        existingClient.stopTimer();
                        Common.m_log.Debug(string.Format("Disconnecting Client ResourceID = {0}", existingClient.ResourceUid));
                        xClientDS.Disconnect(existingClient.ResourceUid);

                        Common.m_log.Debug("Re-Login of existing xEngine UID: " + thisMsg.SendingEntityUid.ToString() + " ");

                        // Both branches build the client data the same way; they differ only in
                        // whether an older connection is dropped first.
                        createClientData(thisMsg, thisClient);

                    }
                    else
                    {
                        Common.m_log.Debug("First Time Login for this xEngine UID: " + thisMsg.SendingEntityUid.ToString());
                        createClientData(thisMsg, thisClient);
                    }
                }
                else
                {
                    Common.m_log.Debug("Updating Client for existing xEngine UID: " + thisMsg.SendingEntityUid.ToString() + " ");
                    updateClientData(thisMsg, thisClient);
                }
            }
            catch (Exception ex)
            {
                Common.m_log.Error("Exception in LogIn Message: " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Refresh for a connection that has already logged in. The xEngine uid is kept and the
        /// name and heartbeat period are replaced. The existing timer is stopped first and
        /// restarted last, after the new period is set.
        /// </summary>
        private void updateClientData(xEngine.Framework.xwmLogin thisMsg, xClientInfo thisClient)
        {
            thisClient.stopTimer();

            thisClient.name = thisMsg.SendingEntityName;
            // Interval times 1000 plus a 5000 margin: an interval of 30 gives 30 * 1000 + 5000 =
            // 35000.
            thisClient.heartBeat = (thisMsg.HeartbeatInterval * 1000) + 5000;
            thisClient.offLine = false;

            m_log.Info("Client Login: " + thisClient.name);
            m_log.Info("MessageUid =" + thisMsg.MessageUid.ToString());
            m_log.Info("WantAck =" + thisMsg.fWantAck.ToString());
            m_log.Info("SendingEnitityUid = " + thisMsg.SendingEntityUid.ToString());
            m_log.Info("RecipientEntityUid = " + thisMsg.RecipientEntityUid.ToString());
            m_log.Info("Client ID = " + thisClient.ResourceUid.ToString());

            // The ack carries Guid.Empty as its reference, not the login's MessageUid.
            if (thisMsg.fWantAck)
            {
                sendAck(thisClient, Guid.Empty);
            }
            thisClient.startTimer();
        }

        /// <summary>
        /// First login on this connection: binds it to the sending xEngine, which makes later
        /// device info and heartbeats from it accepted, and creates the heartbeat timer before
        /// starting it.
        /// </summary>
        private void createClientData(xEngine.Framework.xwmLogin thisMsg, xClientInfo thisClient)
        {
            thisClient.xEngineUid = thisMsg.SendingEntityUid;
            thisClient.name = thisMsg.SendingEntityName;
            thisClient.heartBeat = (thisMsg.HeartbeatInterval * 1000) + 5000;
            thisClient.offLine = false;

            m_log.Info("Client Login: " + thisClient.name);
            m_log.Info("MessageUid =" + thisMsg.MessageUid.ToString());
            m_log.Info("WantAck =" + thisMsg.fWantAck.ToString());
            m_log.Info("SendingEnitityUid = " + thisMsg.SendingEntityUid.ToString());
            m_log.Info("RecipientEntityUid = " + thisMsg.RecipientEntityUid.ToString());
            m_log.Info("Client ID = " + thisClient.ResourceUid.ToString());

            if (thisMsg.fWantAck)
            {
                sendAck(thisClient, Guid.Empty);
            }

            // createTimer is called only here; the update path stops and restarts the timer made
            // here.
            thisClient.createTimer();
            thisClient.startTimer();
        }

        /// <summary>
        /// Builds an OK xwmStatus addressed from this desktop's configured uid to the client's
        /// xEngine, serializes it and queues it on the client's connection. Any failure is logged
        /// and not rethrown, so the login still completes.
        /// </summary>
        private void sendAck(xClientInfo client_, Guid gRef)
        {
            try
            {
                xEngine.Framework.xwmStatus xwm = new xEngine.Framework.xwmStatus();
                xwm.MessageUid = Guid.NewGuid();
                xwm.SendingEntityUidType = xEngine.Framework.kvKey.xEmrClient;
                // The sender uid comes from the EmrDesktopUI_Uid setting; new Guid throws if the
                // stored text is not a Guid, and the catch logs it.
                xwm.SendingEntityUid = new Guid(xEngine.Framework.ConfigDbBase<
                    xEngine.Framework.xEmrConfigDb>.Instance.Info.ParamString("EmrDesktopUI_Uid", Guid.Empty.ToString()));
                xwm.RecipientEntityUidType = xEngine.Framework.kvKey.xEngineClient;
                xwm.RecipientEntityUid = client_.xEngineUid;
                xwm.RefMessageUid = gRef;
                xwm.StatusCode = xEngine.Framework.kvStatusCode.OK;

                m_log.Debug3("Sending Ack to Client Guid: " + client_.ResourceUid.ToString());
                m_log.Debug3("MessageUID: " + xwm.MessageUid.ToString());
                m_log.Debug3("SendingEntityUid: " + xwm.SendingEntityUid.ToString());
                m_log.Debug3("RecipientEnitityUid: " + xwm.RecipientEntityUid.ToString());
                m_log.Debug3("RefMessageUid: " + xwm.RefMessageUid.ToString());

                byte[] payload = xwm.Serialize();

                xEngine.Framework.PacketBuffer p = new xEngine.Framework.PacketBuffer(payload, payload.Length, false);

                // Written to the connection by its ResourceUid, with a new Guid for each write.
                xClientDS.m_connector.AsyncWrite(client_.ResourceUid, Guid.NewGuid(), p);
            }
            catch (Exception ex)
            {
                m_log.Error("Exception:");
                m_log.Error(ex.Message);
                m_log.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores an order and indexes it. The raw message is saved as a blob under a new order
        /// uid, and OrderData parses that record for the MRN, sample id and ordered tests. The
        /// patient is found by MRN or created from the first patient in the header. One xOrderData
        /// row per test is then inserted with status "O". Any exception is logged and the method
        /// returns false.
        /// </summary>
        public bool processOrder(xEngine.Framework.xwmOrder thisMsg, xClientInfo thisClient)
        {
            try
            {
                xEngine.Framework.xdevices sourceDevice = thisClient.GetDevice(thisMsg.SourceDeviceUid);
        
                if (sourceDevice == null)
                {
                    m_log.Error("Order Received from an un-registered device");
                    return false;
                }
        
                // Insert order in database for record
                xEngine.Framework.xorders thisOrder = new xEngine.Framework.xorders();
                thisOrder.uid = Guid.NewGuid();
                thisOrder.source_device_uid = sourceDevice.device_uid;
                thisOrder.timestamp = DateTime.Now;
                // OrderData.CreateOrder below works from this stored record rather than from the
                // message object, so the blob must be set before that call.
                thisOrder.blob = thisMsg.Serialize();
                Common.m_log.Debug4("Orders: Inserting Order");
                xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertOrder(thisOrder);
                Common.m_log.Debug4("Orders: Finished Inserting Order");
        
                Common.m_log.Debug4("Orders: Creating OrderData");
                OrderData od = new OrderData();
                od.CreateOrder(thisOrder);
                Common.m_log.Debug4("Orders: OrderData Created");
        
                // Check if patient is in the database
                Common.m_log.Debug4("Orders: Checking if Patient Exists");
                xEngine.Framework.xpatient thisPatient = xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.ReadPatient(od.mrn);
                Common.m_log.Debug4("Orders: Finished Checking Patient");
        
                // It they aren't create a patient entry
                if (thisPatient == null)
                {
                    Common.m_log.Debug4("Orders: Creating New Patient");
                    // Only Patients[0] is used; a header with no patients throws here, and the
                    // catch returns false. LocalDateTime converts the stored date of birth to this
                    // machine's local time.
                    thisPatient = new xEngine.Framework.xpatient()
                    {
                        patient_mrn     = od.mrn,
                        patient_fname   = od.storage.Header.Patients[0].f05_Patient.c02_FirstName,
                        patient_lname   = od.storage.Header.Patients[0].f05_Patient.c01_LastName,
                        patient_initial = od.storage.Header.Patients[0].f05_Patient.c03_Initial,
                        patient_sex     = od.storage.Header.Patients[0].f08_sex,
                        patient_ssn     = od.storage.Header.Patients[0].f19_SSN,
                        patient_dob     = od.storage.Header.Patients[0].f07_DOB.LocalDateTime
                    };
                    Common.m_log.Debug4("Orders: Inserting Patient");
                    xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertPatient(thisPatient);
                    Common.m_log.Debug4("Orders: Patient Inserted");
                }
        
                // The tray update comes before the per-test rows are written, so it is issued even
                // if one of those inserts later fails.
                this.InvokeIfRequired(code =>
                {
                    Common.UpdateProcessIcon(sourceDevice);
                    Common.SetBalloonTip(sourceDevice.device_description, "New Order Received");
                }, false);
        
                // Each row links the order uid, the patient and the sample id to one test code; an
                // order with an empty test list stores only the order and the patient.
                foreach (var t in od.orderList)
                {
                    xEngine.Framework.xOrderData thisOrderData = new xEngine.Framework.xOrderData();
                    thisOrderData.order_uid = thisOrder.uid;
                    thisOrderData.order_itc = t.ts_code;
                    thisOrderData.order_patientid = thisPatient.patient_id;
                    thisOrderData.order_sampleid = od.sampleId;
                    thisOrderData.order_status = "O";
        
                    Common.m_log.Debug4("Inserting OrderData Data");
                    xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertOrderData(thisOrderData);
                    Common.m_log.Debug4("OrderData Inserted");
                }
            }
             catch (Exception ex)
            {
                Common.m_log.Error("Exception:");
                Common.m_log.Error(ex.Message);
                Common.m_log.Error(ex.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Results are only stored, as a serialized blob under a new uid with the arrival time;
        /// nothing is parsed here. Returns false only when the source device is unknown.
        /// </summary>
        public bool processResults(xEngine.Framework.xwmResults thisMsg, xClientInfo thisClient)
        {
            xEngine.Framework.xdevices sourceDevice = thisClient.GetDevice(thisMsg.SourceDeviceUid);

            if (sourceDevice == null)
            {
                m_log.Error("Results Received for un-registered device");
                return false;
            }

            xEngine.Framework.xresult thisResult = new xEngine.Framework.xresult();
            thisResult.uid = Guid.NewGuid();
            thisResult.source_device_uid = sourceDevice.device_uid;
            thisResult.timestamp = DateTime.Now;
            thisResult.blob = thisMsg.Serialize();
            xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.InsertResult(thisResult);

            this.InvokeIfRequired(code =>
            {
                Common.UpdateProcessIcon(sourceDevice);
                Common.SetBalloonTip(sourceDevice.device_description, "New Results Received");
            }, false);

            return true;
        }

        /// <summary>
        /// Applies a device's status report to the output-log entry named by RefMessageUid. An OK
        /// code sets log_status to 3, any other code sets it to 4, and the description becomes the
        /// report's message. An unknown reference changes nothing and still returns true.
        /// </summary>
        public bool processStatusReport(xEngine.Framework.xwmStatusReport thisMsg, xClientInfo thisClient)
        {
            xEngine.Framework.xdevices sourceDevice = thisClient.GetDevice(thisMsg.SourceDeviceUid);

            if (sourceDevice == null)
            {
                m_log.Error("Order Received from an un-registered device");
                return false;
            }

            Common.m_log.Debug4("Status Report: Reading Output Log");
            xEngine.Framework.xoutlog thisOutLog = xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.ReadOutputLog(thisMsg.RefMessageUid);
            Common.m_log.Debug4("Status Report: Output Log read");
            // Update status
            if (thisOutLog != null)
            {
                if (thisMsg.StatusCode == xEngine.Framework.kvStatusCode.OK) //OK
                {
                    thisOutLog.log_status = 3;
                }
                else
                {
                    thisOutLog.log_status = 4;
                }
                thisOutLog.log_description = thisMsg.StatusMessage;

                Common.m_log.Debug4("Status Report: Updating Output Log");
                xEngine.Framework.ConfigDbBase<xEngine.Framework.xEmrConfigDb>.Instance.UpdateOutputLog(thisOutLog);
                Common.m_log.Debug4("Status Report: Output Log Updated");
            }

            return true;
        }
    }
}
