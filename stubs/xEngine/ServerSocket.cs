// Working replacement for the missing xEngine framework: a TCP server on the loopback address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using xEngine.Framework;

namespace xEngine.Connector.ServerSocket
{
    public enum eTransportError { ReadFailed, WriteFailed, NotConnected }

    /// <summary>Called by ServerSocket from its own background threads.</summary>
    public interface IServerSocketCallback
    {
        void OnSocketError(Guid resourceUid, eTransportError error, string message);
        void OnClientConnected(Guid resourceUid);
        void OnSocketClosed(Guid resourceUid);
        void OnDataReceived(Guid resourceUid, byte[] data, int length);
        void OnPacketSent(Guid resourceUid, Guid packetUid);
    }

    public class ServerSocketParams
    {
        public int PortNumber { get; private set; }
        /// <summary>-1 = no limit.</summary>
        public int ConnectionLimit { get; private set; }

        public ServerSocketParams(xParamDictionary p)
        {
            PortNumber = p.ParamInt("port_number", "10001");
            ConnectionLimit = p.ParamInt("connection_limit", "-1");
        }
    }

    /// <summary>
    /// Listens on 127.0.0.1. Each connection gets a new Guid resource id and its own background read
    /// thread: OnClientConnected, then OnDataReceived per chunk, then OnSocketClosed (after
    /// OnSocketError if the read failed). Writes to one connection go out in call order.
    /// After Destroy() no more callbacks are made.
    /// </summary>
    public class ServerSocket
    {
        private class Connection
        {
            public Guid Resource;
            public TcpClient Client;
            public NetworkStream Stream;
            public volatile bool Closing;
            public Task Pending = Task.FromResult(0);   // tail of this connection's write chain
        }

        private readonly IServerSocketCallback m_callback;
        private readonly ILogger m_log;
        private readonly Dictionary<Guid, Connection> m_connections = new Dictionary<Guid, Connection>();
        private TcpListener m_listener;
        private int m_limit = -1;
        private volatile bool m_destroyed;

        public ServerSocket(IServerSocketCallback callback, ILogger log)
        {
            m_callback = callback;
            m_log = log;
        }

        /// <summary>Starts listening; throws when the port cannot be bound.</summary>
        public void BindAndListen(ServerSocketParams p)
        {
            m_limit = p.ConnectionLimit;
            m_listener = new TcpListener(IPAddress.Loopback, p.PortNumber);
            m_listener.Start();
            Thread t = new Thread(AcceptLoop) { IsBackground = true, Name = "ServerSocket accept" };
            t.Start();
        }

        private void AcceptLoop()
        {
            while (!m_destroyed)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (Exception ex)
                {
                    if (!m_destroyed) Log("ServerSocket: accept failed: " + ex.Message);
                    return;
                }
                Connection c = new Connection { Resource = Guid.NewGuid(), Client = client };
                lock (m_connections)
                {
                    if (m_destroyed || (m_limit >= 0 && m_connections.Count >= m_limit))
                    {
                        Log("ServerSocket: connection refused, limit " + m_limit + " reached");
                        client.Close();
                        continue;
                    }
                    c.Stream = client.GetStream();
                    m_connections.Add(c.Resource, c);
                }
                Thread t = new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "ServerSocket " + c.Resource };
                t.Start();
            }
        }

        private void ReadLoop(Connection c)
        {
            Call(() => m_callback.OnClientConnected(c.Resource));
            byte[] buffer = new byte[8192];
            try
            {
                int n;
                while ((n = c.Stream.Read(buffer, 0, buffer.Length)) > 0)
                    Call(() => m_callback.OnDataReceived(c.Resource, buffer, n));
            }
            catch (Exception ex)
            {
                bool transport = ex is IOException || ex is SocketException || ex is ObjectDisposedException;
                if (!c.Closing)
                {
                    if (transport) Call(() => m_callback.OnSocketError(c.Resource, eTransportError.ReadFailed, ex.Message));
                    else Log("ServerSocket: read loop failed: " + ex);
                }
            }
            Drop(c);
            Call(() => m_callback.OnSocketClosed(c.Resource));
        }

        /// <summary>Sends pb's bytes (0..Length) on a background task, then calls OnPacketSent.</summary>
        public void AsyncWrite(Guid resourceUid, Guid packetUid, PacketBuffer pb)
        {
            byte[] data = pb.GetRangeCopy(0, pb.Length);
            Connection c;
            lock (m_connections) m_connections.TryGetValue(resourceUid, out c);
            if (c == null)
            {
                Task.Run(() => Call(() => m_callback.OnSocketError(resourceUid, eTransportError.NotConnected, "No connection for resource " + resourceUid)));
                return;
            }
            lock (c)
            {
                c.Pending = c.Pending.ContinueWith(_ =>
                {
                    try { c.Stream.Write(data, 0, data.Length); }
                    catch (Exception ex)
                    {
                        if (!c.Closing) Call(() => m_callback.OnSocketError(resourceUid, eTransportError.WriteFailed, ex.Message));
                        return;
                    }
                    Call(() => m_callback.OnPacketSent(resourceUid, packetUid));
                }, TaskScheduler.Default);
            }
        }

        /// <summary>Closes one connection; its read thread then calls OnSocketClosed. Unknown ids are ignored.</summary>
        public void Close(Guid resourceUid)
        {
            Connection c;
            lock (m_connections) m_connections.TryGetValue(resourceUid, out c);
            if (c != null) Drop(c);
        }

        /// <summary>Stops listening and closes every connection, without further callbacks.</summary>
        public void Destroy()
        {
            m_destroyed = true;
            try { if (m_listener != null) m_listener.Stop(); } catch (Exception) { }
            List<Connection> all;
            lock (m_connections) all = new List<Connection>(m_connections.Values);
            foreach (Connection c in all) Drop(c);
        }

        private void Drop(Connection c)
        {
            c.Closing = true;
            lock (m_connections) m_connections.Remove(c.Resource);
            try { c.Client.Close(); } catch (Exception) { }
        }

        // Runs a callback unless destroyed; an exception from the program is logged, not propagated.
        private void Call(Action a)
        {
            if (m_destroyed) return;
            try { a(); }
            catch (Exception ex) { Log("ServerSocket: callback failed: " + ex); }
        }

        private void Log(string msg)
        {
            if (m_log != null) m_log.Error(msg);
        }
    }
}
