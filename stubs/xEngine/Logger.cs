// Working replacement for the missing xEngine framework: a plain file logger.
using System;
using System.Globalization;
using System.IO;

namespace xEngine.Framework
{
    /// <summary>Tells a Logger its file name (CallerName), folder (LogDirectory) and current level.</summary>
    public interface IProvideLoggerContext
    {
        string CallerName { get; }
        string LogDirectory { get; }
        LL MaxLogLevel { get; }
    }

    /// <summary>
    /// Appends "yyyy-MM-dd HH:mm:ss.fff LEVEL message" lines to &lt;LogDirectory&gt;/&lt;CallerName&gt;.log.
    /// A relative LogDirectory is taken under BaseDirectory. A line is written when its level is at or
    /// above the context's MaxLogLevel, which is read on every call. Thread-safe; a log call never throws.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>Folder that a relative LogDirectory is resolved against; read on every write.</summary>
        public static string BaseDirectory = Directory.GetCurrentDirectory();

        private static readonly object s_lock = new object();
        private readonly IProvideLoggerContext m_context;

        public Logger(IProvideLoggerContext context) { m_context = context; }

        public void Error(string msg) { Write(LL.Error, msg); }
        public void Warning(string msg) { Write(LL.Warning, msg); }
        public void Info(string msg) { Write(LL.Info, msg); }
        public void Debug(string msg) { Write(LL.Debug, msg); }
        public void Debug2(string msg) { Write(LL.Debug2, msg); }
        public void Debug3(string msg) { Write(LL.Debug3, msg); }
        public void Debug4(string msg) { Write(LL.Debug4, msg); }

        private void Write(LL level, string msg)
        {
            try
            {
                if (level > m_context.MaxLogLevel) return;
                string dir = m_context.LogDirectory ?? string.Empty;
                if (!Path.IsPathRooted(dir))
                    dir = Path.Combine(BaseDirectory ?? Directory.GetCurrentDirectory(), dir);
                string name = string.IsNullOrEmpty(m_context.CallerName) ? "xEngine" : m_context.CallerName;
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " "
                    + level.ToString().ToUpperInvariant() + " " + msg + Environment.NewLine;
                lock (s_lock)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, name + ".log"), line);
                }
            }
            catch (Exception)
            {
                // Logging must never take the caller down.
            }
        }
    }
}
