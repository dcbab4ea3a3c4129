using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace iCheck.Helper
{
    /// <summary>
    /// One recorded job of the performance chart.
    /// </summary>
    public class PerformanceJob
    {
        public string ReportCode { get; set; }
        public string ReportName { get; set; }
        public string Tag { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// Collects the jobs that the log messages report, for UI.GanttChartWindow.
    /// </summary>
    public static class PerformanceHelper
    {
        public static Dictionary<int, PerformanceJob> Jobs = new Dictionary<int, PerformanceJob>();

        /// <summary>
        /// Records a job for a message that carries a TimeSpan in seconds; other messages are
        /// skipped.
        /// </summary>
        public static void AddJob(JObject message)
        {
            double? timeSpan = (double?)message["TimeSpan"];
            if (timeSpan == null)
                return;

            PerformanceJob job = new PerformanceJob();
            job.StartTime = (DateTime)message["Time"];
            job.EndTime = job.StartTime.AddSeconds(timeSpan.Value);
            job.Tag = (string)message["ModuleName"];
            job.ReportCode = (string)message["ReportCode"];
            job.ReportName = (string)message["ReportName"];
            Jobs.Add(Jobs.Count, job);
        }
    }
}
