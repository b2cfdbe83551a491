/*
 * Static logger backed by one private instance. A timestamped text log and an other-data buffer
 * build up until Reset archives them as an Entry in the history and in the debug window, if open.
 * Separately, a binary log is kept as a list of segments; each ResetBinaryLog starts a new
 * segment. The segments can be serialized to tab-separated lines and BZip2-compressed.
 * ReinitializeInstance discards all of this state at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.BZip2;
using System.IO;

namespace Norvavo.BusinessRule.Engine
{
    public class RuleLog
    {
        private static RuleLog _instance = new RuleLog();

        private StringBuilder _log = new StringBuilder();
        private StringBuilder _otherData = new StringBuilder();
        private List<Entry> _history = new List<Entry>();
        /// <summary>
        /// Each inner list is one segment, and appends always go to the last one.
        /// </summary>
        private List<List<BinaryLogEntry>> _binHistory = new List<List<BinaryLogEntry>>();

        public struct BinaryLogEntry
        {
            /// <summary>
            /// Other is 0, so Start=1, End=2, Error=3 and Note=4; these integers are what ToString
            /// writes and Parse reads back.
            /// </summary>
            public enum ActionType { Other = 0, Start, End, Error, Note };
            public DateTime Timestamp;
            public ActionType Action;
            public string Parameter;

            public BinaryLogEntry(DateTime timestamp, ActionType action, string parameter)
            {
                Timestamp = timestamp;
                Action = action;
                Parameter = parameter;
            }
            public override string ToString()
            {
                return string.Format("{0}\t{1}\t{2}", Timestamp.ToBinary(), (int)Action, Parameter);
            }
            public static RuleLog.BinaryLogEntry Parse(string data)
            {
                // Parse expects two tabs, and everything after the second one becomes the
                // parameter, so tabs inside a parameter survive a round trip; input with no tab
                // makes Substring throw.
                int firstTab = data.IndexOf('\t', 0);
                int secondTab = data.IndexOf('\t', firstTab + 1);

                DateTime timestamp = DateTime.FromBinary(long.Parse(data.Substring(0, firstTab)));
                ActionType action = (ActionType)int.Parse(data.Substring(firstTab + 1, secondTab - firstTab - 1));
                string parameter = data.Substring(secondTab + 1);
 
                return new RuleLog.BinaryLogEntry(timestamp, action, parameter);
            }
        }

        // this window can be shown during rule execution for debugging
        private LogWindow _logWindow = null;

        /// <summary>
        /// Opens the window if none exists, or otherwise closes it. On opening, every archived
        /// Entry is replayed into the window, and Reset adds later ones while it stays open.
        /// </summary>
        public static void ToggleWindow()
        {
            if (null == _instance._logWindow)
            {
                _instance._logWindow = new LogWindow();
                _instance._logWindow.FormClosed += new FormClosedEventHandler(LogWindow_FormClosed);
                _instance._logWindow.ShowBinLog += new EventHandler(LogWindow_ShowBinLog);
                foreach (Entry e in _instance._history)
                {
                    _instance._logWindow.Log.Add(e);
                }
                _instance._logWindow.Show();
            }
            else
            {
                _instance._logWindow.Close();
                _instance._logWindow = null;
            }
        }

        static void LogWindow_ShowBinLog(object sender, EventArgs e)
        {
            byte[] entries = GetCompressedBinaryLog();
            System.Windows.Forms.MessageBox.Show(string.Format("{0} bytes", entries.Length));
        }

        /// <summary>
        /// Fires when the user closes the window too, so the next ToggleWindow creates a fresh
        /// window instead of closing a dead one.
        /// </summary>
        static void LogWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // reset the innards, just to make sure nothing was left hanging around
            _instance._logWindow = null;

        }

        public static void AppendLog(string topic, string message)
        {
            // Each call adds one line: local time to the millisecond in year-month-day T
            // hour:minute:second.fff form, then the topic and the message.
            _instance._log.AppendLine(string.Format("{0} {1}: {2}", DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff"), topic, message));
        }

        public static void AppendBinaryLog(BinaryLogEntry entry)
        {
            // Lazily opens the first segment, so the index below never hits an empty list.
            if (0 == _instance._binHistory.Count) RuleLog.ResetBinaryLog();
            _instance._binHistory[_instance._binHistory.Count - 1].Add(entry);
        }
        public static void AppendBinaryLog(BinaryLogEntry.ActionType action, string parameter)
        {
            BinaryLogEntry e = new BinaryLogEntry(DateTime.Now, action, parameter);
            RuleLog.AppendBinaryLog(e);
        }

        public static void ResetBinaryLog()
        {
            _instance._binHistory.Add(new List<BinaryLogEntry>());
        }

        public static string SerializeBinaryLog()
        {
            StringBuilder sb = new StringBuilder();

            foreach (List<BinaryLogEntry> binHistory in _instance._binHistory)
            {
                // Empty segments are skipped, and each non-empty segment ends with a blank line;
                // for example, segments of 2, 0 and 1 entries give 2 lines, a blank, 1 line, a
                // blank.
                if (binHistory.Count > 0)
                {
                    foreach (BinaryLogEntry binEntry in binHistory)
                    {
                        sb.AppendLine(binEntry.ToString());
                    }
                    sb.AppendLine();
                }
            }
            
            return sb.ToString();
        }

        public static byte[] GetCompressedBinaryLog()
        {
            string SerializedLog = SerializeBinaryLog();

            MemoryStream ms = new MemoryStream();
            BZip2OutputStream s = new BZip2OutputStream(ms);
            BinaryWriter bw = new BinaryWriter(s);
            // ASCII encoding turns any non-ASCII character in a parameter into '?'.
            bw.Write(System.Text.Encoding.ASCII.GetBytes(SerializedLog));

            bw.Flush();
            // Closing the writer also closes the BZip2 stream, which finishes the compressed data;
            // MemoryStream.ToArray still works after the stream is closed.
            bw.Close();

            return ms.ToArray();
        }
        
        public static void ClearLog()
        {
            _instance._log = new StringBuilder();
        }

        public static void ClearOtherData()
        {
            _instance._otherData = new StringBuilder();
        }

        public static void Clear()
        {
            ClearLog();
            ClearOtherData();
        }

        /// <summary>
        /// Archives the current text log and other data, then clears both; the binary log is not
        /// touched here.
        /// </summary>
        public static void Reset(string topic)
        {
            Entry e = new Entry(topic, DateTime.Now, _instance._log.ToString(), _instance._otherData.ToString());
            _instance._history.Add(e);
            if (null != _instance._logWindow) _instance._logWindow.Log.Add(e);
            RuleLog.Clear();
        }

        public static void ReinitializeInstance()
        {
            // The window is closed first, so no window stays bound to the discarded instance's
            // history.
            if (null != _instance._logWindow) _instance._logWindow.Close();
            _instance = new RuleLog();
        }

        public static void AppendOtherData(string data)
        {
            _instance._otherData.AppendLine(data);
        }

        public static string Log
        {
            get
            {
                return _instance._log.ToString();
            }
        }
        public static string OtherData
        {
            get
            {
                return _instance._otherData.ToString();
            }
        }
    }
}
