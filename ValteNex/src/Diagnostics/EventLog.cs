/*
 * Writes messages to the Windows event log under a source named after the entry assembly. The
 * source is registered in the Application log before the first entry is written. Failures while
 * registering or writing are printed to the console instead of thrown.
 */
using System;

namespace ValteNex.Diagnostics {
    public class EventLog {

        #region private properties

        /// <summary>
        /// Declared before log because static fields initialize in textual order, and the private
        /// constructor run for log reads this value.
        /// </summary>
        private static string source = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
        private static System.Diagnostics.EventLogEntryType defaultType = System.Diagnostics.EventLogEntryType.Information;
        private static EventLog log = new EventLog();

        #endregion

        #region constructor

        private EventLog() {
            try {
                if (!System.Diagnostics.EventLog.SourceExists(EventLog.source))
                    System.Diagnostics.EventLog.CreateEventSource(EventLog.source, "Application");
            }
            catch (Exception e) {
                Console.WriteLine("Cant write to EventLog: Cant create source (missing privileges*)");
                Console.WriteLine("Exception: " + e.Message);
            }
        }

        #endregion

        #region public methods

        public static void WriteEntry(string message) {
            EventLog.WriteEntry(message, EventLog.defaultType);
        }

        public static void WriteEntry(string message, System.Diagnostics.EventLogEntryType type) {
            try {
                System.Diagnostics.EventLog.WriteEntry(EventLog.source, message, type);
            }
            catch (Exception e) {
                Console.WriteLine("Cant write to EventLog (missing privileges?)");
                Console.WriteLine("Exception: " + e.Message);
            }
        }

        #endregion
    }
}
