using System.Collections.Generic;

namespace iCheck.Model
{
    /// <summary>
    /// One check's results: its category and each checked item with its value. A list of these is
    /// the saved JSON log.
    /// </summary>
    public class CheckResultArg
    {
        public string Category { get; set; }
        public Dictionary<string, string> CheckProcess { get; set; } = new Dictionary<string, string>();
    }
}
