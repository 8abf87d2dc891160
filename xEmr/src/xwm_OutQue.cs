using System;
using System.Diagnostics;
using System.Threading;
using xEngine.Framework;

namespace xEmr
{
    using xServer = xEngine.Connector.ServerSocket.ServerSocket;

    /// <summary>
    /// Background worker that sends the entries of xClientDS.m_wireMsgOutQue (results for the host,
    /// orders for the instruments) to their xEngines, one message at a time.
    /// The message in flight sits in the mutex (Common.m_msgMutex). The entry stays in the queue until
    /// EmrUIBase.OnPacketSent confirms the send: that removes it, marks its output log row processed
    /// and empties the mutex, which lets this worker send the next one.
    /// </summary>
    public class xwm_OutQue
    {
        // No parameter sets these. A pass every half second keeps the queue moving without spinning.
        const int WaitTimeout = 500;
        // A send not confirmed in this time frees the slot, and the entry, still queued, is sent again.
        const int SendTimeout = 60000;

        xParamDictionary m_params;
        VarMutex<ResultsQueEntry> m_msgMutex;
        xServer m_connector;

        // The entry this worker put in the slot, the connection it went to, and when.
        ResultsQueEntry m_sent;
        Guid m_sentResource;
        Stopwatch m_sentTime = new Stopwatch();

        public xwm_OutQue(xParamDictionary params_, VarMutex<ResultsQueEntry> msgMutex_, xServer connector_)
        {
            m_params = params_;
            m_msgMutex = msgMutex_;
            m_connector = connector_;
        }

        public void callBack(ManualResetEvent exitEvent_)
        {
            while (true)
            {
                if (exitEvent_.WaitOne(WaitTimeout)) break;

                try
                {
                    if (slotTaken())
                        continue;
                    sendNext();
                }
                catch (Exception ex)
                {
                    Common.m_log.Error("xwm_OutQue: " + ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// True while a message is in flight. If its connection has gone, or it is not confirmed
        /// within SendTimeout, the slot is emptied so the entry is retried, once its xEngine is
        /// connected again.
        /// </summary>
        bool slotTaken()
        {
            ResultsQueEntry inFlight = m_msgMutex.Value;
            if (inFlight == null)
                return false;

            if (!ReferenceEquals(inFlight, m_sent))
            {
                // Not put there by this worker: time it from now, on whatever connection its xEngine has.
                xClientInfo owner = xClientDS.GetClientResourceByxEngine(inFlight.xEngineUid);
                m_sent = inFlight;
                m_sentResource = owner == null ? Guid.Empty : owner.ResourceUid;
                m_sentTime.Restart();
            }

            // A new login of the same xEngine drops the old connection, so the resource is checked,
            // not just the xEngine.
            if (xClientDS.GetClientInfoByResource(m_sentResource) == null)
                Common.m_log.Warning("xwm_OutQue: connection closed before message " + inFlight.MessageUid.ToString() + " was sent, it stays queued");
            else if (m_sentTime.ElapsedMilliseconds > SendTimeout)
                Common.m_log.Warning("xwm_OutQue: message " + inFlight.MessageUid.ToString() + " not confirmed in " + SendTimeout.ToString() + " ms, it stays queued");
            else
                return true;

            m_msgMutex.Value = null;
            m_sent = null;
            return false;
        }

        /// <summary>
        /// Sends the head of the queue if its xEngine is connected.
        /// When it is not, the entry stays queued: with other entries behind it, it goes to the back of
        /// the queue (one move per pass) so that a missing xEngine does not hold up the others; alone,
        /// it just waits. Entries for one xEngine may then leave in a different order.
        /// </summary>
        void sendNext()
        {
            if (xClientDS.m_wireMsgOutQue == null || xClientDS.m_wireMsgOutQue.isEmpty)
                return;

            ResultsQueEntry entry = xClientDS.m_wireMsgOutQue.Peek();
            if (entry == null)
                return;

            xClientInfo client = xClientDS.GetClientResourceByxEngine(entry.xEngineUid);
            if (client == null)
            {
                if (xClientDS.m_wireMsgOutQue.Count > 1)
                {
                    entry = xClientDS.m_wireMsgOutQue.Next();
                    xClientDS.m_wireMsgOutQue.Add(entry);
                }
                return;
            }

            // The slot is filled before the write, because OnPacketSent may run before AsyncWrite
            // returns. The packet UID is the entry's MessageUid, which OnPacketSent matches.
            m_sent = entry;
            m_sentResource = client.ResourceUid;
            m_sentTime.Restart();
            m_msgMutex.Value = entry;

            Common.m_log.Debug3("xwm_OutQue: sending " + entry.ContainerXwmType + " " + entry.MessageUid.ToString() + " to " + client.name);
            try
            {
                byte[] payload = entry.xwm.Serialize();
                m_connector.AsyncWrite(client.ResourceUid, entry.MessageUid, new PacketBuffer(payload, payload.Length, false));
            }
            catch (Exception ex)
            {
                // The write failed: free the slot; the entry is still queued and is tried again.
                Common.m_log.Error("xwm_OutQue: send failed: " + ex.Message);
                if (ReferenceEquals(m_msgMutex.Value, entry))
                    m_msgMutex.Value = null;
                m_sent = null;
            }
        }
    }
}
