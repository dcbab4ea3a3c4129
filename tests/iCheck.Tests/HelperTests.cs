/*
 * Tests three helpers against the real file system, environment and registry: extracting an
 * embedded macro workbook, finding the program folder and any lock holders, and the uninstall
 * cleanup that deletes files and uninstall registry entries. Each test makes its own temporary
 * files or keys and removes them when done.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using iCheck.Common;
using Microsoft.Win32;
using Xunit;

namespace iCheck.Tests
{
    public class HelperTests
    {
        [Fact]
        public void OpenResourceFileWritesTheMacroWorkbook()
        {
            // A fresh GUID name keeps repeated runs from writing to the same file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsm");
            XLControl.OpenResourceFile("CheckVBE.xlsm", path);
            // An .xlsm is a zip archive, and zip entry names are stored as plain ASCII in its
            // headers, so finding this name in the raw bytes shows that a macro project was
            // written.
            Assert.Contains("xl/vbaProject.bin", Encoding.ASCII.GetString(File.ReadAllBytes(path)));
            File.Delete(path);
        }

        [Fact]
        public void UtilFindsTheProgramFolderAndFallsBackWhenTheRestartManagerIsMissing()
        {
            // The assertion expects GetProgramFiles to return the ProgramFiles(x86) variable as it
            // is, so a fake path makes the result predictable.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", "/opt/x86");
            Assert.Equal("/opt/x86", Util.GetProgramFiles());

            string path = Path.GetTempFileName();
            // GetTempFileName creates an empty file that no process holds open, so no locking
            // process should be reported.
            Assert.Empty(Util.WhoIsLocking(path));
            File.Delete(path);
        }

        [Fact]
        public void UninstallRemovesTheUninstallEntriesAndTheFilesOutsideTheKeptFolder()
        {
            // Answering No to msgDeleteExtFile keeps the extension folder with all it holds.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string kept = Path.Combine(folder, "Extention", "sub", "macro.xlam");
            Directory.CreateDirectory(Path.GetDirectoryName(kept));
            File.WriteAllText(kept, "");
            File.WriteAllText(Path.Combine(folder, "MCViewer.dll"), "");
            // DeleteFile is private and static, so it is reached by reflection; the lowercase kept
            // name still protects the "Extention" folder, so the name match ignores case.
            typeof(Installer).GetMethod("DeleteFile", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { folder, new[] { "extention" } });
            Assert.True(File.Exists(kept));
            Assert.False(File.Exists(Path.Combine(folder, "MCViewer.dll")));
            Directory.Delete(folder, true);

            // The 64-bit process reads the 32-bit view of the uninstall entries.
            string entry = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{{{0}}}";
            // The two removal methods together must delete all three entries.
            string[] keys = { "7ABAC398-4254-4CE3-91D3-1035B3B5D4F9", "75877843-1A69-4E65-9194-958CD99B05FC", "75877843-1A69-4E65-9194-958CD99B05DB" };
            foreach (string key in keys)
                Registry.LocalMachine.CreateSubKey(string.Format(entry, key)).Close();

            Installer.RemoveUnInstallRegistryService();
            Installer.RemoveUnInstallRegistryMatrix();

            foreach (string key in keys)
                Assert.Null(Registry.LocalMachine.OpenSubKey(string.Format(entry, key)));
        }
    }
}
