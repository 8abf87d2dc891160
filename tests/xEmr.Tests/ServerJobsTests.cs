/*
 * Runs the program's server-side jobs over a real loopback connection. Each test gets a fresh
 * database and a ServerSocket on a free port, with EmrUIBase as its callback. It starts only the
 * worker threads it needs and talks to the program through Engine, a TcpClient that sends and
 * reads the framework's wire messages. The tests cover login and device registration, heartbeats,
 * stored and held results, HL7 orders, the out-queue with its in-flight slot Common.m_msgMutex,
 * auto download, auto accept, and the reference range, age and sample id rules. All of that state
 * is static in Common and xClientDS, so the constructor empties the in-queue and Dispose stops the
 * threads and clears the queues, the slot, the user and the orders flag. The tests of one class
 * run one after another under xUnit, which this shared state needs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using xEngine.Connector.ServerSocket;
using xEngine.Framework;
using Xunit;

namespace xEmr.Tests
{
    /// <summary>
    /// The server side jobs, run as the program runs them: a real ServerSocket on a loopback port with
    /// EmrUIBase as its callback, the in-queue and out-queue workers on ThreadProcImpl, and a plain
    /// TcpClient playing the xEngine with the framework's wire messages.
    /// </summary>
    public class ServerJobsTests : IDisposable
    {
        /// <summary>
        /// Ten seconds, in milliseconds: the default limit of WaitFor and of Engine.Receive.
        /// </summary>
        const int Deadline = 10000;

        /// <summary>
        /// The server socket's callback; tests also call its OnPacketSent directly to play the send
        /// confirmation at a chosen moment.
        /// </summary>
        readonly EmrUIBase m_ui = new EmrUIBase();
        /// <summary>
        /// Every worker a test starts, so Dispose can stop and await all of them.
        /// </summary>
        readonly List<ThreadProcImpl> m_threads = new List<ThreadProcImpl>();
        readonly List<Engine> m_engines = new List<Engine>();
        readonly int m_port;

        public ServerJobsTests()
        {
            TestEnv.NewDb();
            // The orders flag is static and one test sets it, so it is cleared both here and in
            // Dispose.
            Common.m_hasOrders = false;
            while (!xClientDS.m_wireMsgInQue.isEmpty) xClientDS.m_wireMsgInQue.Next();

            // Binding to port 0 lets the system choose a free port, which is read and the listener
            // released so the server can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            xParamDictionary p = new xParamDictionary { { "port_number", m_port.ToString() }, { "connection_limit", "-1" } };
            Common.m_connector = new ServerSocket(m_ui, Common.m_log);
            Common.m_connector.BindAndListen(new ServerSocketParams(p));
            // xClientDS gets the same connector the server listens on.
            xClientDS.m_connector = Common.m_connector;
        }

        public void Dispose()
        {
            // Every worker is told to stop before any is awaited, so their shutdowns overlap; each
            // then gets up to five seconds.
            foreach (ThreadProcImpl t in m_threads) t.Stop();
            foreach (ThreadProcImpl t in m_threads) t.WaitForExit(5000);
            foreach (Engine e in m_engines) e.Dispose();
            // Gives the server up to three seconds to notice the closed engines, without failing
            // the test. Clients still listed after the connector is gone are closed one by one.
            WaitFor(() => xClientDS.GetClientList().Count == 0, "clients closed", 3000, false);
            Common.m_connector.Destroy();
            foreach (xClientInfo c in xClientDS.GetClientList()) xClientDS.Close(c.ResourceUid);
            while (!xClientDS.m_wireMsgInQue.isEmpty) xClientDS.m_wireMsgInQue.Next();
            // Empties the in-flight slot and logs out, so the next test starts with neither.
            Common.m_msgMutex.Value = null;
            Common.m_loggedInUser = null;
            Common.m_hasOrders = false;
        }

        #region helpers
        /// <summary>
        /// The worker is created on the calling thread, which
        /// NewResultsRebuildTheTrayMenuOnTheThreadThatStartedTheInQueue depends on.
        /// </summary>
        void StartInQue() { m_threads.Add(ThreadProcImpl.CreateThread(new xwm_InQue(Common.m_log, 10, Common.m_params).callBack)); }
        ThreadProcImpl StartOutQue()
        {
            // The out-queue worker sends through the same slot and connector as the program; it is
            // returned so a test can stop it and read its queue file.
            ThreadProcImpl t = ThreadProcImpl.CreateThread(new xwm_OutQue(Common.m_params, Common.m_msgMutex, Common.m_connector).callBack);
            m_threads.Add(t);
            return t;
        }

        static bool WaitFor(Func<bool> done, string what, int ms = Deadline, bool assert = true)
        {
            // Polls every 20 ms until done or the deadline, then asks done once more so a
            // condition met at the last moment still counts. With assert false it only reports,
            // which is how Dispose uses it.
            DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!done() && DateTime.UtcNow < end) Thread.Sleep(20);
            bool ok = done();
            if (assert) Assert.True(ok, "timed out waiting for: " + what);
            return ok;
        }

        /// <summary>The xEngine end of a connection: sends wire messages and collects what the program sends back.</summary>
        class Engine : IDisposable
        {
            /// <summary>
            /// Put in every message as the sending entity, so the program knows the connection by
            /// this xEngine uid.
            /// </summary>
            public readonly Guid Uid;
            readonly TcpClient m_tcp = new TcpClient();
            /// <summary>
            /// What the program sent, in arrival order, for Receive to pick from.
            /// </summary>
            readonly BlockingCollection<xWireMessageBase> m_in = new BlockingCollection<xWireMessageBase>();
            /// <summary>
            /// Starts set. Pause resets it, which blocks Read before its next socket read.
            /// </summary>
            readonly ManualResetEventSlim m_reading = new ManualResetEventSlim(true);
            public volatile bool Closed;

            public Engine(int port, Guid uid, bool smallWindow)
            {
                Uid = uid;
                // A 1024-byte receive buffer lets the connection fill up sooner once reading is
                // paused.
                if (smallWindow) m_tcp.ReceiveBufferSize = 1024;
                m_tcp.Connect(IPAddress.Loopback, port);
                new Thread(Read) { IsBackground = true }.Start();
            }

            void Read()
            {
                xParseState ps = new xParseState();
                byte[] buf = new byte[8192];
                try
                {
                    int n;
                    // The wait comes first, so a paused engine stops between reads. A read of 0
                    // bytes means the program closed the connection.
                    while (m_reading.Wait(Timeout.Infinite) && (n = m_tcp.GetStream().Read(buf, 0, buf.Length)) > 0)
                    {
                        ps.AppendData(buf, n);
                        // Takes out every message the buffered bytes hold before reading again;
                        // messages Deserialize cannot map are dropped.
                        while (ps.TryParseHeader())
                        {
                            xWireMessageBase m = xWireMessageBase.Deserialize(ps);
                            if (m != null) m_in.Add(m);
                        }
                    }
                }
                catch (Exception) { }
                Closed = true;
            }

            public void Send(xWireMessageBase m)
            {
                // Keeps a uid a test has already set, so it can be compared with what the program
                // reports.
                m.MessageUid = m.MessageUid == Guid.Empty ? Guid.NewGuid() : m.MessageUid;
                m.SendingEntityUid = Uid;
                m.SendingEntityUidType = kvKey.xEngineClient;
                // The recipient uid itself is left as the caller set it.
                m.RecipientEntityUidType = kvKey.xEmrClient;
                byte[] b = m.Serialize();
                m_tcp.GetStream().Write(b, 0, b.Length);
            }

            /// <summary>
            /// Takes messages until one of type T arrives, dropping the others. The wait left is
            /// recomputed on each try, so the whole call stays within Deadline and then throws.
            /// </summary>
            public T Receive<T>() where T : xWireMessageBase
            {
                DateTime end = DateTime.UtcNow.AddMilliseconds(Deadline);
                xWireMessageBase m;
                while (m_in.TryTake(out m, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
                    if (m is T) return (T)m;
                throw new TimeoutException("no " + typeof(T).Name + " received");
            }

            /// <summary>Stops reading: what the program sends next piles up in the socket buffers.</summary>
            public void Pause() { m_reading.Reset(); }
            public void Resume() { m_reading.Set(); }

            /// <summary>
            /// The event is set first, so a paused Read thread wakes, finds the socket closed and
            /// ends.
            /// </summary>
            public void Dispose() { m_reading.Set(); m_tcp.Close(); }
        }

        Engine Connect(Guid uid, bool smallWindow = false)
        {
            // Kept in m_engines so Dispose closes every connection a test opens.
            Engine e = new Engine(m_port, uid, smallWindow);
            m_engines.Add(e);
            return e;
        }

        /// <summary>Logs in (waiting for the ack) and registers the devices, as an xEngine does on start.</summary>
        Engine LoginWithDevices(Guid engineUid, params DeviceInfo[] devices)
        {
            return LoginWithDevices(Connect(engineUid), devices);
        }

        Engine LoginWithDevices(Engine e, params DeviceInfo[] devices)
        {
            // The name uses the first four hex digits of the uid. The ack is the xwmStatus the
            // program answers with for fWantAck; anything arriving before it is dropped by
            // Receive.
            e.Send(new xwmLogin { SendingEntityName = "Engine " + e.Uid.ToString("N").Substring(0, 4), HeartbeatInterval = 30, fWantAck = true });
            e.Receive<xwmStatus>();
            if (devices.Length > 0)
                RegisterDevices(e, devices);
            return e;
        }

        // One message at a time: the program takes one message out of each chunk it receives.
        void RegisterDevices(Engine e, params DeviceInfo[] devices)
        {
            // Sends all the devices in one xwmDeviceInfo, then polls xClientDS until this
            // xEngine's client lists every one of them.
            e.Send(new xwmDeviceInfo { Devices = new List<DeviceInfo>(devices) });
            WaitFor(() =>
            {
                xClientInfo c = xClientDS.GetClientResourceByxEngine(e.Uid);
                return c != null && Array.TrueForAll(devices, d => c.GetDevice(d.DeviceUid) != null);
            }, "devices registered");
        }

        static DeviceInfo Device(string name, kvDeviceType type)
        {
            // A new uid on each call, so no two tests or devices share one.
            return new DeviceInfo { DeviceUid = Guid.NewGuid(), DeviceName = name, DeviceDesc = name + " description", DeviceType = type };
        }

        /// <summary>A run of one patient and specimen; each panel is four strings: test code, result code, value, flag.</summary>
        static byte[] AstmRun(string mrn, string specimen, params string[] panels)
        {
            xAstmStorage s = new xAstmStorage();
            xAstmPatient p = new xAstmPatient(s) { f02_SequenceNr = 1, f03_PracticeId = mrn };
            // Steps four strings at a time: strings i to i+3 make order number i/4+1 with one test
            // and one result. For example, eight strings give orders 1 and 2 under the one
            // patient, all for the same specimen.
            for (int i = 0; i < panels.Length; i += 4)
            {
                xAstmOrder o = new xAstmOrder(s) { f02_SequenceNr = i / 4 + 1, f03_SpecimenIds = new List<string> { specimen } };
                o.f05_TestIds.Add(new xAstmTestInfo(s) { c04_TestCode = panels[i] });
                xAstmResult r = new xAstmResult(s) { f05_Units = "mg/dL", f13_CompletedTimestamp = new DateTime(2024, 1, 5, 10, 30, 0) };
                r.f03_TestIds.Add(new xAstmTestInfo(s) { c04_TestCode = panels[i + 1] });
                r.f04_ResulValues.Add(panels[i + 2]);
                r.f07_ResultAbnormal.Add(panels[i + 3]);
                o.Results.Add(r);
                p.Orders.Add(o);
            }
            s.Header.Patients.Add(p);
            PacketBuffer pb = new PacketBuffer();
            s.Serialize(pb);
            // The serialized run as a byte array, ready to be a binary blob.
            return pb.GetRangeCopy(0, pb.Length);
        }

        static xwmResults ResultsMsg(Guid engineUid, Guid deviceUid, byte[] astm)
        {
            // Carries the header fields the program reads. Engine.Send replaces the sender uid but
            // keeps this MessageUid.
            return new xwmResults
            {
                MessageUid = Guid.NewGuid(), SendingEntityUid = engineUid, SendingEntityUidType = kvKey.xEngineClient,
                RecipientEntityUidType = kvKey.xEmrClient, SourceDeviceUid = deviceUid, BlobType = kvKey.binaryBlob, BinaryBlob = astm
            };
        }

        /// <summary>An order of one test; without ORC its OBR stands directly under the patient.</summary>
        static xwmOrder HL7Order(string mrn, string sample, string hostTestCode, bool withOrc = true)
        {
            xHL7Storage h = new xHL7Storage();
            h.Header.f09_MessageType = "ORM^O01";
            h.Header.f10_MessageControlId = "1";
            h.Header.f12_VersionId = "2.3";
            xHL7Patient pat = new xHL7Patient(h) { f01_SequenceNr = 1, f02_PatientIdExternal = mrn, f07_DOB = new DateTimeOffset(new DateTime(1980, 1, 1)), f08_sex = "F" };
            pat.f05_Patient.c01_LastName = "Doe";
            pat.f05_Patient.c02_FirstName = "Jane";
            // The ORC is always built but only attached when withOrc is set. Both segments carry
            // the sample as the placer order number.
            xHL7CommonOrderSegment orc = new xHL7CommonOrderSegment(h) { f02_PlacerOrderNumber = sample };
            xHL7ObservationRequest obr = new xHL7ObservationRequest(h) { f01_SequenceNr = 1, f02_PlacerOrderNumber = sample };
            obr.f04_TestId.c01_TestId = hostTestCode;
            obr.f16_OrderingProvider.c01_ID = "DR1";
            obr.f16_OrderingProvider.c02_LastName = "Smith";
            if (withOrc) { orc.OBR.Add(obr); pat.ORC.Add(orc); }
            else pat.OBR.Add(obr);
            h.Header.Patients.Add(pat);
            PacketBuffer pb = new PacketBuffer();
            h.Serialize(pb);
            // Sent as text in a string blob.
            return new xwmOrder { BlobType = kvKey.stringBlob, StringBlob = pb.GetRangeCopyAsString(0, pb.Length) };
        }

        /// <summary>Queues a results message for the host interface as the program does, and puts it in flight as the out-queue leaves it.</summary>
        static xwmResults InFlight(DeviceInfo host)
        {
            // Addressed to the host device, so QueWireMessage queues it along that device's route.
            xwmResults msg = ResultsMsg(Guid.Empty, Guid.Empty, new byte[] { 1 });
            msg.RecipientEntityUid = host.DeviceUid;
            Common.QueWireMessage(msg, "test");
            // Putting the head of the out-queue in the slot is the step the out-queue takes when
            // it starts a send. This lets a test play the confirmation without an out-queue
            // thread.
            Common.m_msgMutex.Value = xClientDS.m_wireMsgOutQue.Peek();
            return msg;
        }

        static xDeviceInfo Shown(Guid deviceUid)
        {
            // The device's entry in the shown device list, or null if it is not listed.
            return xClientDS.xDeviceInfo.Find(d => d.device.device_uid == deviceUid);
        }
        #endregion

        [Fact]
        public void LoginIsAckedAndDeviceInfoRegistersTheDevices()
        {
            StartInQue();
            Guid engineUid = Guid.NewGuid();
            Engine e = Connect(engineUid);

            e.Send(new xwmLogin { SendingEntityName = "Engine A", HeartbeatInterval = 30, fWantAck = true });
            xwmStatus ack = e.Receive<xwmStatus>();
            Assert.Equal(kvStatusCode.OK, ack.StatusCode);
            // The ack goes to this xEngine and comes from the uid stored in the database as
            // EmrDesktopUI_Uid.
            Assert.Equal(engineUid, ack.RecipientEntityUid);
            Assert.Equal(new Guid(Common.m_db.Info.ParamString("EmrDesktopUI_Uid", null)), ack.SendingEntityUid);

            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry), host = Device("Host1", kvDeviceType.BidirectionalInterface);
            RegisterDevices(e, inst, host);

            // Stored with the xEngine as its parent and the type as its number.
            xdevices stored = Common.m_db.ReadDevice(inst.DeviceUid);
            Assert.Equal(engineUid, stored.device_parent_uid);
            Assert.Equal((int)kvDeviceType.Chemistry, stored.device_type);
            Assert.False(Shown(inst.DeviceUid).offLine);
            Assert.False(Shown(host.DeviceUid).offLine);
            // The host interface gets a route, which is where accepted results go.
            xroutes route = Assert.Single(Common.m_db.ReadEmrRoutes());
            Assert.Equal(host.DeviceUid, route.dst_device_uid);
        }

        [Fact]
        public void MissedHeartbeatPutsClientAndDevicesOffLineAndHeartbeatBringsThemBack()
        {
            StartInQue();
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst);
            xClientInfo client = xClientDS.GetClientResourceByxEngine(e.Uid);

            client.heartBeat = 300;               // the next heartbeat restarts the timer with this period
            e.Send(new xwmHeartbeat());
            // With a 300 ms period and no further heartbeat, the timer runs out, and the client
            // and its device go off line.
            WaitFor(() => client.offLine && Shown(inst.DeviceUid).offLine, "off line after a missed heartbeat");

            // A long period, so the device stays on line once the next heartbeat arrives.
            client.heartBeat = 60000;
            e.Send(new xwmHeartbeat());
            WaitFor(() => !client.offLine && !Shown(inst.DeviceUid).offLine, "on line after a heartbeat");
        }

        [Fact]
        public void ResultsAreStoredAndThoseOfAnUnregisteredDeviceWaitForItsRegistration()
        {
            StartInQue();
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry), late = Device("Inst2", kvDeviceType.Chemistry);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst);

            e.Send(ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "95", "N")));
            // The result is counted per device. Exactly one stored run in total shows that nothing
            // else was stored.
            WaitFor(() => Common.m_db.CountResults(inst.DeviceUid) == 1, "result stored");
            Assert.Single(Common.m_db.ReadResults());

            // Held first, for an xEngine that never logs in: it must not hold up the others.
            xwmResults stray = ResultsMsg(Guid.NewGuid(), Guid.NewGuid(), new byte[] { 1 });
            // Placed straight in the holding queue, ahead of the real message, under an xEngine
            // uid no connection has.
            xClientDS.m_wireMsgHoldingQue.Add(new xwmHoldingQue { MessageUid = Guid.NewGuid(), xEngineUID = stray.SendingEntityUid, Timestamp = DateTime.Now, ContainerXwmType = stray.GetType().AssemblyQualifiedName, xwm = stray });
            e.Send(ResultsMsg(e.Uid, late.DeviceUid, AstmRun("MRN2", "S2", "GLUi", "GLUr", "96", "N")));
            // The result from the unregistered device joins it, so two are held and neither is
            // stored.
            WaitFor(() => xClientDS.m_wireMsgHoldingQue.Count == 2, "result held");
            Assert.Equal(0, Common.m_db.CountResults(late.DeviceUid));

            // Registering releases only the matching held result; the stray one stays at the head.
            RegisterDevices(e, late);
            WaitFor(() => Common.m_db.CountResults(late.DeviceUid) == 1, "held result stored");
            Assert.Equal(stray.MessageUid, xClientDS.m_wireMsgHoldingQue.Peek().xwm.MessageUid);
            Assert.Equal(1, xClientDS.m_wireMsgHoldingQue.Count);
        }

        [Fact]
        public void NewResultsRebuildTheTrayMenuOnTheThreadThatStartedTheInQueue()
        {
            StartInQue();   // on this thread, as EmrUIBase starts it on the UI thread
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst);
            ContextMenuStrip before = Common.processIcon.ni.ContextMenuStrip;

            e.Send(ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "95", "N")));
            // DoEvents runs what was posted to this thread while polling. The new menu must then
            // belong to this thread, so InvokeRequired is false.
            WaitFor(() => { Application.DoEvents(); return Common.processIcon.ni.ContextMenuStrip != before; }, "tray menu rebuilt");
            Assert.False(Common.processIcon.ni.ContextMenuStrip.InvokeRequired);
        }

        [Fact]
        public void StatusReportHandledBeforeTheSendConfirmationKeepsItsStatus()
        {
            StartInQue();
            DeviceInfo host = Device("Host1", kvDeviceType.BidirectionalInterface);
            Engine e = LoginWithDevices(Guid.NewGuid(), host);
            xwmResults msg = InFlight(host);

            // The status report arrives before the program hears that the send finished.
            e.Send(new xwmStatusReport { SourceDeviceUid = host.DeviceUid, RefMessageUid = msg.MessageUid, StatusCode = kvStatusCode.OK, StatusMessage = "OK" });
            WaitFor(() => Common.m_db.ReadOutputLog(msg.MessageUid).log_status == 3, "status report handled");
            // The late confirmation must leave status 3 in place, yet still take the entry off the
            // out-queue.
            m_ui.OnPacketSent(xClientDS.GetClientResourceByxEngine(e.Uid).ResourceUid, msg.MessageUid);

            Assert.Equal(3, Common.m_db.ReadOutputLog(msg.MessageUid).log_status);
            Assert.True(xClientDS.m_wireMsgOutQue.isEmpty);
        }

        /// <summary>Messages queued for a connection that has closed since: device info and a status report are dropped, results and orders wait for their xEngine's login.</summary>
        [Fact]
        public void MessagesOfAClosedConnectionDoNotStopTheInQueue()
        {
            StartInQue();
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "GLU", ts_name = "Glucose", ts_hostitc = "GLU-H" });
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry), his = Device("His1", kvDeviceType.Biopsy);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst, his);
            xwmOrder order = HL7Order("MRN7", "S100", "GLU-H");
            order.SendingEntityUid = e.Uid;
            order.SourceDeviceUid = his.DeviceUid;

            // A new uid that matches no open connection.
            Guid closed = Guid.NewGuid();
            // Added straight to the in-queue, as if received on that connection.
            xClientDS.m_wireMsgInQue.Add(new WireMessageIn(closed, new xwmDeviceInfo { Devices = new List<DeviceInfo> { inst } }));
            xClientDS.m_wireMsgInQue.Add(new WireMessageIn(closed, new xwmStatusReport { SourceDeviceUid = inst.DeviceUid, RefMessageUid = Guid.NewGuid() }));
            xClientDS.m_wireMsgInQue.Add(new WireMessageIn(closed, ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "95", "N"))));
            xClientDS.m_wireMsgInQue.Add(new WireMessageIn(closed, order));
            // Both carry the uid of a logged-in xEngine, so they are stored. Their arrival also
            // shows the two dropped messages before them did not stop the queue.
            WaitFor(() => Common.m_db.CountResults(inst.DeviceUid) == 1 && Common.m_db.ReadOrders().Count == 1, "results and order stored");
        }

        [Fact]
        public void SendConfirmationAfterTheConnectionClosedFreesTheSlot()
        {
            StartInQue();
            DeviceInfo host = Device("Host1", kvDeviceType.BidirectionalInterface);
            LoginWithDevices(Guid.NewGuid(), host);
            xwmResults msg = InFlight(host);

            // A confirmation naming an unknown connection uid still frees the slot, empties the
            // queue and marks the log entry processed.
            m_ui.OnPacketSent(Guid.NewGuid(), msg.MessageUid);
            Assert.Null(Common.m_msgMutex.Value);
            Assert.True(xClientDS.m_wireMsgOutQue.isEmpty);
            Assert.Equal((int)LogStatus.Processed, Common.m_db.ReadOutputLog(msg.MessageUid).log_status);
        }

        [Fact]
        public void HL7OrderCreatesOrderRowsAndPatient()
        {
            StartInQue();
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "GLU", ts_name = "Glucose", ts_hostitc = "GLU-H" });
            DeviceInfo his = Device("His1", kvDeviceType.Biopsy);
            Engine e = LoginWithDevices(Guid.NewGuid(), his);

            xwmOrder order = HL7Order("MRN7", "S100", "GLU-H");
            order.SourceDeviceUid = his.DeviceUid;
            e.Send(order);

            // Waits for both the order and its single test row, since they are written as separate
            // rows.
            WaitFor(() => Common.m_db.ReadOrders().Count == 1 && Common.m_db.ReadOrderData(Common.m_db.ReadOrders()[0].uid).Count == 1, "order stored");
            xorders stored = Common.m_db.ReadOrders()[0];
            Assert.Equal(his.DeviceUid, stored.source_device_uid);
            xOrderData row = Common.m_db.ReadOrderData(stored.uid)[0];
            // The host code GLU-H from the OBR maps back through ts_hostitc to the system code
            // GLU; the row keeps the sample id from the placer order number.
            Assert.Equal("GLU", row.order_itc);
            Assert.Equal("O", row.order_status);
            Assert.Equal("S100", row.order_sampleid);
            xpatient patient = Common.m_db.ReadPatient("MRN7");
            Assert.Equal("Doe", patient.patient_lname);
            // The order row refers to the patient created from the PID.
            Assert.Equal(patient.patient_id, row.order_patientid);
        }

        [Fact]
        public void OutQueueSendsToConnectedEngineAndKeepsEntriesForAnAbsentOne()
        {
            StartInQue();
            DeviceInfo host = Device("Host1", kvDeviceType.BidirectionalInterface);
            Engine e = LoginWithDevices(Guid.NewGuid(), host);

            // Queued first, for an xEngine that is not connected: it must neither block nor be lost.
            xwmResults absentMsg = ResultsMsg(Guid.Empty, Guid.Empty, new byte[] { 1 });
            // Built by hand with an xEngine uid no connection has.
            ResultsQueEntry absent = new ResultsQueEntry { MessageUid = absentMsg.MessageUid, xEngineUid = Guid.NewGuid(), Timestamp = DateTime.Now, ContainerXwmType = absentMsg.GetType().AssemblyQualifiedName, xwm = absentMsg };
            xClientDS.m_wireMsgOutQue.Add(absent);

            // The program's own way of queueing for the host interface: one entry per route, logged.
            xwmResults msg = ResultsMsg(Guid.Empty, Guid.Empty, new byte[] { 1, 2, 3 });
            msg.RecipientEntityUid = host.DeviceUid;
            Common.QueWireMessage(msg, "test");
            // One entry for the host's single route, queued behind the absent one: two in all.
            Assert.Equal(2, xClientDS.m_wireMsgOutQue.Count);

            ThreadProcImpl outQue = StartOutQue();
            // The out-queue passes over the head entry for the absent xEngine and sends the one
            // behind it.
            xwmResults got = e.Receive<xwmResults>();
            Assert.Equal(msg.MessageUid, got.MessageUid);
            Assert.Equal(new byte[] { 1, 2, 3 }, got.BinaryBlob);
            // After sending, the entry leaves the queue and the slot is empty again.
            WaitFor(() => xClientDS.m_wireMsgOutQue.Count == 1 && Common.m_msgMutex.Value == null, "sent entry removed");
            Assert.Equal((int)LogStatus.Processed, Common.m_db.ReadOutputLog(msg.MessageUid).log_status);

            // The entry for the absent xEngine is still there after the queue is read again from disk.
            outQue.Stop();
            outQue.WaitForExit(5000);
            DiskBackedSyncList<ResultsQueEntry> reopened = new DiskBackedSyncList<ResultsQueEntry>(Common.m_log, Path.Combine(Common.m_db.DatabaseDir, "WireMsgOut-Que.db"));
            reopened.ReadFromDisk();
            Assert.Equal(1, reopened.Count);
            Assert.Equal(absent.MessageUid, reopened.Peek().MessageUid);
        }

        [Fact]
        public void InFlightMessageOfADroppedConnectionIsSentAgainOnTheNewLogin()
        {
            StartInQue();
            Guid engineUid = Guid.NewGuid();
            // A small receive window and no devices.
            Engine first = LoginWithDevices(Connect(engineUid, true));
            first.Pause();

            // Bigger than the socket buffers of a connection that does not read: the send cannot finish.
            xwmResults msg = ResultsMsg(Guid.Empty, Guid.Empty, new byte[8 << 20]);
            ResultsQueEntry entry = new ResultsQueEntry { MessageUid = msg.MessageUid, xEngineUid = engineUid, Timestamp = DateTime.Now, ContainerXwmType = msg.GetType().AssemblyQualifiedName, xwm = msg };
            xClientDS.m_wireMsgOutQue.Add(entry);
            StartOutQue();
            // The slot keeps holding the entry while its send is blocked.
            WaitFor(() => ReferenceEquals(Common.m_msgMutex.Value, entry), "message in flight");

            // The xEngine logs in again on a new connection: the old one is dropped with the message on it.
            Engine second = LoginWithDevices(engineUid);
            // Resumes reading so the first engine sees its connection close.
            first.Resume();
            WaitFor(() => first.Closed, "old connection closed");

            // The same message goes out again on the new connection, and once it is sent the entry
            // is confirmed and the slot emptied.
            Assert.Equal(msg.MessageUid, second.Receive<xwmResults>().MessageUid);
            WaitFor(() => xClientDS.m_wireMsgOutQue.isEmpty && Common.m_msgMutex.Value == null, "entry confirmed");
        }

        [Fact]
        public void AutoDownloadSendsWaitingOrderWithInstrumentTestCode()
        {
            StartInQue();
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst);
            xdevices dev = Common.m_db.ReadDevice(inst.DeviceUid);
            // Turns on downloading for this device, stored under its name.
            Common.m_db.InsertOrReplaceParams(new xParamDictionary { { "can_download", "true" } }, dev.device_name);
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "GLU", ts_name = "Glucose", ts_hostitc = "GLU-H" });
            // Maps the instrument code GLUi on this device to the system test GLU.
            Common.m_db.InsertOrUpdateITC(new xSysITC { itc_id = -1, itc_inst = dev.device_id, itc_itc = "GLUi", itc_tcode = "GLU" });
            Common.m_db.Info.Remove("EmrDesktopUI_Uid");   // a database without the program's own id

            // One order with an ORC segment, one with its OBR directly under the patient.
            List<xorders> orders = new List<xorders>();
            foreach (string sample in new[] { "S100", "S200" })
            {
                xwmOrder hl7 = HL7Order("MRN7", sample, "GLU-H", sample == "S100");
                hl7.MessageUid = Guid.NewGuid();
                // A random source device, so the orders come from none of the registered devices.
                xorders order = new xorders { uid = Guid.NewGuid(), source_device_uid = Guid.NewGuid(), timestamp = DateTime.Now, blob = hl7.Serialize() };
                Common.m_db.InsertOrder(order);
                Common.m_db.InsertOrderData(new xOrderData { order_uid = order.uid, order_itc = "GLU", order_patientid = 1, order_sampleid = sample, order_status = "O" });
                orders.Add(order);
            }

            StartOutQue();
            // Orders go out through the out-queue started above.
            m_threads.Add(ThreadProcImpl.CreateThread(new AutoDownload(Common.m_log, 20, Common.m_params).callBack));

            List<string> samples = new List<string>();
            for (int i = 0; i < 2; i++)
            {
                xwmOrder got = e.Receive<xwmOrder>();
                Assert.Equal(inst.DeviceUid, got.RecipientEntityUid);
                // The sending uid stays empty, since the database has no EmrDesktopUI_Uid.
                Assert.Equal(Guid.Empty, got.SendingEntityUid);
                Assert.Equal(kvKey.xwmStorageAndOrderBlob1jd, got.BlobType);
                xAstmStorage astm = new xAstmStorage();
                Assert.True(astm.Deserialize(new PacketBuffer(got.BinaryBlob, false), true));
                xAstmOrder sent = Assert.Single(astm.Header.Patients[0].Orders);
                // The stored code GLU goes out as the instrument's code GLUi.
                Assert.Equal("GLUi", sent.f05_TestIds[0].c04_TestCode);
                // The physician comes from the OBR of the stored HL7 in both cases, with or
                // without an ORC.
                Assert.Equal("Smith", sent.f17_OrderingPhysician[0].c02_LastName);
                samples.Add(sent.f03_SpecimenIds[0]);
            }
            // Sorted because the order in which the two orders arrive is not fixed.
            samples.Sort();
            Assert.Equal(new[] { "S100", "S200" }, samples);
            // Both rows must end with status D once sent.
            WaitFor(() => orders.TrueForAll(o => Common.m_db.ReadOrderData(o.uid)[0].order_status == "D"), "order rows marked downloaded");
        }

        [Fact]
        public void AutoAcceptQueuesPassingRunForHostAndKeepsCriticalRun()
        {
            // The upin becomes the id and the middle name gives the initial M, both in the ORC and
            // in its OBR.
            xHL7CommonOrderSegment orc = AutoAcceptedMessage(new xphysicians { enabled = true, physician_code = "P1", physician_upin = "U1", physician_fname = "Ann", physician_lname = "Smith", physician_mname = "Mae" }).Header.Patients[0].ORC[0];
            Assert.Equal("U1^Smith^Ann^M^U", Provider(orc.f12_OrderingProvider));
            Assert.Equal("U1^Smith^Ann^M^U", Provider(orc.OBR[0].f16_OrderingProvider));
        }

        [Fact]
        public void AutoAcceptWithoutDefaultPhysicianSendsEmptyOrderingProvider()
        {
            Common.m_db.Info.Remove("EmrDesktopUI_Uid");   // a database without the program's own id
            xHL7CommonOrderSegment orc = AutoAcceptedMessage(null).Header.Patients[0].ORC[0];
            // With no default physician, all five parts of the provider are empty.
            Assert.Equal("^^^^", Provider(orc.f12_OrderingProvider));
            Assert.Equal("^^^^", Provider(orc.OBR[0].f16_OrderingProvider));
        }

        /// <summary>Id, family name, given name, initial and source table of an ordering provider.</summary>
        static string Provider(xHL7PhysicianInfo d) { return string.Join("^", d.c01_ID, d.c02_LastName, d.c03_FirstName, d.c04_Initial, d.c08_SourceTable); }

        /// <summary>Auto Accept over a passing and a critical run, with this default physician (null: none); returns the message queued for the host.</summary>
        xHL7Storage AutoAcceptedMessage(xphysicians defaultPhysician)
        {
            StartInQue();
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry), host = Device("Host1", kvDeviceType.BidirectionalInterface);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst, host);
            xdevices dev = Common.m_db.ReadDevice(inst.DeviceUid);
            Common.m_db.InsertSysTest(new xSysTests { ts_code = "GLU", ts_name = "Glucose", ts_hostitc = "GLU-H" });
            // The chain that lets a result reach the host: instrument code GLUi maps to test GLU,
            // result code GLUr to GLUR, and GLUR to the host code GLU-R.
            Common.m_db.InsertOrUpdateITC(new xSysITC { itc_id = -1, itc_inst = dev.device_id, itc_itc = "GLUi", itc_tcode = "GLU" });
            Common.m_db.InsertOrUpdateIRC(new xSysIRC { irc_id = -1, irc_inst = dev.device_id, irc_irc = "GLUr", irc_rcode = "GLUR" });
            Common.m_db.InsertSysResult(new xSysResults { rs_code = "GLUR", rs_name = "Glucose", rs_units = "mg/dL", rs_hostirc = "GLU-R", rs_dp = 0, rs_type = 0 });
            foreach (string mrn in new[] { "MRN1", "MRN2" })
                Common.m_db.InsertPatient(new xpatient { patient_mrn = mrn, patient_fname = "Jane", patient_lname = "Doe", patient_sex = "F", patient_dob = new DateTime(1980, 1, 1) });
            // Under auto_accept abnormal, 150 flagged H is accepted, while 650 flagged CH is kept
            // for review.
            xresult passing = new xresult { uid = Guid.NewGuid(), source_device_uid = inst.DeviceUid, timestamp = DateTime.Now, blob = ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "150", "H")).Serialize() };
            xresult critical = new xresult { uid = Guid.NewGuid(), source_device_uid = inst.DeviceUid, timestamp = DateTime.Now, blob = ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN2", "S2", "GLUi", "GLUr", "650", "CH")).Serialize() };
            Common.m_db.InsertResult(passing);
            Common.m_db.InsertResult(critical);

            Common.AddUpdateParam("auto_accept", "abnormal");
            if (defaultPhysician != null)
                Common.AddUpdateParam("default_physician", Common.m_db.InsertPhysician(defaultPhysician).ToString());
            // Auto accept runs as a logged-in user, here the admin account.
            Common.m_loggedInUser = Common.m_db.ReadUsers("admin", "admin")[0];

            ThreadProcImpl accept = ThreadProcImpl.CreateThread(new AutoAccept(Common.m_log, 20, Common.m_params).callBack);
            m_threads.Add(accept);
            // An accepted run leaves the results table, so one remaining run means the passing one
            // is done. The worker is stopped before the queue is read, so nothing changes under
            // the asserts.
            WaitFor(() => Common.m_db.ReadResults().Count == 1, "passing run accepted");
            accept.Stop();
            accept.WaitForExit(5000);

            Assert.Equal(critical.uid, Assert.Single(Common.m_db.ReadResults()).uid);
            // Queued for this test's xEngine and addressed to its host device, as an ORU message
            // for MRN1.
            ResultsQueEntry queued = xClientDS.m_wireMsgOutQue.Peek();
            Assert.Equal(1, xClientDS.m_wireMsgOutQue.Count);
            Assert.Equal(e.Uid, queued.xEngineUid);
            xwmResults oru = Assert.IsType<xwmResults>(queued.xwm);
            Assert.Equal(host.DeviceUid, oru.RecipientEntityUid);
            xHL7Storage hl7 = new xHL7Storage();
            Assert.True(hl7.Deserialize(new PacketBuffer(oru.BinaryBlob, false), true));
            Assert.Equal("ORU^R01", hl7.Header.f09_MessageType);
            Assert.Equal("MRN1", hl7.Header.Patients[0].f02_PatientIdExternal);
            return hl7;
        }

        /// <summary>With orders: a run accepted in full is sent and completes the order; a run with a panel that is not accepted stays whole for review.</summary>
        [Fact]
        public void AutoAcceptWithOrdersSendsOnlyRunsAcceptedInFull()
        {
            StartInQue();
            DeviceInfo inst = Device("Inst1", kvDeviceType.Chemistry), host = Device("Host1", kvDeviceType.BidirectionalInterface);
            Engine e = LoginWithDevices(Guid.NewGuid(), inst, host);
            xdevices dev = Common.m_db.ReadDevice(inst.DeviceUid);
            foreach (string code in new[] { "GLU", "NA" })
            {
                Common.m_db.InsertSysTest(new xSysTests { ts_code = code, ts_name = code, ts_hostitc = code + "-H" });
                Common.m_db.InsertOrUpdateITC(new xSysITC { itc_id = -1, itc_inst = dev.device_id, itc_itc = code + "i", itc_tcode = code });
                Common.m_db.InsertOrUpdateIRC(new xSysIRC { irc_id = -1, irc_inst = dev.device_id, irc_irc = code + "r", irc_rcode = code + "R" });
                Common.m_db.InsertSysResult(new xSysResults { rs_code = code + "R", rs_name = code, rs_units = "mg/dL", rs_hostirc = code + "-R", rs_dp = 0, rs_type = 0 });
            }
            // One open order for GLU on sample S1, for the patient MRN1 of both runs.
            xorders order = new xorders { uid = Guid.NewGuid(), source_device_uid = Guid.NewGuid(), timestamp = DateTime.Now, blob = HL7Order("MRN1", "S1", "GLU-H").Serialize() };
            Common.m_db.InsertOrder(order);
            Common.m_db.InsertOrderData(new xOrderData { order_uid = order.uid, order_itc = "GLU", order_patientid = 1, order_sampleid = "S1", order_status = "O" });
            // Both runs hold the ordered glucose; one also holds a critical sodium.
            xresult partial = new xresult { uid = Guid.NewGuid(), source_device_uid = inst.DeviceUid, timestamp = DateTime.Now, blob = ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "95", "N", "NAi", "NAr", "190", "CH")).Serialize() };
            xresult whole = new xresult { uid = Guid.NewGuid(), source_device_uid = inst.DeviceUid, timestamp = DateTime.Now, blob = ResultsMsg(e.Uid, inst.DeviceUid, AstmRun("MRN1", "S1", "GLUi", "GLUr", "96", "N")).Serialize() };
            Common.m_db.InsertResult(partial);
            Common.m_db.InsertResult(whole);

            // Static; cleared again in Dispose.
            Common.m_hasOrders = true;
            Common.AddUpdateParam("auto_accept", "abnormal");
            Common.AddUpdateParam("auto_match", "true");
            Common.m_loggedInUser = Common.m_db.ReadUsers("admin", "admin")[0];
            m_threads.Add(ThreadProcImpl.CreateThread(new AutoAccept(Common.m_log, 20, Common.m_params).callBack));
            // A completed order is removed, so no orders left means the whole run was accepted and
            // matched.
            WaitFor(() => Common.m_db.ReadOrders().Count == 0, "order completed");

            // The run with the critical sodium stays whole, and only the accepted run is queued.
            Assert.Equal(partial.uid, Assert.Single(Common.m_db.ReadResults()).uid);
            Assert.Equal(1, xClientDS.m_wireMsgOutQue.Count);
        }

        [Fact]
        public void RulesRefRangeAgeAndSampleId()
        {
            // Ages are kept in hours: convertAge gives 50 for 50H and 120 for 5D, so a year is 365
            // times 24.
            const int Year = 8760;
            int rs = Common.m_db.InsertSysResult(new xSysResults { rs_code = "GLUR", rs_name = "Glucose", rs_dp = 1, rs_type = 0 });
            // Women from 18 to 120 years get 40 to 60; boys under 18 get 10 to 20; men get 50 to
            // 100, with critical limits 20 and 200.
            Common.m_db.InsertRefRngNum(new xRefRngNum { rr_rsid = rs, rr_sex = "F", rr_agelow = 18 * Year, rr_agehigh = 120 * Year, rr_low = 40, rr_high = 60 });
            Common.m_db.InsertRefRngNum(new xRefRngNum { rr_rsid = rs, rr_sex = "M", rr_agelow = 0, rr_agehigh = 18 * Year, rr_low = 10, rr_high = 20 });
            Common.m_db.InsertRefRngNum(new xRefRngNum { rr_rsid = rs, rr_sex = "M", rr_agelow = 18 * Year, rr_agehigh = 120 * Year, rr_low = 50, rr_high = 100, rr_criticallow = 20, rr_criticalhigh = 200 });
            DateTime now = new DateTime(2024, 6, 1), adult = now.AddYears(-40), child = now.AddYears(-10);
            // Computes only the flag, with one decimal place.
            Func<DateTime, string, string, string> flag = (dob, sex, v) => Common.calcRefRange(dob, now, sex, rs, v, 1).rflag;

            ReferenceRange normal = Common.calcRefRange(adult, now, "M", rs, "70", 1);
            Assert.Equal("", normal.rflag);
            // The range text is printed with the result's one decimal place.
            Assert.Equal("50.0 to 100.0", normal.rrstring);
            Assert.Equal("L", flag(adult, "M", "30"));
            Assert.Equal("H", flag(adult, "M", "150"));
            // 15 lies below the critical low of 20, so it is flagged CL rather than L.
            Assert.Equal("CL", flag(adult, "M", "15"));
            // A value with a leading > is still read as a number: 250 is above the critical high
            // of 200.
            Assert.Equal("CH", flag(adult, "M", ">250"));
            Assert.Equal("H", flag(child, "M", "30"));     // the child's band
            Assert.Equal("H", flag(adult, "F", "70"));     // the women's band
            Assert.Equal("H", flag(child, "F", "30"));     // no girls' band: the band of the child's age
            // A value that is not a number gets no flag.
            Assert.Equal("", flag(adult, "M", "hemolyzed"));

            int alpha = Common.m_db.InsertSysResult(new xSysResults { rs_code = "HCG", rs_name = "hCG", rs_type = 1, rs_alpharangetext = "Negative" });
            Common.m_db.InsertOrUpdateRefRngAlpha(new xRefRngAlpha { ar_rsid = alpha, ar_value = "POS", ar_flag = "A" });
            // For an alpha result the flag comes from the row matching the value, and the range
            // text from rs_alpharangetext.
            ReferenceRange pos = Common.calcRefRange(adult, now, "F", alpha, "POS", 0);
            Assert.Equal("A", pos.rflag);
            Assert.Equal("Negative", pos.rrstring);

            Assert.Equal(2 * Year, Common.convertAge("2Y"));
            // A month is 730 hours, so 3M is 2190.
            Assert.Equal(3 * 730, Common.convertAge("3M"));
            Assert.Equal(120, Common.convertAge("5D"));
            Assert.Equal(50, Common.convertAge("50H"));
            // A number with no unit is taken as years.
            Assert.Equal(12 * Year, Common.convertAge("12"));
            // Lower-case units are refused, giving null.
            Assert.Null(Common.convertAge("3m"));
            Assert.Equal("2Y", Common.returnAge(2 * Year));
            // 1460 is two months of 730 hours, so it comes back as 2M.
            Assert.Equal("2M", Common.returnAge(1460));
            // 48 hours is exactly two days, so it comes back as 2D.
            Assert.Equal("2D", Common.returnAge(48));
            Assert.Equal("50H", Common.returnAge(50));
            Assert.Equal("0", Common.returnAge(0));

            string id;
            // Off until auto_generate_sample is set.
            Assert.False(Common.getAutoSampleId(out id));
            Common.AddUpdateParam("auto_generate_sample", "true");
            Assert.True(Common.getAutoSampleId(out id));
            Assert.Equal("100001", id);
            // Only written to the database at this point; the next id depends on m_params being
            // read again.
            Common.AddUpdateParam("starting_sampleId", "1z");
            Common.m_params = Common.m_db.ReadParams(Common.me);   // as read again on the next start
            Assert.True(Common.getAutoSampleId(out id));
            Assert.Equal("21", id);
        }
    }
}
