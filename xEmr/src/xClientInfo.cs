using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// One connected xEngine: its socket resource, the UID and name it logged in with, the devices it
    /// has registered on this connection, the parse state of the bytes it sends, and the heartbeat
    /// timer that puts it off line when it goes quiet.
    /// </summary>
    public class xClientInfo
    {
        public Guid ResourceUid { get; set; }
        // Empty until the xEngine logs in.
        public Guid xEngineUid { get; set; }
        public string name { get; set; }
        // Milliseconds the timer waits for the next heartbeat: the interval the xEngine gave at login
        // plus 5 seconds.
        public int heartBeat { get; set; }
        public bool offLine { get; set; }
        public List<xdevices> devices { get; set; }
        // Bytes received so far that do not make a whole message yet.
        public xParseState m_ps;

        private System.Threading.Timer m_timer;
        private object m_timerLock = new object();
        private bool m_timerRunning;
        private Stopwatch m_sinceStart = new Stopwatch();

        public xClientInfo(Guid resourceUid_)
        {
            ResourceUid = resourceUid_;
            xEngineUid = Guid.Empty;
            name = string.Empty;
            devices = new List<xdevices>();
            m_ps = new xParseState();
        }

        public xdevices GetDevice(Guid deviceUid_)
        {
            return devices.Find(d => d.device_uid == deviceUid_);
        }

        /// <summary>
        /// A copy of the registered devices, taken under xClientDS.SyncRoot because the in-queue worker
        /// adds to the list while other threads read it.
        /// </summary>
        public List<xdevices> getDevices()
        {
            lock (xClientDS.SyncRoot)
            {
                return new List<xdevices>(devices);
            }
        }

        /// <summary>
        /// Creates the heartbeat timer, stopped. startTimer creates it too if this was not called.
        /// </summary>
        public void createTimer()
        {
            lock (m_timerLock)
            {
                if (m_timer == null)
                    m_timer = new System.Threading.Timer(OnHeartbeatExpired, null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Arms the timer for one heartBeat period. A client with no heartbeat (not logged in) is not
        /// timed.
        /// </summary>
        public void startTimer()
        {
            createTimer();
            lock (m_timerLock)
            {
                if (heartBeat <= 0)
                    return;
                m_timerRunning = true;
                m_sinceStart.Restart();
                m_timer.Change(heartBeat, Timeout.Infinite);
            }
        }

        public void stopTimer()
        {
            lock (m_timerLock)
            {
                m_timerRunning = false;
                if (m_timer != null)
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// No heartbeat came in time: the client and every device of its xEngine go off line (the
        /// Dashboard shows them "Off Line"). The connection is left open; the next heartbeat puts the
        /// client back on line.
        /// </summary>
        private void OnHeartbeatExpired(object state_)
        {
            lock (xClientDS.SyncRoot)
            {
                lock (m_timerLock)
                {
                    // A stop or restart can come just as the timer fires. A stopped timer, or one
                    // restarted less than half a period ago, belongs to a heartbeat that did arrive.
                    if (!m_timerRunning || m_sinceStart.ElapsedMilliseconds < heartBeat / 2)
                        return;
                    m_timerRunning = false;
                }

                offLine = true;
                foreach (xDeviceInfo di in xClientDS.xDeviceInfo)
                {
                    if (di.device.device_parent_uid == xEngineUid)
                        di.offLine = true;
                }
            }
            if (Common.m_log != null)
                Common.m_log.Warning("xEmr: No Heartbeat from " + name + " (" + xEngineUid.ToString() + ") within " + heartBeat.ToString() + " ms, Off Line");
        }
    }
}
