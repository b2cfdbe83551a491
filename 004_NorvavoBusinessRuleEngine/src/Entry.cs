/*
 * Snapshot of one archived log. RuleLog.Reset fills it with the topic, the time, the text log and
 * the other-data text, and ToString shows only the type and the time.
 */
using System;

namespace Norvavo.BusinessRule.Engine
{
    public class Entry
    {
        public DateTime Timestamp;
        public string Type;
        public string Data;
        public string OtherData;

        public Entry(string type, DateTime ts, string data, string other)
        {
            Timestamp = ts;
            Type = type;
            Data = data;
            OtherData = other;
        }

        public override string ToString()
        {
             return string.Format("{0} - {1}", Type, Timestamp.ToString());
        }
    }
}
