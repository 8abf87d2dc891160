// Working replacement for the missing xEngine framework: in-memory and disk-backed queues.
using System;
using System.Collections.Generic;
using System.IO;

namespace xEngine.Framework
{
    public enum kvStatusCode { OK = 0, Error = 1 }

    /// <summary>An entry of a DiskBackedSyncList: it writes and reads its own bytes.</summary>
    public interface IDiskQueueEntry
    {
        Guid DQE_EntryUid { get; set; }
        DateTime DQE_Timestamp { get; set; }
        kvStatusCode DQE_Status { get; set; }
        void DQE_Serialize(PacketBuffer pb);
        void DQE_Deserialize(PacketBuffer pb);
    }

    /// <summary>Thread-safe in-memory FIFO.</summary>
    public class SyncList<T>
    {
        private readonly List<T> m_items = new List<T>();

        public int Count { get { lock (m_items) return m_items.Count; } }
        public bool isEmpty { get { return Count == 0; } }

        public void Add(T item) { lock (m_items) m_items.Add(item); }

        /// <summary>The head, or default(T) when empty.</summary>
        public T Peek() { lock (m_items) return m_items.Count == 0 ? default(T) : m_items[0]; }

        /// <summary>Removes and returns the head, or default(T) when empty.</summary>
        public T Next()
        {
            lock (m_items)
            {
                if (m_items.Count == 0) return default(T);
                T head = m_items[0];
                m_items.RemoveAt(0);
                return head;
            }
        }
    }

    /// <summary>
    /// Thread-safe FIFO whose whole content is rewritten to its file on every change (temp file, then
    /// replace). File format: per entry an Int32 length, then the entry's DQE_Serialize bytes.
    /// </summary>
    public class DiskBackedSyncList<T> where T : IDiskQueueEntry, new()
    {
        private readonly List<T> m_items = new List<T>();
        private readonly ILogger m_log;
        private readonly string m_path;

        public DiskBackedSyncList(ILogger log, string path)
        {
            m_log = log;
            m_path = Path.GetFullPath(path);
        }

        public int Count { get { lock (m_items) return m_items.Count; } }
        public bool isEmpty { get { return Count == 0; } }

        /// <summary>Replaces the content with the file's entries; a missing file means an empty list.
        /// An entry that fails to read is logged and skipped.</summary>
        public void ReadFromDisk()
        {
            lock (m_items)
            {
                m_items.Clear();
                if (!File.Exists(m_path)) return;
                byte[] data = File.ReadAllBytes(m_path);
                PacketBuffer pb = new PacketBuffer(data, false);
                while (pb.ReadPosition + 4 <= pb.Length)
                {
                    int len = pb.ReadInt32();
                    if (len < 0 || pb.ReadPosition + len > pb.Length)
                    {
                        LogError("Queue file " + m_path + " is truncated; the rest is ignored");
                        break;
                    }
                    PacketBuffer entryPb = new PacketBuffer(pb.ReadBytes(len), false);
                    try
                    {
                        T entry = new T();
                        entry.DQE_Deserialize(entryPb);
                        m_items.Add(entry);
                    }
                    catch (Exception ex)
                    {
                        LogError("Skipping unreadable entry in " + m_path + ": " + ex.Message);
                    }
                }
            }
        }

        public void Add(T item)
        {
            lock (m_items)
            {
                m_items.Add(item);
                Save();
            }
        }

        /// <summary>Removes the item itself, or else the first entry with the same DQE_EntryUid.</summary>
        public bool Remove(T item)
        {
            lock (m_items)
            {
                int i = m_items.FindIndex(e => ReferenceEquals(e, item));
                if (i < 0 && item != null) i = m_items.FindIndex(e => e.DQE_EntryUid == item.DQE_EntryUid);
                if (i < 0) return false;
                m_items.RemoveAt(i);
                Save();
                return true;
            }
        }

        /// <summary>The head, or default(T) when empty.</summary>
        public T Peek() { lock (m_items) return m_items.Count == 0 ? default(T) : m_items[0]; }

        /// <summary>Removes and returns the head, or default(T) when empty.</summary>
        public T Next()
        {
            lock (m_items)
            {
                if (m_items.Count == 0) return default(T);
                T head = m_items[0];
                m_items.RemoveAt(0);
                Save();
                return head;
            }
        }

        // Called under the lock. A failed write is logged; the in-memory list stays as it is.
        private void Save()
        {
            try
            {
                PacketBuffer pb = new PacketBuffer();
                foreach (T item in m_items)
                {
                    PacketBuffer entryPb = new PacketBuffer();
                    item.DQE_Serialize(entryPb);
                    pb.Write(entryPb.Length);
                    pb.Write(entryPb.GetRangeCopy(0, entryPb.Length));
                }
                string dir = Path.GetDirectoryName(m_path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                string tmp = m_path + ".tmp";
                File.WriteAllBytes(tmp, pb.GetRangeCopy(0, pb.Length));
                if (File.Exists(m_path)) File.Replace(tmp, m_path, null);
                else File.Move(tmp, m_path);
            }
            catch (Exception ex)
            {
                LogError("Failed to write queue file " + m_path + ": " + ex.Message);
            }
        }

        private void LogError(string msg)
        {
            if (m_log != null) m_log.Error(msg);
        }
    }
}
