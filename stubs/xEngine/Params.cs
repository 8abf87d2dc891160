// Working replacement for the missing xEngine framework: parameter dictionary and log levels.
using System;
using System.Collections.Generic;

namespace xEngine.Framework
{
    /// <summary>Log levels, most severe first; a logger writes a line when its level is at or above MaxLogLevel.</summary>
    public enum LL { Error = 0, Warning = 1, Info = 2, Debug = 3, Debug2 = 4, Debug3 = 5, Debug4 = 6 }

    public interface ILogger
    {
        void Error(string msg);
        void Warning(string msg);
        void Info(string msg);
        void Debug(string msg);
        void Debug2(string msg);
        void Debug3(string msg);
        void Debug4(string msg);
    }

    /// <summary>Key/value settings; each reader falls back to its default when the key is absent or unreadable.</summary>
    public class xParamDictionary : Dictionary<string, string>
    {
        public string ParamString(string key, string dflt)
        {
            string value;
            return TryGetValue(key, out value) && value != null ? value : dflt;
        }

        public int ParamInt(string key, string dflt)
        {
            int value;
            return int.TryParse(ParamString(key, dflt), out value) ? value : int.Parse(dflt);
        }

        public bool ParamBool(string key, string dflt)
        {
            bool value;
            return bool.TryParse(ParamString(key, dflt), out value) ? value : bool.Parse(dflt);
        }

        public LL GetLogLevel(string key, LL dflt)
        {
            LL value;
            return Enum.TryParse(ParamString(key, dflt.ToString()), true, out value) ? value : dflt;
        }
    }
}
