/*
 * Tests saving and comparing check logs end to end. SaveLog fills a SystemCheckHelper with OS,
 * spreadsheet and module categories and writes the text from CheckLogWrite to a temporary file.
 * The first test reads two such files with CheckLogRead, compares them with CompareElement and
 * checks the marks on both trees. The second test checks that a file holding no JSON reads as
 * null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iCheck.Model;
using Xunit;

namespace iCheck.Tests
{
    public class CompareTests
    {
        /// <summary>
        /// keysAndValues holds pairs, key then value, so ("OS BUILD", "19045") adds one item, and
        /// an odd count would index past the end.
        /// </summary>
        private static void AddCategory(SystemCheckHelper helper, string category, params string[] keysAndValues)
        {
            CheckResultArg result = new CheckResultArg();
            result.Category = category;
            // The step of 2 moves from one pair to the next.
            for (int i = 0; i < keysAndValues.Length; i += 2)
                result.CheckProcess.Add(keysAndValues[i], keysAndValues[i + 1]);
            helper.CheckResultArgs.Add(result);
        }

        private static string SaveLog(string[] os, string[] excel, params string[] modules)
        {
            SystemCheckHelper helper = new SystemCheckHelper();
            AddCategory(helper, "CheckOS", os);
            AddCategory(helper, "CheckEXCEL", excel);

            helper.xlDllInfo = "";
            // dll_List is static and shared, so it holds these modules, each at version "1.0",
            // only while CheckDLL runs, and is emptied right after.
            SystemCheckHelper.dll_List = modules.Select(x => new KeyValuePair<string, string>(x, "1.0")).ToList();
            helper.CheckDLL("CheckDLL");
            SystemCheckHelper.dll_List = new List<KeyValuePair<string, string>>();

            // GetTempFileName creates an empty file with a unique name; the test that calls
            // SaveLog deletes it.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, helper.CheckLogWrite());
            return path;
        }

        [Fact]
        public void TwoLogsCompareWithTheirDifferencesMarked()
        {
            // This helper only reads and compares; each SaveLog call builds its own helper.
            SystemCheckHelper helper = new SystemCheckHelper();
            // A key that only A has comes first, and a not-guaranteed value comes before a changed one.
            string logA = SaveLog(new[] { "OS BUILD", "19045", "OS INFO", "Windows 10" },
                new[] { "EXCEL VERSION", "Microsoft Office 2013" + helper.NotRecomand_result, "EXCEL BIT", "x86" }, "mso.dll", "only.dll");
            string logB = SaveLog(new[] { "OS INFO", "Windows 11" },
                new[] { "EXCEL VERSION", "Microsoft Office 2016", "EXCEL BIT", "x64" }, "mso.dll");

            List<CheckTree> a = helper.CheckLogRead(logA);
            List<CheckTree> b = helper.CheckLogRead(logB);
            // CompareElement marks both lists in place, so the files can be deleted once both are
            // read.
            helper.CompareElement(a, b);
            File.Delete(logA);
            File.Delete(logB);

            // A changed value marks the value, its item and its category on both sides.
            CheckTree osA = a[0];
            Assert.False(osA.Element["OS INFO"].IsSameValue);
            Assert.False(b[0].Element["OS INFO"].IsSameValue);
            Assert.False(osA.FindItem(osA, "OS INFO").IsSameValue);
            Assert.False(osA.IsSameValue);
            Assert.True(osA.isExpanded);

            // The not-guaranteed suffix is cut off and marks the value, which is then not compared.
            CheckTree excelA = a[1];
            Assert.Equal("Microsoft Office 2013", excelA.Element["EXCEL VERSION"].Content);
            Assert.False(excelA.Element["EXCEL VERSION"].IsRecomand);
            Assert.False(excelA.IsRecomand);
            Assert.True(excelA.Element["EXCEL VERSION"].IsSameValue);
            Assert.False(excelA.Element["EXCEL BIT"].IsSameValue);

            // A module that only one side loaded is marked on that side.
            CheckTree dllA = a[2];
            // The third tree is the module category, named by the string passed to CheckDLL.
            Assert.Equal("CheckDLL", dllA.Content);
            Assert.True(dllA.Element["only.dll"].isOnly);
            Assert.True(dllA.FindItem(dllA, "only.dll").isOnly);
            Assert.False(dllA.Element["mso.dll"].isOnly);
            Assert.False(dllA.IsSameValue);
            Assert.False(b[2].IsSameValue);
        }

        [Fact]
        public void ALogThatIsNotJsonReadsAsNull()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "SAVE ERROR");
            // The file holds plain text, so CheckLogRead yields null instead of a list.
            Assert.Null(new SystemCheckHelper().CheckLogRead(path));
            File.Delete(path);
        }
    }
}
