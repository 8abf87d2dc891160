/*
 * Runs the whole desktop application from the argument-taking constructor. It opens the
 * configuration database, fills the shared state in Common and xClientDS, and starts a listening
 * server socket. It then reloads two disk-backed message queues, starts four worker threads and
 * runs a modal login and dashboard loop on the calling thread until the user leaves. The socket
 * callbacks open and close clients by resource Guid and queue parsed incoming wire messages. They
 * also confirm outgoing sends by matching the sent packet Guid against the message held in
 * Common.m_msgMutex. When the loop ends or fails, the finally block stops the workers, destroys
 * the listener and disposes the tray icon.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using xEngine.Connector.ServerSocket;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// Serves as the server socket's callback target and as the logger's context, so the same
    /// instance handles connection events and supplies the log name and level.
    /// </summary>
    public class EmrUIBase : System.Windows.Forms.UserControl, xEngine.Connector.ServerSocket.IServerSocketCallback, xEngine.Framework.IProvideLoggerContext
    {

        /// <summary>
        /// Set once by the constructor and copied to Common.m_db; the rest of the code reaches the
        /// database through xEmrConfigDb.Instance.
        /// </summary>
        private xEngine.Framework.xEmrConfigDb m_db;
        /// <summary>
        /// The worker handles stay null until started, and stopThreads skips null ones, so an early
        /// failure needs no special shutdown path.
        /// </summary>
        private xEngine.Framework.ThreadProcImpl m_ThreadxwmQueHandler;
        private xEngine.Framework.ThreadProcImpl m_ThreadxwmOutQueHandler;
        private xEngine.Framework.ThreadProcImpl m_ThreadAutoAccept;
        private xEngine.Framework.ThreadProcImpl m_ThreadAutoDownload;
        /// <summary>
        /// Cleared only by the NoLicense, Abort and ExitToWindows login results; any other result
        /// shows the login dialog again.
        /// </summary>
        private bool continueLoop = true;
        public List<OnLineDevices> devicesOnLine = new List<OnLineDevices>();
        public class OnLineDevices
        {
            public Guid device_Uid { get; set; }    
            public string device_name { get; set; }
            public string device_description { get; set; }
            public int device_type { get; set; }
            
        }

        /// <summary>
        /// Does no setup at all: no database, logger, server or threads, and Common is left as it
        /// was.
        /// </summary>
        public EmrUIBase()
        {
        }

        public EmrUIBase(string[] args_) : base()
        {
            
            // Matched case-insensitively because each argument is lowered first, but the path
            // comes from the original argument, so its case is kept; "/RMRDB=.\data" gives the
            // full path of .\data, and the file opened is data\xEmr.db inside it.
            string argPrefix = "/rmrdb=";
            string dbName = "xEmr.db";

            string dbPath = string.Empty;

            try
            {
                // The first argument with the prefix wins; later ones are ignored.
                foreach (string arg in args_)
                {
                    if (arg.ToLower().StartsWith(argPrefix))
                    {
                        dbPath = Path.GetFullPath(arg.Substring(argPrefix.Length));
                        break;
                    }
                }

                // With no matching argument, the database lives in a fixed subfolder of the common
                // application data folder.
                if (dbPath == string.Empty)
                {
                    dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "xEmr");
                }
                m_db = xEmrConfigDb.OpenInstance(Path.Combine(dbPath, dbName));
            }
            catch (Exception Ex)
            {

                // Gathers the outer message and then each inner exception's message in turn, so
                // the dialog shows the full chain; the constructor then returns before the logger,
                // server or threads exist.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Failed to open Database: " + Ex.Message);
                Exception inner = Ex.InnerException;
                while (inner != null)
                {
                    sb.AppendLine("\nInner exception: " + inner.Message);
                    inner = inner.InnerException;
                }
                MessageBox.Show(sb.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The logger receives this control as its context, which supplies the caller name, log
            // directory and maximum level defined below.
            Common.m_log = new xEngine.Framework.Logger(this);
            Common.m_db = m_db;
            // Every later ParamString and ParamInt call reads this "EmrDesktopUI" set and falls
            // back to its given default when a key is missing.
            Common.m_params = xEmrConfigDb.Instance.ReadParams("EmrDesktopUI");

            Common.m_log.Info("Reading Parameters for: EmrDesktopUI");
            foreach (KeyValuePair<string, string> kvp in Common.m_params)
                Common.m_log.Info(kvp.Key + " : " + kvp.Value);
            Common.m_log.Debug("Reading Devices");
            // Each stored device is wrapped with offLine set to true, so every device starts
            // offline until marked otherwise.
            var devices = xEmrConfigDb.Instance.ReadDevices();
            foreach (xEngine.Framework.xdevices d_ in devices) {
                xDeviceInfo dx = new xDeviceInfo();
                dx.device = d_;
                dx.offLine = true;
                Common.m_log.Debug("Device: " + d_.device_description + " UID:" + d_.device_uid.ToString());
                xClientDS.xDeviceInfo.Add(dx);
            }

            

            // Empties the in-flight message slot before the server and the out-queue thread start,
            // so OnPacketSent matches nothing until a message is placed there.
            Common.m_msgMutex.Value = null;
            // The handle makes this thread, the UI thread, the one OnPacketSent posts the tray
            // updates to; it exists before the server and the workers start.
            CreateHandle();

            xParamDictionary param_dict = new xParamDictionary();
            // The defaults are port "10001" and connection_limit "-1", both passed as strings.
            param_dict.Add("port_number", Common.m_params.ParamString("port_number", "10001"));
            param_dict.Add("connection_limit", Common.m_params.ParamString("connection_limit", "-1"));
            Common.m_log.Info("Setting up Server Socket on LocalHost Port: " + param_dict.ParamString("port_number", "10001"));
            try
            {
                // This instance is the callback target; if construction or binding throws, the
                // error is logged and the constructor returns before any queue or thread is set
                // up.
                Common.m_connector = new ServerSocket(this, Common.m_log);
                Common.m_connector.BindAndListen(new ServerSocketParams(param_dict));
            }
            catch(Exception ex_) {
                Common.m_log.Error("Error initializing Server Socket" + Environment.NewLine + ex_.Message);
                MessageBox.Show("Failed to Initialize Server, Check Error Log");
                return;
            }
            xClientDS.m_connector = Common.m_connector;
            // Date and time formats default to "MM/dd/yyyy" and "24 hour" when not configured.
            Date_Time.sDateFormat = Common.m_params.ParamString("date_format", "MM/dd/yyyy");
            Date_Time.sTimeFormat = Common.m_params.ParamString("time_format", "24 hour");
            Common.m_log.Info("Determining Product Type");
            // Only the exact model string enables orders and the plus header; any other value,
            // including a missing one (default ""), selects the base model.
            if (xEmrConfigDb.Instance.Info.ParamString("xEmrModel", "") == "xEmrPlus")
            {
                Common.m_hasOrders = true;
                Common.m_log.Info("xEmr Product Type = xEmrPlus");
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "xEmr", "xEmrPlus.jpg");
                Common.m_log.Info("Header path: " + path);
                // The header image is loaded only when its file exists; otherwise LogOnHeader is
                // not assigned here.
                if (File.Exists(path))
                {
                    Common.LogOnHeader = Image.FromFile(path);
                }
                Common.ModelName = "xEmrPlus";
            }
            else
            {
                Common.m_hasOrders = false;
                Common.m_log.Info("xEmr Product Type = xEmr");
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorsaLor", "xEmr", "xEmrHeader.jpg");
                Common.m_log.Info("Header path: " + path);
                if (File.Exists(path))
                {
                    Common.LogOnHeader = Image.FromFile(path);
                }
                Common.ModelName = "xEmr";
            }

            Common.m_log.Info("Initializing ProcessIcon ");
           Common.InitializeProcessIcon();
            
            Common.m_log.Info("Opening OutPut Que");
            {
                try
                {
                    // Both queues are stored as files in the database directory, and ReadFromDisk
                    // reloads the entries saved there so they are handled again after a restart.
                    xClientDS.m_wireMsgOutQue = new xEngine.Framework.DiskBackedSyncList<ResultsQueEntry>(Common.m_log, System.IO.Path.Combine(xEmrConfigDb.Instance.DatabaseDir, @"WireMsgOut-Que.db"));
                    xClientDS.m_wireMsgOutQue.ReadFromDisk();
                    Common.m_log.Info(xClientDS.m_wireMsgOutQue.Count.ToString() + " entries read");
                    Common.m_log.Info("Opening Holding Que");
                    xClientDS.m_wireMsgHoldingQue = new xEngine.Framework.DiskBackedSyncList<xwmHoldingQue>(Common.m_log, System.IO.Path.Combine(xEmrConfigDb.Instance.DatabaseDir, @"WireMsgHolding-Que.db"));
                    xClientDS.m_wireMsgHoldingQue.ReadFromDisk();
                    Common.m_log.Info(xClientDS.m_wireMsgHoldingQue.Count.ToString() + " entries read");
                    Common.m_log.Info("Staring Threads");
                    if (m_ThreadxwmQueHandler == null)
                    {
                        Common.m_log.Info("Starting xwm_QueHandler Thread");
                        // Wait values are multiplied by 60, so the default "10" passes 600; the
                        // auto-accept thread reads the same inque_waittime key, while
                        // auto-download reads download_waittime.
                        m_ThreadxwmQueHandler = ThreadProcImpl.CreateThread(new xwm_InQue(Common.m_log, Common.m_params.ParamInt("inque_waittime", "10") * 60, Common.m_params).callBack);
                    }
                    if (m_ThreadxwmOutQueHandler == null)
                    {
                        Common.m_log.Info("Starting xwm_OutQueHandler");
                        // The out-queue worker shares Common.m_msgMutex with OnPacketSent, which
                        // clears that slot once the matching packet has been sent.
                        m_ThreadxwmOutQueHandler = ThreadProcImpl.CreateThread(new xwm_OutQue(Common.m_params, Common.m_msgMutex, Common.m_connector).callBack);
                    }
                    if (m_ThreadAutoAccept == null)
                    {
                        Common.m_log.Info("Starting Auto Accept Thread");
                        m_ThreadAutoAccept = ThreadProcImpl.CreateThread(new AutoAccept(Common.m_log, Common.m_params.ParamInt("inque_waittime", "10") * 60, Common.m_params).callBack);
                    }
                    if (m_ThreadAutoDownload == null)
                    {
                        Common.m_log.Info("Starting Auto Download Thread");
                        m_ThreadAutoDownload = ThreadProcImpl.CreateThread(new AutoDownload(Common.m_log, Common.m_params.ParamInt("download_waittime", "10") * 60, Common.m_params).callBack);
                    }
                    Common.m_log.Info("Starting Main Loop");
                    // Created once, outside the loop, so the same dialog instance and its
                    // m_LoginStatus are reused on each pass.
                    LoginScreen loginScreen = new LoginScreen();
                    // The login dialog is reused on every pass. A successful login builds a new
                    // dashboard and, when it closes, returns to login. NoLicense, Abort or Exit to
                    // Windows end the loop.
                    while (continueLoop)
                    {
                        loginScreen.ShowDialog();
                        switch (loginScreen.m_LoginStatus)
                        {
                            case eLogin.Sucessful:
                                // The menu is docked on the right and opens on its "Dashboard"
                                // control; ShowDialog blocks this thread until the dashboard
                                // closes.
                                MainScreen mainScreen = new MainScreen();
                                xMainMenu mainmenu = new xMainMenu(mainScreen);
                                mainScreen.mainMenu = mainmenu;
                                mainScreen.Controls.Add(mainmenu);
                                mainmenu.Dock = System.Windows.Forms.DockStyle.Right;
                                mainScreen.addControl(mainmenu.getControl("Dashboard"));
                                mainScreen.ShowDialog();
                                break;
                            case eLogin.NoLicense:
                            case eLogin.Abort:
                            case eLogin.ExitToWindows:
                                continueLoop = false;
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the stack trace and shows it; the return still runs the finally block,
                    // so the workers and the listener are shut down in this case too.
                    Common.m_log.Error("Fatal Error: " + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                    MessageBox.Show("Failed to Initialize Server" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine, "Check Error Log");
                    return;
                }
                finally
                {
                    // Runs after a normal loop exit and after an exception; the workers stop
                    // before the connector they were given is destroyed.
                    stopThreads();
                    if (Common.m_connector != null)
                    {
                        Common.m_log.Debug("Destroying Listening Socket");
                        Common.m_connector.Destroy();
                    }
                    Common.DisposeProcessIcon();
                }
            }
        }

        /// <summary>
        /// For each started worker in turn (in-queue, out-queue, auto-accept, auto-download),
        /// signals a stop and then waits with -1, meaning no timeout, so one worker that never
        /// exits holds up the whole shutdown.
        /// </summary>
        private void stopThreads()
        {
            if (m_ThreadxwmQueHandler != null)
            {
                Common.m_log.Info("Stopping xwm_InQue Thread");
                m_ThreadxwmQueHandler.Stop();
                Common.m_log.Info("Waiting for xwm_InQue Thread to Stop");
                m_ThreadxwmQueHandler.WaitForExit(-1);
                Common.m_log.Info("xwm_InQue Thread Stopped");
            }

            if (m_ThreadxwmOutQueHandler != null)
            {
                Common.m_log.Info("Stopping xwm_OutQue Thread");
                m_ThreadxwmOutQueHandler.Stop();
                Common.m_log.Info("Waiting for xwm_OutQue Thread to Stop");
                m_ThreadxwmOutQueHandler.WaitForExit(-1);
                Common.m_log.Info("xwm_OutQue Thread Stopped");
            }

            if (m_ThreadAutoAccept != null)
            {
                Common.m_log.Info("Stopping Auto Accept Thread");
                m_ThreadAutoAccept.Stop();
                Common.m_log.Info("Waiting for Auto Accept Thread to Stop");
                m_ThreadAutoAccept.WaitForExit(-1);
                Common.m_log.Info("Auto Accept Thread Stopped");
            }

            if (m_ThreadAutoDownload != null)
            {
                Common.m_log.Info("Stopping Auto Download Thread");
                m_ThreadAutoDownload.Stop();
                Common.m_log.Info("Waiting for Auto Download Thread to Stop");
                m_ThreadAutoDownload.WaitForExit(-1);
                Common.m_log.Info("Auto Download Thread Stopped");
            }
        }



        #region Properties
        /// <summary>
        /// The caller name and log directory are fixed strings, and each read of MaxLogLevel goes
        /// back to Common.m_params with Debug as the default.
        /// </summary>
        string IProvideLoggerContext.CallerName
        {
            get
            {
                return "xEmr";
            }
        }
        string IProvideLoggerContext.LogDirectory
        {
            get
            {
                return "xEmr";
            }
        }
        LL IProvideLoggerContext.MaxLogLevel
        {
            get
            {
                return Common.m_params.GetLogLevel("log_level", LL.Debug);
            }
        }
        #endregion
        #region Public
        /// <summary>
        /// The error is always logged, but the client is closed only when the resource belongs to a
        /// known client; an unknown resource ends after logging.
        /// </summary>
        public void OnSocketError(Guid resourceUid, eTransportError error, string message)
        {
            Common.m_log.Error("Transport Error");
            Common.m_log.Error("Guid: " + resourceUid.ToString());
            Common.m_log.Error("Error: " + error.ToString());
            Common.m_log.Error("Message: " + message);
            

            xClientInfo client = xClientDS.GetClientInfoByResource(resourceUid);
            if(client == null) { return;}
            xClientDS.Close(resourceUid);
        }
       /// <summary>
       /// A new resource Guid opens a client entry; a Guid already in use is logged as an error,
       /// and the existing client is kept unchanged.
       /// </summary>
       public void OnClientConnected(Guid resourceUid)
        {
            if (xClientDS.GetClientInfoByResource(resourceUid) == null)
            {
                Common.m_log.Info("xEmr: Client Connected ResourceUID: " + resourceUid.ToString());

                xClientDS.Open(resourceUid);
            }
            else
                Common.m_log.Error("xEmr: Connected Resource already in use UID: " + resourceUid.ToString());
        }
        /// <summary>
        /// Marks offline each device whose parent uid equals the closing client's xEngineUid, and
        /// then closes the client.
        /// </summary>
        public void OnSocketClosed(Guid resourceUid)
        {
            Common.m_log.Debug4("xEmr: Socket Closed:  ResourceID = " + resourceUid.ToString());

            xClientInfo client = xClientDS.GetClientInfoByResource(resourceUid);
            if (client == null)
            {
                Common.m_log.Info("Unknown Client Closed Socket.  ResourceID: " + resourceUid.ToString());
                return;
            }
            Common.m_log.Info("Client Closed Socket.  ResourceID: " + resourceUid.ToString());
            foreach (xDeviceInfo device_ in xClientDS.xDeviceInfo)
            {
                if (device_.device.device_parent_uid == client.xEngineUid)
                    device_.offLine = true;
            }
            xClientDS.Close(resourceUid);
        }

        /// <summary>
        /// Bytes from one resource accumulate in that client's m_ps. A message split over several
        /// receives returns early here until TryParseHeader succeeds, and only then is a message
        /// deserialized. The message goes onto the in-queue paired with its resource Guid.
        /// </summary>
        public void OnDataReceived(Guid resourceUid_, byte[] data_, int length_)
        {
            xClientInfo client = xClientDS.GetClientInfoByResource(resourceUid_);

            // Data from a resource with no client entry is logged and dropped.
            if (client == null)
            {
                Common.m_log.Error("Received data for a non-logged in entity");
                return;
            }


            client.m_ps.AppendData(data_, length_);
            if (client.m_ps.TryParseHeader() == false)
                return;

            xWireMessageBase msg = xWireMessageBase.Deserialize(client.m_ps);
            // A null result means the message type has no mapping; the message is logged with its
            // type and not queued.
            if (msg == null)
            {
                Common.m_log.Warning("Wire message '" + client.m_ps.MessageType + "' is not mapped in xPluginBase::m_msgTypeMap.");
                return;
            }
            xClientDS.m_wireMsgInQue.Add(new WireMessageIn(resourceUid_, msg));
        }
       

        /// <summary>
        /// Only the packet matching the message held in Common.m_msgMutex triggers the tray update,
        /// the log status change and the queue removal; any other packet is only logged.
        /// </summary>
        public void OnPacketSent(Guid resourceUid, Guid packetUid)
        {
            Common.m_log.Debug4("OnPacketSent: resource:" + resourceUid.ToString() + " Packet:" + packetUid.ToString());
            if ((Common.m_msgMutex.Value != null) && (Common.m_msgMutex.Value.MessageUid == packetUid))
            {
                xClientInfo client = xClientDS.GetClientInfoByResource(resourceUid);
                // If the sending resource closed before this callback, client is null: the message
                // went out, so only the tray update is skipped.
                xdevices device = client == null ? null : client.GetDevice(Common.m_msgMutex.Value.xwm.RecipientEntityUid);
                if (device != null)
                {
                    // The tray icon and balloon are UI objects, so they are updated through
                    // InvokeIfRequired rather than on the socket thread. The update is posted, so
                    // the socket thread never waits for the UI thread.
                    this.InvokeIfRequired((code) =>
                    {
                        Common.UpdateProcessIcon(device);
                        Common.SetBalloonTip(device.device_description, "Download Sent");
                    }, false);
                }
                // The status report handler holds SyncRoot while it writes the row, and a report
                // handled before this confirmation keeps its status: only a queued row becomes
                // Processed.
                lock (xClientDS.SyncRoot)
                {
                    Common.m_log.Debug4("Begin Read Output Log");
                    // The output log row is keyed by the same packet Guid that the socket reports
                    // as sent.
                    xoutlog log = xEmrConfigDb.Instance.ReadOutputLog(packetUid);

                    Common.m_log.Debug4("End Read Output Log");

                    // A missing row is skipped, yet the queue entry is still removed and the slot
                    // still cleared below.
                    if (log != null && log.log_status < (int)LogStatus.Processed)
                    {
                        log.log_status = (int)LogStatus.Processed;
                        Common.m_log.Debug4("Begin Update Output Log");
                        xEmrConfigDb.Instance.UpdateOutputLog(log);
                        Common.m_log.Debug4("End Update Output Log");
                    }
                }

                // Removes the confirmed message from the disk-backed out-queue, and clearing the
                // slot afterwards makes any repeated confirmation for the same packet do nothing.
                xClientDS.m_wireMsgOutQue.Remove(Common.m_msgMutex.Value);


                Common.m_msgMutex.Value = null;
            }
        }

        #endregion
    }
    /// <summary>
    /// Pairs a stored device record with an offline flag; the startup code fills
    /// xClientDS.xDeviceInfo with these, and closing sockets set the flag back to true.
    /// </summary>
    public class xDeviceInfo
    {
        public xdevices device { get; set; }
        public bool offLine { get; set; }
    }
}
