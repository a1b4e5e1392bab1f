/*
 * Holds helper types nested in MainForm: a per-file text logger, a tracker of the largest time
 * spans seen, delegate signatures, and two enums named for an Ethernet reconnect process. The
 * logger and the tracker work on their own. The delegates and enums only declare types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect
{
    public partial class MainForm : Form
    {

        // ----------- new multi language system -------------------
        public static readonly CultureInfo defaultLanguage = new CultureInfo("en-US");

        private class LogUtil
        {
            /// <summary>
            /// There is one writer per file name, created on first use. The code here never removes
            /// or closes it, so later calls with the same name reuse it.
            /// </summary>
            private static Dictionary<string, LogUtil> loggers = new Dictionary<string, LogUtil>();

            private StreamWriter writer;

            public LogUtil(string filename)
            {
                // StreamWriter(string) creates the file or overwrites an existing one, so the
                // first log call for a name in a run starts that file empty.
                writer = new StreamWriter(filename);
            }

            public static void Log(string filename, string text)
            {
                if (!loggers.ContainsKey(filename))
                {
                    loggers.Add(filename, new LogUtil(filename));
                }
                loggers[filename].Log(text);
            }

            public static void Log<T>(string filename, List<T> ls, int entriesInLines = 10)
            {
                if (!loggers.ContainsKey(filename))
                {
                    loggers.Add(filename, new LogUtil(filename));
                }

                // Entries are tab-separated, and a newline follows every entriesInLines-th entry.
                // With 25 entries and the default of 10, the text has rows of 10, 10 and 5. An
                // entriesInLines of 0 throws DivideByZeroException on the first entry.
                string line = "";
                int column = 0;
                foreach (T entry in ls)
                {
                    line = line + entry.ToString() + "\t";
                    column = (column + 1) % entriesInLines;
                    if (column == 0)
                    {
                        line += "\n";
                    }
                }
                loggers[filename].Log(line);
            }

            public void Log(string text)
            {
                writer.WriteLine(text);
                // Flushing after each line puts every message on disk at once, at the cost of one
                // write per call.
                writer.Flush();
            }
        }

        /// <summary>
        /// Keeps the count largest time spans added so far, largest first.
        /// </summary>
        private class BestOf
        {
            private readonly int count;
            private List<TimeSpan> timespans = new List<TimeSpan>();

            public BestOf(int count)
            {
                this.count = count;
            }

            public void add(TimeSpan t)
            {
                timespans.Add(t);
                // The list is sorted in descending order, then trimmed. With count 3, adding 5, 1,
                // 7 and 3 ms leaves 7, 5 and 3 ms. A count of 0 keeps the list empty.
                timespans.Sort((t1, t2) => t2.CompareTo(t1));
                timespans = timespans.Take(count).ToList();
            }

            public override string ToString()
            {
                string result = "";
                foreach (TimeSpan span in timespans)
                {
                    result = result + span.ToString() + "\t";
                }
                return result;
            }
        }

        private delegate void ComsumerDiagramSaveProcessFunc();
        private delegate void Comsumer_CommandReceiver_Headexchanger_UI(int CommandIndex, uint[] Commands, string Text);
        public delegate void ConsumerDisconnectDataCollectors();
        public delegate void ConsumerFormCloseFunc();
        public delegate void CurrentValuesUpdatedCallback(Dictionary<GraphName, string> curValues);
        private delegate void DeviceConfigFuncFinalizerConsumer(Device devic, bool success, Action labmdacallback);
        private delegate void DeviceTimeoutComsumer();
        private delegate void LaunchCPCplusProcess_Disconnecter_Consumer(Device currentDevice);
        private delegate void RegisteredCDCisvanishedConsumer();
        private delegate void RegisteredCDCreconnectedConsumer();
        public delegate void RightPanelCloseFuncConsumer();
        private delegate void SelectDefaultDeviceConsumer();
        public delegate void SetLoadingCircleConsumer(bool Activated);
        public delegate void SetTextConsumer(string text);
        public delegate void VideoSnapshotConsumer(string FilnameIdentiefer, byte[] SnapshotBurstData);
        private delegate void VideoSnapshotToolStripCheckedConsumer(bool check);

        enum EthernetReconnectProcess_State
        {
            /// <summary>
            /// Idle is 0, so a field of this type that was never assigned starts as Idle.
            /// </summary>
            Idle = 0,
            EthernetReconnectAttempt = 1,
            WaitforEthernetReconnectAttemptResult = 2

        }


        enum EthernetReconnectProcess_Commands
        {
            /// <summary>
            /// none is the first member and so has the value 0, the default of an unassigned field.
            /// </summary>
            none,
            Ethernetvanished,
            ConnectFailed,
            UserDeviceconnected

        }

    }


}
