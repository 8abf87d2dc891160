// Working replacement for the missing xEngine framework: a growable byte buffer with its own read position.
using System;
using System.Text;

namespace xEngine.Framework
{
    public static class PacketEncoding
    {
        public static byte[] GetBytes(string s) { return Encoding.UTF8.GetBytes(s ?? string.Empty); }
        public static string GetString(byte[] b, int start, int len) { return Encoding.UTF8.GetString(b, start, len); }
    }

    /// <summary>
    /// Bytes are appended at the end (Length); reads advance ReadPosition from 0. Integers are little-endian,
    /// strings are UTF-8 behind an Int32 length (-1 for null).
    /// </summary>
    public class PacketBuffer
    {
        private byte[] m_data;
        private int m_length;

        public PacketBuffer() { m_data = new byte[256]; }

        /// <summary>Wraps a copy of the bytes; the flag of the original API is accepted and has no effect here.</summary>
        public PacketBuffer(byte[] data, bool flag) : this(data, data.Length, flag) { }

        public PacketBuffer(byte[] data, int length, bool flag)
        {
            m_data = new byte[Math.Max(length, 16)];
            Array.Copy(data, m_data, length);
            m_length = length;
        }

        public int Length { get { return m_length; } }
        public int ReadPosition { get; set; }

        private void Ensure(int more)
        {
            if (m_length + more <= m_data.Length) return;
            Array.Resize(ref m_data, Math.Max(m_data.Length * 2, m_length + more));
        }

        public void Write(byte[] data, int length)
        {
            Ensure(length);
            Array.Copy(data, 0, m_data, m_length, length);
            m_length += length;
        }

        public void Write(byte[] data) { Write(data, data.Length); }
        public void Write(Guid g) { Write(g.ToByteArray()); }
        public void Write(byte b) { Write(new[] { b }); }
        public void Write(int i) { Write(BitConverter.GetBytes(i)); }
        public void Write(long l) { Write(BitConverter.GetBytes(l)); }

        public void WriteStringWithLen(string s)
        {
            if (s == null) { Write(-1); return; }
            byte[] b = PacketEncoding.GetBytes(s);
            Write(b.Length);
            Write(b);
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0 || ReadPosition + count > m_length)
                throw new InvalidOperationException("PacketBuffer: read past the end of the data");
            byte[] b = GetRangeCopy(ReadPosition, count);
            ReadPosition += count;
            return b;
        }

        public byte ReadByte() { return ReadBytes(1)[0]; }
        public int ReadInt32() { return BitConverter.ToInt32(ReadBytes(4), 0); }
        public long ReadInt64() { return BitConverter.ToInt64(ReadBytes(8), 0); }
        public Guid ReadGuid() { return new Guid(ReadBytes(16)); }

        public string ReadStringWithLen()
        {
            int len = ReadInt32();
            return len < 0 ? null : PacketEncoding.GetString(ReadBytes(len), 0, len);
        }

        public byte[] GetRangeCopy(int start, int length)
        {
            byte[] b = new byte[length];
            Array.Copy(m_data, start, b, 0, length);
            return b;
        }

        public string GetRangeCopyAsString(int start, int length) { return PacketEncoding.GetString(m_data, start, length); }
    }
}
