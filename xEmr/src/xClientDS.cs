using System;
using System.Collections.Generic;
using xEngine.Framework;

namespace xEmr
{
    using xServer = xEngine.Connector.ServerSocket.ServerSocket;

    /// <summary>
    /// The connection state shared by the socket callbacks, the workers and the UI: one xClientInfo per
    /// open socket (keyed by its resource UID), the configured devices with their on line state, and the
    /// wire message queues.
    /// </summary>
    public static class xClientDS
    {
        public enum TimerAction { restart }

        // Filled by the EmrUIBase constructor and by device registration; the Dashboard shows it.
        public static List<xDeviceInfo> xDeviceInfo = new List<xDeviceInfo>();
        public static xServer m_connector = null;
        // Both disk-backed queues are opened by EmrUIBase once the database folder is known.
        public static DiskBackedSyncList<ResultsQueEntry> m_wireMsgOutQue;
        public static DiskBackedSyncList<xwmHoldingQue> m_wireMsgHoldingQue;
        // Messages parsed by the socket callback wait here for the in-queue worker. Nothing else
        // creates this queue, and it lives in memory only.
        public static SyncList<WireMessageIn> m_wireMsgInQue = new SyncList<WireMessageIn>();

        private static object m_SyncRoot = new object();
        /// <summary>
        /// Held by the in-queue handlers while they work on a client, and by the heartbeat timer when it
        /// marks a client off line.
        /// </summary>
        public static object SyncRoot { get { return m_SyncRoot; } }

        // The client table has its own lock, held only for the lookups, so a socket callback never
        // waits for a message handler.
        private static object m_clientLock = new object();
        private static Dictionary<Guid, xClientInfo> m_clients = new Dictionary<Guid, xClientInfo>();

        public static xClientInfo GetClientInfoByResource(Guid resourceUid_)
        {
            lock (m_clientLock)
            {
                xClientInfo client;
                return m_clients.TryGetValue(resourceUid_, out client) ? client : null;
            }
        }

        /// <summary>
        /// The connected client logged in as this xEngine, or null. A client that has not logged in yet
        /// has an empty xEngineUid, so an empty UID never matches.
        /// </summary>
        public static xClientInfo GetClientResourceByxEngine(Guid xEngineUid_)
        {
            if (xEngineUid_ == Guid.Empty)
                return null;
            lock (m_clientLock)
            {
                foreach (xClientInfo client in m_clients.Values)
                {
                    if (client.xEngineUid == xEngineUid_)
                        return client;
                }
            }
            return null;
        }

        /// <summary>
        /// A copy of the client list, so callers can walk it while clients come and go.
        /// </summary>
        public static List<xClientInfo> GetClientList()
        {
            lock (m_clientLock)
            {
                return new List<xClientInfo>(m_clients.Values);
            }
        }

        /// <summary>
        /// A new connection becomes a client with no xEngine UID and an empty parse state. It gets its
        /// name, heartbeat and timer when the xEngine logs in.
        /// </summary>
        public static void Open(Guid resourceUid_)
        {
            xClientInfo client = new xClientInfo(resourceUid_);
            lock (m_clientLock)
            {
                m_clients[resourceUid_] = client;
            }
        }

        /// <summary>
        /// The connection has gone (closed or in error): its heartbeat timer is stopped and the client
        /// is forgotten. Its devices are marked off line by the caller.
        /// </summary>
        public static void Close(Guid resourceUid_)
        {
            xClientInfo client = Forget(resourceUid_);
            if (client != null)
                client.stopTimer();
        }

        /// <summary>
        /// Drops an old connection of an xEngine that has logged in again on a new one. The client is
        /// forgotten before its socket is closed, so the close that follows finds no client and leaves
        /// the devices, which now belong to the new connection, alone.
        /// </summary>
        public static void Disconnect(Guid resourceUid_)
        {
            xClientInfo client = Forget(resourceUid_);
            if (client != null)
                client.stopTimer();
            if (m_connector != null)
                m_connector.Close(resourceUid_);
        }

        /// <summary>
        /// A heartbeat restarts the client's timer. The xEngine is alive, so the devices it has
        /// registered on this connection are on line again (an expired timer had put them off line).
        /// </summary>
        public static void Heartbeat(TimerAction action_, xClientInfo client_)
        {
            if (client_ == null)
                return;
            if (action_ == TimerAction.restart)
            {
                client_.stopTimer();
                client_.startTimer();
                lock (SyncRoot)
                {
                    foreach (xdevices device in client_.getDevices())
                    {
                        xDeviceInfo di = xDeviceInfo.Find(info => info.device.device_uid == device.device_uid);
                        if (di != null)
                            di.offLine = false;
                    }
                }
            }
        }

        private static xClientInfo Forget(Guid resourceUid_)
        {
            lock (m_clientLock)
            {
                xClientInfo client;
                if (!m_clients.TryGetValue(resourceUid_, out client))
                    return null;
                m_clients.Remove(resourceUid_);
                return client;
            }
        }
    }
}
