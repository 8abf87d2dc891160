// Working replacement for the missing xEngine framework: wire messages, their enums and the parse state.
using System;
using System.Collections.Generic;

namespace xEngine.Framework
{
    public enum kvMessageType : byte { Login = 1, DeviceInfo = 2, Heartbeat = 3, Results = 4, Order = 5, Status = 6, StatusReport = 7 }

    public enum kvKey { binaryBlob = 0, stringBlob = 1, xEngineClient = 2, xEmrClient = 3, xEmrDevice = 4, xwmStorageAndResultBlob4jd = 5, xwmStorageAndOrderBlob1jd = 6 }

    /// <summary>1 = instrument (sends results, receives downloads); 4 = order source;
    /// 5 = host interface that receives accepted results.</summary>
    public enum kvDeviceType : byte { Chemistry = 1, Biopsy = 4, BidirectionalInterface = 5 }

    public static class devType { public const int Host = (int)kvDeviceType.BidirectionalInterface; }

    /// <summary>xoutlog.log_status: 1 queued, 2 processed/sent, 3 status report OK, 4 status report not OK.</summary>
    public enum LogStatus { Processed = 2 }

    public enum ClientStatus { ReadyForResults = 1 }

    public interface xWireMessageSerializer
    {
        byte[] Serialize();
    }

    /// <summary>
    /// Base of all wire messages. Serialize() = [kvMessageType byte][Int32 body length][body]; the body
    /// holds the base fields, then the subclass fields (strings with WriteStringWithLen, byte[] behind an
    /// Int32 length with -1 for null, bool as a byte, lists behind an Int32 count, enums as Int32).
    /// </summary>
    public abstract class xWireMessageBase : xWireMessageSerializer
    {
        public Guid MessageUid { get; set; }
        public Guid SendingEntityUid { get; set; }
        public kvKey SendingEntityUidType { get; set; }
        public Guid RecipientEntityUid { get; set; }
        public kvKey RecipientEntityUidType { get; set; }
        public Guid SourceDeviceUid { get; set; }

        protected abstract kvMessageType WireType { get; }

        public byte[] Serialize()
        {
            PacketBuffer body = new PacketBuffer();
            WriteBody(body);
            PacketBuffer pb = new PacketBuffer();
            pb.Write((byte)WireType);
            pb.Write(body.Length);
            pb.Write(body.GetRangeCopy(0, body.Length));
            return pb.GetRangeCopy(0, pb.Length);
        }

        protected virtual void WriteBody(PacketBuffer pb)
        {
            pb.Write(MessageUid);
            pb.Write(SendingEntityUid);
            pb.Write((int)SendingEntityUidType);
            pb.Write(RecipientEntityUid);
            pb.Write((int)RecipientEntityUidType);
            pb.Write(SourceDeviceUid);
        }

        protected virtual void ReadBody(PacketBuffer pb)
        {
            MessageUid = pb.ReadGuid();
            SendingEntityUid = pb.ReadGuid();
            SendingEntityUidType = (kvKey)pb.ReadInt32();
            RecipientEntityUid = pb.ReadGuid();
            RecipientEntityUidType = (kvKey)pb.ReadInt32();
            SourceDeviceUid = pb.ReadGuid();
        }

        protected static void WriteBlob(PacketBuffer pb, byte[] blob)
        {
            if (blob == null) { pb.Write(-1); return; }
            pb.Write(blob.Length);
            pb.Write(blob);
        }

        protected static byte[] ReadBlob(PacketBuffer pb)
        {
            int len = pb.ReadInt32();
            return len < 0 ? null : pb.ReadBytes(len);
        }

        /// <summary>Reads a T body from pb.ReadPosition (the 5 header bytes already skipped).
        /// False, and msg null, when the bytes do not read as a T.</summary>
        public static bool Deserialize<T>(PacketBuffer pb, out T msg) where T : xWireMessageBase, new()
        {
            msg = null;
            try
            {
                T m = new T();
                m.ReadBody(pb);
                msg = m;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Builds the class for type from a buffer holding only the body. Null for an
        /// unmapped type; a body that does not read throws (the disk queue then skips the entry).</summary>
        public static xWireMessageBase Deserialize(kvMessageType type, PacketBuffer body)
        {
            xWireMessageBase msg = Create(type);
            if (msg == null) return null;
            msg.ReadBody(body);
            return msg;
        }

        /// <summary>Takes the whole message that TryParseHeader found out of ps. Null when the type is
        /// unmapped or the body does not read (the message is dropped either way).</summary>
        public static xWireMessageBase Deserialize(xParseState ps)
        {
            if (!ps.TryParseHeader()) return null;
            kvMessageType type = ps.MessageType;
            PacketBuffer body = ps.TakeBody();
            try { return Deserialize(type, body); }
            catch (Exception) { return null; }
        }

        private static xWireMessageBase Create(kvMessageType type)
        {
            switch (type)
            {
                case kvMessageType.Login: return new xwmLogin();
                case kvMessageType.DeviceInfo: return new xwmDeviceInfo();
                case kvMessageType.Heartbeat: return new xwmHeartbeat();
                case kvMessageType.Results: return new xwmResults();
                case kvMessageType.Order: return new xwmOrder();
                case kvMessageType.Status: return new xwmStatus();
                case kvMessageType.StatusReport: return new xwmStatusReport();
                default: return null;
            }
        }
    }

    public class xwmLogin : xWireMessageBase
    {
        public string SendingEntityName { get; set; }
        /// <summary>Seconds.</summary>
        public int HeartbeatInterval { get; set; }
        public bool fWantAck { get; set; }

        protected override kvMessageType WireType { get { return kvMessageType.Login; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            pb.WriteStringWithLen(SendingEntityName);
            pb.Write(HeartbeatInterval);
            pb.Write((byte)(fWantAck ? 1 : 0));
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            SendingEntityName = pb.ReadStringWithLen();
            HeartbeatInterval = pb.ReadInt32();
            fWantAck = pb.ReadByte() != 0;
        }
    }

    public class DeviceInfo
    {
        public Guid DeviceUid { get; set; }
        public string DeviceName { get; set; }
        public string DeviceDesc { get; set; }
        public kvDeviceType DeviceType { get; set; }
    }

    public class xwmDeviceInfo : xWireMessageBase
    {
        public List<DeviceInfo> Devices { get; set; } = new List<DeviceInfo>();

        protected override kvMessageType WireType { get { return kvMessageType.DeviceInfo; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            List<DeviceInfo> devices = Devices ?? new List<DeviceInfo>();
            pb.Write(devices.Count);
            foreach (DeviceInfo d in devices)
            {
                pb.Write(d.DeviceUid);
                pb.WriteStringWithLen(d.DeviceName);
                pb.WriteStringWithLen(d.DeviceDesc);
                pb.Write((byte)d.DeviceType);
            }
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            int count = pb.ReadInt32();
            if (count < 0) throw new InvalidOperationException("xwmDeviceInfo: negative device count");
            Devices = new List<DeviceInfo>();
            for (int i = 0; i < count; i++)
            {
                DeviceInfo d = new DeviceInfo();
                d.DeviceUid = pb.ReadGuid();
                d.DeviceName = pb.ReadStringWithLen();
                d.DeviceDesc = pb.ReadStringWithLen();
                d.DeviceType = (kvDeviceType)pb.ReadByte();
                Devices.Add(d);
            }
        }
    }

    public class xwmHeartbeat : xWireMessageBase
    {
        protected override kvMessageType WireType { get { return kvMessageType.Heartbeat; } }
    }

    public class xwmResults : xWireMessageBase
    {
        public kvKey BlobType { get; set; }
        public byte[] BinaryBlob { get; set; }

        protected override kvMessageType WireType { get { return kvMessageType.Results; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            pb.Write((int)BlobType);
            WriteBlob(pb, BinaryBlob);
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            BlobType = (kvKey)pb.ReadInt32();
            BinaryBlob = ReadBlob(pb);
        }
    }

    public class xwmOrder : xWireMessageBase
    {
        public kvKey BlobType { get; set; }
        public byte[] BinaryBlob { get; set; }
        public string StringBlob { get; set; }

        protected override kvMessageType WireType { get { return kvMessageType.Order; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            pb.Write((int)BlobType);
            WriteBlob(pb, BinaryBlob);
            pb.WriteStringWithLen(StringBlob);
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            BlobType = (kvKey)pb.ReadInt32();
            BinaryBlob = ReadBlob(pb);
            StringBlob = pb.ReadStringWithLen();
        }
    }

    /// <summary>Acknowledgement of the message RefMessageUid.</summary>
    public class xwmStatus : xWireMessageBase
    {
        public Guid RefMessageUid { get; set; }
        public kvStatusCode StatusCode { get; set; }

        protected override kvMessageType WireType { get { return kvMessageType.Status; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            pb.Write(RefMessageUid);
            pb.Write((int)StatusCode);
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            RefMessageUid = pb.ReadGuid();
            StatusCode = (kvStatusCode)pb.ReadInt32();
        }
    }

    public class xwmStatusReport : xWireMessageBase
    {
        public Guid RefMessageUid { get; set; }
        public kvStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }

        protected override kvMessageType WireType { get { return kvMessageType.StatusReport; } }

        protected override void WriteBody(PacketBuffer pb)
        {
            base.WriteBody(pb);
            pb.Write(RefMessageUid);
            pb.Write((int)StatusCode);
            pb.WriteStringWithLen(StatusMessage);
        }

        protected override void ReadBody(PacketBuffer pb)
        {
            base.ReadBody(pb);
            RefMessageUid = pb.ReadGuid();
            StatusCode = (kvStatusCode)pb.ReadInt32();
            StatusMessage = pb.ReadStringWithLen();
        }
    }

    /// <summary>
    /// Bytes received on one connection. TryParseHeader is true once a whole message (5 header bytes
    /// and its body) is buffered; xWireMessageBase.Deserialize(ps) takes that message out and leaves
    /// any following bytes buffered.
    /// </summary>
    public class xParseState
    {
        private byte[] m_buf = new byte[0];
        private int m_len;

        public kvMessageType MessageType { get; private set; }

        public void AppendData(byte[] data, int length)
        {
            if (m_len + length > m_buf.Length)
                Array.Resize(ref m_buf, Math.Max(m_buf.Length * 2, m_len + length));
            Array.Copy(data, 0, m_buf, m_len, length);
            m_len += length;
        }

        public bool TryParseHeader()
        {
            if (m_len < 5) return false;
            MessageType = (kvMessageType)m_buf[0];
            int bodyLen = BitConverter.ToInt32(m_buf, 1);
            if (bodyLen < 0) { m_len = 0; return false; }   // corrupt stream: drop what is buffered
            return m_len >= 5 + bodyLen;
        }

        /// <summary>Removes the current message from the buffer and returns its body.</summary>
        internal PacketBuffer TakeBody()
        {
            int bodyLen = BitConverter.ToInt32(m_buf, 1);
            byte[] body = new byte[bodyLen];
            Array.Copy(m_buf, 5, body, 0, bodyLen);
            int rest = m_len - 5 - bodyLen;
            Array.Copy(m_buf, 5 + bodyLen, m_buf, 0, rest);
            m_len = rest;
            return new PacketBuffer(body, false);
        }
    }
}
