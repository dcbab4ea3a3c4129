/*
 * Runs SystemCheckHelper's checks against this machine's registry and processes, then checks what
 * each one records. A check call returns a pass flag and adds a result to CheckResultArgs, whose
 * CheckProcess dictionary maps an item name to its shown value, so the second call on one helper
 * is read at index 1. CheckLogWrite turns the results into text, and CheckLogRead parses that text
 * back into CheckTree nodes. The tests set fake registry values and static XLControl and
 * SystemCheckHelper fields first, then restore them in finally blocks.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using iCheck.Common;
using iCheck.Model;
using iCheck.Resources;
using Microsoft.Win32;
using Xunit;

// The checks share static state (XLControl, dll_List, PerformanceHelper) and the registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iCheck.Tests
{
    public class SystemCheckTests
    {
        [Fact]
        public void TheEightChecksRunAsCheckWindowRunsThemAndTheSavedLogReadsBack()
        {
            SystemCheckHelper helper = new SystemCheckHelper();
            string workbook = Path.Combine(Path.GetTempPath(), "iCHECKVBE.xlsm");
            // No spreadsheet program runs here, so another process stands for the one that
            // CheckVBA closes when it is done.
            Process spreadsheet = Process.Start("sleep", "60");
            XLControl._xlappVersionPid = spreadsheet.Id;
            string policies = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
            // EnableLUA set to 1 is what makes CheckUAC report the UAC-on label checked below.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(policies))
                key.SetValue("EnableLUA", 1);

            helper.CheckOS("CheckOS");
            helper.CheckUAC("CheckUAC");
            helper.CheckADODB("CheckADODB");
            helper.CheckEXCEL("CheckEXCEL");
            helper.CheckDLL("CheckDLL");
            // With no spreadsheet installed CheckVBA fails, but it must still end the process and
            // remove its temporary workbook.
            Assert.False(helper.CheckVBA("CheckVBA"));
            helper.CheckREG("CheckREG");
            helper.CheckSERVICE("CheckSERVICE");

            // The five-second wait must finish long before the sixty-second sleep would, so a true
            // result means CheckVBA ended it.
            Assert.True(spreadsheet.WaitForExit(5000));
            Assert.False(File.Exists(workbook));
            Registry.LocalMachine.DeleteSubKeyTree(policies);

            // With the spreadsheet process gone, the VBA result is still recorded.
            SystemCheckHelper again = new SystemCheckHelper();
            // A new helper starts with an empty CheckResultArgs, so its first result is at index
            // 0.
            Assert.False(again.CheckVBA("CheckVBA"));
            Assert.Equal(helper.DiagnosticsFail, again.CheckResultArgs[0].CheckProcess["VBA INFO"]);

            string log = Path.GetTempFileName();
            // The log goes through a real file so that what CheckLogWrite produces is exactly what
            // CheckLogRead parses.
            File.WriteAllText(log, helper.CheckLogWrite());
            List<CheckTree> trees = helper.CheckLogRead(log);
            File.Delete(log);

            // CheckLogRead moves CheckDLL to the end.
            Assert.Equal(new[] { "CheckOS", "CheckUAC", "CheckADODB", "CheckEXCEL", "CheckVBA", "CheckREG", "CheckSERVICE", "CheckDLL" },
                trees.Select(x => x.Content));
            // The indexes follow the reordered list: 3 is CheckEXCEL, 4 is CheckVBA and 6 is
            // CheckSERVICE.
            Assert.Equal(helper.DiagnosticsFail, trees[0].Element["OS INFO"].Content);
            Assert.Equal(ResourceManager.getLanguage("lblUACon", null), trees[1].Element["UAC INFO"].Content);
            Assert.Equal(helper.DiagnosticsFail, trees[3].Element["EXCEL BUILD"].Content);
            Assert.Equal(helper.DiagnosticsFail, trees[4].Element["VBA INFO"].Content);
            Assert.Equal("N/A", trees[6].Element["DEFAULT BROWSER"].Content);
        }

        [Fact]
        public void CheckRegNeedsOneTypeLibVersionOfTheRunningSpreadsheetInBothViews()
        {
            // CheckREG reads both the native and the WOW6432Node registry views.
            string native = @"TypeLib\{00020813-0000-0000-C000-000000000046}";
            string wow = @"WOW6432Node\TypeLib\{00020813-0000-0000-C000-000000000046}";
            SystemCheckHelper helper = new SystemCheckHelper();
            try
            {
                Registry.ClassesRoot.CreateSubKey(native + @"\1.9").Close();
                Registry.ClassesRoot.CreateSubKey(wow + @"\1.9").Close();
                // The TypeLib version that counts depends on _xlVersion: with 16.0 the 1.9 key
                // matches, while with 15.0 GetTypeLib finds no match in the same key.
                XLControl._xlVersion = "16.0";
                Assert.True(helper.CheckREG("CheckREG"));
                Assert.Equal(ResourceManager.getLanguage("lblTypeLibok", null), helper.CheckResultArgs[0].CheckProcess["TypeLib"]);

                XLControl._xlVersion = "15.0";
                // GetTypeLib only returns a flag and adds no result, which is why the next
                // CheckREG result is at index 1.
                Assert.False(helper.GetTypeLib(native));

                XLControl._xlVersion = "16.0";
                // Adding a second version to only the WOW view makes the check fail, even though
                // 1.9 is still present in both views.
                Registry.ClassesRoot.CreateSubKey(wow + @"\1.8").Close();
                Assert.False(helper.CheckREG("CheckREG"));
                Assert.Equal(ResourceManager.getLanguage("lblTypeLibfail", null), helper.CheckResultArgs[1].CheckProcess["TypeLib"]);
            }
            finally
            {
                // Restoring the static version and removing both keys, without failing if they are
                // already gone, keeps this state away from other tests.
                XLControl._xlVersion = null;
                Registry.ClassesRoot.DeleteSubKeyTree(native, false);
                Registry.ClassesRoot.DeleteSubKeyTree(wow, false);
            }
        }

        [Fact]
        public void TheDefaultBrowserComesFromItsProgIdAndDecidesTheServiceCheck()
        {
            string userChoice = @"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            SystemCheckHelper helper = new SystemCheckHelper();
            try
            {
                // Each ProgId written here maps to a browser process name; this one gives a plain
                // name, and the service check passes.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(userChoice))
                    key.SetValue("ProgId", "ChromeHTML");
                Assert.Equal("Chrome", helper.GetDefaultBrowserProcessName());
                Assert.True(helper.CheckSERVICE("CheckSERVICE"));

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(userChoice))
                    key.SetValue("ProgId", "FirefoxURL-308046B0AF4A39CB");
                Assert.Equal("Firefox" + helper.NotRecomand_result, helper.GetDefaultBrowserProcessName());
                Assert.False(helper.CheckSERVICE("CheckSERVICE"));

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(userChoice))
                    key.SetValue("ProgId", "SomeOtherURL");
                // A ProgId that is not recognised maps to an empty name.
                Assert.Equal("", helper.GetDefaultBrowserProcessName());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(userChoice, false);
            }
        }

        [Fact]
        public void CheckDllReportsTheLastVendorFoundAndKeepsARepeatedModule()
        {
            SystemCheckHelper helper = new SystemCheckHelper();
            try
            {
                // Each xlDllInfo line is a module name followed by its vendor; with two
                // non-platform vendors present, EXCEL DRM takes the later one, cut to the first
                // word of its vendor.
                helper.xlDllInfo = "EXCEL.EXE Microsoft Corporation\r\nfsdrm.dll FASOO\r\nmadrm.dll MarkAny Inc.\r\n";
                // dll_List is static; two entries for the same module test how a repeated module
                // is stored.
                SystemCheckHelper.dll_List = new List<KeyValuePair<string, string>> {
                    new KeyValuePair<string, string>("mso.dll", "16.0.1"),
                    new KeyValuePair<string, string>("mso.dll", "16.0.2") };
                Assert.True(helper.CheckDLL("CheckDLL"));
                Dictionary<string, string> process = helper.CheckResultArgs[0].CheckProcess;
                Assert.Equal("MarkAny", process["EXCEL DRM"]);
                Assert.Equal("16.0.1", process["mso.dll"]);
                // The dictionary cannot hold the same key twice, so the repeated module is stored
                // under its name with a plus sign appended.
                Assert.Equal("16.0.2", process["mso.dll+"]);

                helper.xlDllInfo = "EXCEL.EXE Microsoft Corporation\r\n";
                Assert.True(helper.CheckDLL("CheckDLL"));
                // With only the spreadsheet's own line there is no other vendor, so the item reads
                // Not Used.
                Assert.Equal("Not Used", helper.CheckResultArgs[1].CheckProcess["EXCEL DRM"]);

                // Without the spreadsheet's module list the check fails.
                helper.xlDllInfo = null;
                Assert.False(helper.CheckDLL("CheckDLL"));
            }
            finally
            {
                // Resetting the static list to empty keeps the fake versions out of other checks.
                SystemCheckHelper.dll_List = new List<KeyValuePair<string, string>>();
            }
        }
    }
}
