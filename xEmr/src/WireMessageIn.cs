using System;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// A wire message received from a client, waiting in xClientDS.m_wireMsgInQue for the in-queue
    /// worker. m_clientGuid is the socket resource it came in on, not the xEngine UID.
    /// </summary>
    public class WireMessageIn
    {
        public Guid m_clientGuid { get; private set; }
        public xWireMessageBase xwm { get; private set; }

        public WireMessageIn(Guid resourceUid_, xWireMessageBase xwm_)
        {
            m_clientGuid = resourceUid_;
            xwm = xwm_;
        }
    }
}
