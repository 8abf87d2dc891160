using System;
using System.IO;
using System.Windows.Forms;
using xEngine.Framework;

// Common and xClientDS hold the program's state in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace xEmr.Tests
{
    /// <summary>Sets the program's statics up the way EmrUIBase's start does, on a new database in a temporary folder.</summary>
    static class TestEnv
    {
        public static string NewDb()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xEmrTests", Guid.NewGuid().ToString("N"));
            Common.m_db = xEmrConfigDb.OpenInstance(Path.Combine(dir, "xEmr.db"));
            Common.m_params = Common.m_db.ReadParams(Common.me);
            if (Common.m_log == null)
                Common.m_log = new Logger(new EmrUIBase());
            Common.m_loggedInUser = null;
            Common.m_msgMutex.Value = null;
            xClientDS.xDeviceInfo.Clear();
            xClientDS.m_wireMsgOutQue = new DiskBackedSyncList<ResultsQueEntry>(Common.m_log, Path.Combine(dir, "WireMsgOut-Que.db"));
            xClientDS.m_wireMsgHoldingQue = new DiskBackedSyncList<xwmHoldingQue>(Common.m_log, Path.Combine(dir, "WireMsgHolding-Que.db"));
            if (Common.processIcon == null)
                Common.InitializeProcessIcon();
            return dir;
        }

        /// <summary>Finds a named control of a form or screen, as the designer names it.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
