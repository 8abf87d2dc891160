// Stand-in for an xEngine, for running xEmr by hand; it is no part of the product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using xEngine.Framework;

namespace xEngineClient
{
    /// <summary>
    /// Usage: xEngineClient.exe script [host] [port]. Script lines (# starts a comment):
    /// login name heartbeatSeconds | device type name description | devices | results deviceName file |
    /// order deviceName file | heartbeat | wait seconds | pause seconds | quit. Files are relative to the script.
    /// </summary>
    static class Program
    {
        static NetworkStream s_stream;
        static readonly object s_writeLock = new object();
        static Guid s_engineUid, s_emrUid;
        static int s_heartbeat;
        static volatile bool s_quitting;
        static readonly Dictionary<string, DeviceInfo> s_devices = new Dictionary<string, DeviceInfo>();

        static int Main(string[] args)
        {
            if (args.Length < 1) { Console.WriteLine("usage: mono xEngineClient.exe <script> [host] [port]"); return 2; }
            string dir = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            TcpClient tcp = new TcpClient(args.Length > 1 ? args[1] : "127.0.0.1", args.Length > 2 ? int.Parse(args[2]) : 10001);
            tcp.NoDelay = true;
            s_stream = tcp.GetStream();
            new Thread(ReadLoop) { IsBackground = true }.Start();

            foreach (string raw in File.ReadAllLines(args[0]))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] w = line.Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
                Console.WriteLine("> " + line);
                switch (w[0].ToLowerInvariant())
                {
                    case "login":
                        s_engineUid = Uid("xEngine:" + w[1]);
                        s_heartbeat = int.Parse(w[2]);
                        Send(new xwmLogin { SendingEntityName = w[1], HeartbeatInterval = s_heartbeat, fWantAck = true });
                        break;
                    case "device":
                        s_devices[w[2]] = new DeviceInfo { DeviceType = (kvDeviceType)byte.Parse(w[1]), DeviceName = w[2],
                            DeviceDesc = w.Length > 3 ? w[3] : w[2], DeviceUid = Uid("device:" + w[2]) };
                        break;
                    case "devices":
                        Send(new xwmDeviceInfo { Devices = s_devices.Values.ToList() });
                        break;
                    case "results":
                        Send(new xwmResults { SourceDeviceUid = s_devices[w[1]].DeviceUid, BlobType = kvKey.binaryBlob,
                            BinaryBlob = Encoding.UTF8.GetBytes(ReadText(dir, w[2])) });
                        break;
                    case "order":
                        Send(new xwmOrder { SourceDeviceUid = s_devices[w[1]].DeviceUid, BlobType = kvKey.stringBlob,
                            StringBlob = ReadText(dir, w[2]) });
                        break;
                    case "heartbeat":
                        Send(new xwmHeartbeat());
                        break;
                    case "wait":
                        Wait(double.Parse(w[1]), true);
                        break;
                    case "pause":
                        Wait(double.Parse(w[1]), false);
                        break;
                    case "quit":
                        s_quitting = true;
                        tcp.Close();
                        return 0;
                    default:
                        Console.WriteLine("unknown command: " + w[0]);
                        break;
                }
            }
            s_quitting = true;
            tcp.Close();
            return 0;
        }

        /// <summary>Stable uid per name, so reruns log in as the same xEngine and register the same devices.</summary>
        static Guid Uid(string name)
        {
            using (MD5 md5 = MD5.Create()) return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }

        static string ReadText(string dir, string file)
        {
            return File.ReadAllText(Path.Combine(dir, file)).Replace("\r\n", "\r").Replace('\n', '\r');
        }

        /// <summary>Sleeps; with heartbeats on, sends one every logged-in interval meanwhile.</summary>
        static void Wait(double seconds, bool heartbeats)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                double step = heartbeats && s_heartbeat > 0 ? Math.Min(s_heartbeat, (end - DateTime.Now).TotalSeconds) : (end - DateTime.Now).TotalSeconds;
                Thread.Sleep(TimeSpan.FromSeconds(Math.Max(step, 0)));
                if (heartbeats && s_heartbeat > 0 && DateTime.Now < end.AddMilliseconds(-100)) Send(new xwmHeartbeat());
            }
        }

        /// <summary>One message per write; the short sleep keeps the next message out of the same read on the other side.</summary>
        static void Send(xWireMessageBase msg)
        {
            msg.MessageUid = Guid.NewGuid();
            msg.SendingEntityUid = s_engineUid;
            msg.SendingEntityUidType = kvKey.xEngineClient;
            msg.RecipientEntityUid = s_emrUid;
            msg.RecipientEntityUidType = kvKey.xEmrClient;
            byte[] bytes = msg.Serialize();
            lock (s_writeLock)
            {
                Console.WriteLine("sent " + msg.GetType().Name + " " + msg.MessageUid);
                s_stream.Write(bytes, 0, bytes.Length);
                s_stream.Flush();
                Thread.Sleep(200);
            }
        }

        static void ReadLoop()
        {
            xParseState ps = new xParseState();
            byte[] buffer = new byte[8192];
            try
            {
                int n;
                while ((n = s_stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ps.AppendData(buffer, n);
                    while (ps.TryParseHeader())
                    {
                        xWireMessageBase msg = xWireMessageBase.Deserialize(ps);
                        if (msg == null) { Console.WriteLine("< unreadable or unmapped message " + ps.MessageType); continue; }
                        Received(msg);
                    }
                }
            }
            catch (Exception ex) { if (!s_quitting) Console.WriteLine("read failed: " + ex.Message); }
            if (s_quitting) return;
            Console.WriteLine("connection closed by xEmr");
            Environment.Exit(1);
        }

        static void Received(xWireMessageBase msg)
        {
            if (msg.SendingEntityUid != Guid.Empty) s_emrUid = msg.SendingEntityUid;
            DeviceInfo dev = s_devices.Values.FirstOrDefault(d => d.DeviceUid == msg.RecipientEntityUid);
            Console.WriteLine("< " + msg.GetType().Name + " MessageUid=" + msg.MessageUid + " Sender=" + msg.SendingEntityUid
                + " Recipient=" + msg.RecipientEntityUid + (dev != null ? " (" + dev.DeviceName + ")" : "") + " SourceDevice=" + msg.SourceDeviceUid);
            xwmStatus st = msg as xwmStatus;
            if (st != null) Console.WriteLine("  RefMessageUid=" + st.RefMessageUid + " StatusCode=" + st.StatusCode);
            xwmResults res = msg as xwmResults;
            xwmOrder ord = msg as xwmOrder;
            if (res == null && ord == null) return;
            byte[] blob = res != null ? res.BinaryBlob : ord.BinaryBlob;
            string text = blob != null ? Encoding.UTF8.GetString(blob) : ord?.StringBlob;
            Console.WriteLine("  BlobType=" + (res != null ? res.BlobType : ord.BlobType));
            Console.WriteLine("  " + (text ?? "").TrimEnd('\r', '\n').Replace("\r\n", "\r").Replace("\n", "\r").Replace("\r", Environment.NewLine + "  "));
            Send(new xwmStatusReport { RefMessageUid = msg.MessageUid, SourceDeviceUid = msg.RecipientEntityUid,
                StatusCode = kvStatusCode.OK, StatusMessage = "OK" });
        }
    }
}
