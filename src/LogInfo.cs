/*
 * A plain record of one log entry's fields, all settable; TimeSpan is the only nullable value, so
 * it may be absent.
 */
using System;

namespace iCheck {
    public class LogInfo {
        public string ModuleName { get; set; }
        public string LogType { get; set; }
        public string Time { get; set; }
        public double? TimeSpan { get; set; }
        public string Message { get; set; }
        public string ProcessID { get; set; }
        public string ProcessName { get; set; }
        public bool SearchResult { get; set; }
    }
}
