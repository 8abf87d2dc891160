// Working replacement for the missing xEngine framework: worker threads and a locked value.
using System;
using System.Threading;

namespace xEngine.Framework
{
    /// <summary>A worker body: it should return soon after exitEvent is set.</summary>
    public delegate void ThreadProc(ManualResetEvent exitEvent);

    /// <summary>A background thread running a ThreadProc; Stop sets its exit event.</summary>
    public class ThreadProcImpl
    {
        private readonly Thread m_thread;
        private readonly ManualResetEvent m_exit = new ManualResetEvent(false);

        private ThreadProcImpl(string name, ThreadProc proc)
        {
            m_thread = new Thread(() =>
            {
                try { proc(m_exit); }
                catch (Exception ex) when (!(ex is ThreadAbortException)) { Console.Error.WriteLine("Thread '" + m_thread.Name + "' failed: " + ex); }
            });
            m_thread.IsBackground = true;
            m_thread.Name = name ?? proc.Method.Name;
        }

        public static ThreadProcImpl CreateThread(ThreadProc proc) { return CreateThread(null, proc); }

        public static ThreadProcImpl CreateThread(string name, ThreadProc proc)
        {
            ThreadProcImpl t = new ThreadProcImpl(name, proc);
            t.m_thread.Start();
            return t;
        }

        public void Stop() { m_exit.Set(); }

        /// <summary>Joins the thread; ms = -1 waits forever. True when the thread has ended.</summary>
        public bool WaitForExit(int ms) { return m_thread.Join(ms); }
    }

    /// <summary>A value guarded by a lock.</summary>
    public class VarMutex<T>
    {
        private readonly object m_lock = new object();
        private T m_value;

        public T Value
        {
            get { lock (m_lock) return m_value; }
            set { lock (m_lock) m_value = value; }
        }
    }
}
