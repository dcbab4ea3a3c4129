/*
 * Checks the framing that StreamString puts around JSON messages, and the path a parsed message
 * takes into PerformanceHelper's static job list and from there into the Gantt chart view model.
 * Messages are written to a memory stream, rewound and read back in order, as a pipe would deliver
 * them. The jobs test clears the shared list before and after it runs, so other tests find it
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using iCheck.Helper;
using iCheck.UI;
using Newtonsoft.Json.Linq;
using PipeMessage;
using Xunit;

namespace iCheck.Tests
{
    public class PipeMessageTests
    {
        /// <summary>
        /// Returns at most seven bytes per Read, so a reader has to loop to collect a whole frame.
        /// </summary>
        private class ChunkedStream : MemoryStream
        {
            public ChunkedStream(byte[] data) : base(data) { }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return base.Read(buffer, offset, Math.Min(count, 7));
            }
        }

        [Fact]
        public void AMessageFramedByStreamStringParsesBackToItsModuleAndMessage()
        {
            MemoryStream stream = new MemoryStream();
            StreamString pipe = new StreamString(stream);
            string text = JsonParser.ToJsonString("Report", "opened 보고서");
            // The length prefix counts UTF-16 bytes, not characters, so the non-ASCII text is
            // measured the same way the writer encodes it.
            int length = Encoding.Unicode.GetByteCount(text);

            // WriteString reports the payload length plus the two prefix bytes.
            Assert.Equal(length + 2, pipe.WriteString(text));
            // The prefix is big-endian: a 300-byte payload would give 300 / 256 = 1 and 300 % 256
            // = 44, so the bytes 1 and 44.
            Assert.Equal(new byte[] { (byte)(length / 256), (byte)(length % 256) }, stream.ToArray().Take(2));

            // Writing left the position at the end, so the stream must be rewound before reading.
            stream.Position = 0;
            JObject json = JsonParser.ToJson(pipe.ReadString());
            Assert.Equal("Report", (string)json["ModuleName"]);
            Assert.Equal("opened 보고서", (string)json["Message"]);

            // A pipe may hand a message over in several reads.
            Assert.Equal(text, new StreamString(new ChunkedStream(stream.ToArray())).ReadString());

            // The end of the stream throws, which makes the server recycle the connection.
            Assert.ThrowsAny<Exception>(() => pipe.ReadString());
        }

        [Fact]
        public void TimedMessagesBecomeJobsThatTheChartListsByReport()
        {
            PerformanceHelper.Jobs.Clear();
            MemoryStream stream = new MemoryStream();
            StreamString pipe = new StreamString(stream);
            // The job's end is Time plus TimeSpan in seconds: 10:00:00.000 plus 1.5 gives
            // 10:00:01.500.
            pipe.WriteString("{\"Time\":\"2026-12-14 10:00:00.000\",\"TimeSpan\":1.5,\"LogType\":\"INFO\",\"ModuleName\":\"Load\",\"Message\":\"a\",\"ReportCode\":\"R1\",\"ReportName\":\"Sales\"}");
            pipe.WriteString("{\"Time\":\"2026-12-14 10:00:01.000\",\"TimeSpan\":2,\"LogType\":\"INFO\",\"ModuleName\":\"Load\",\"Message\":\"b\",\"ReportCode\":\"R2\",\"ReportName\":\"Stock\"}");
            pipe.WriteString("{\"Time\":\"2026-12-14 10:00:02.000\",\"TimeSpan\":0.5,\"LogType\":\"INFO\",\"ModuleName\":\"Save\",\"Message\":\"c\",\"ReportCode\":\"R1\",\"ReportName\":\"Sales 2\"}");
            // This message has no TimeSpan and adds no job, which is why only three of the four
            // messages count.
            pipe.WriteString("{\"Time\":\"2026-12-14 10:00:03.000\",\"LogType\":\"INFO\",\"ModuleName\":\"Log\",\"Message\":\"no time span\"}");
            stream.Position = 0;
            for (int i = 0; i < 4; i++)
                PerformanceHelper.AddJob(JsonParser.ToJson(pipe.ReadString()));

            Assert.Equal(3, PerformanceHelper.Jobs.Count);
            PerformanceJob first = PerformanceHelper.Jobs[0];
            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), first.StartTime);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 1, 500), first.EndTime);
            Assert.Equal("Load", first.Tag);

            GanttChartWindowViewModel viewModel = new GanttChartWindowViewModel();
            viewModel.LoadReportItem();
            // "All" comes first, then each ReportCode once in first-seen order; R1 keeps the name
            // from its first message, Sales, not Sales 2.
            Assert.Equal(new[] { "All", "R1", "R2" }, viewModel.ReportList.Select(x => x.ReportCode));
            Assert.Equal(new[] { "All", "Sales", "Stock" }, viewModel.ReportList.Select(x => x.ReportName));
            PerformanceHelper.Jobs.Clear();
        }
    }
}
