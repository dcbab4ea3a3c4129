using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace iCheck.Common
{
    /// <summary>
    /// Process, file and COM helpers for SystemCheckHelper.
    /// </summary>
    public static class Utility
    {
        public static void releaseObject(object obj)
        {
            try
            {
                Marshal.ReleaseComObject(obj);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs a program without a window and returns what it printed.
        /// </summary>
        public static string ExecuteCommandAndCaptureOutput(string fileName, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.RedirectStandardOutput = true;

            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The image name of a process, such as "MXService7.exe".
        /// </summary>
        public static string GetProcessNameAndCommandLineArgs(int processId)
        {
            return Process.GetProcessById(processId).ProcessName + ".exe";
        }

        public static void DeleteFile(string folder, string fileName)
        {
            try
            {
                File.Delete(Path.Combine(folder, fileName));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the modules of the spreadsheet process that XLControl started. The module named
        /// imageName gives excelBuildNo and sets excelProc; every module goes to dll_List with its
        /// version. Returns each module's name and maker, one a line, or null when the process is
        /// not processName or cannot be read.
        /// </summary>
        public static string GetDllListLoadedByProc(string imageName, string processName)
        {
            StringBuilder dllInfo = new StringBuilder();
            SystemCheckHelper.excelProc = false;

            try
            {
                Process process = Process.GetProcessById(XLControl._xlappVersionPid);
                if (string.Compare(process.ProcessName, processName, true) != 0)
                    return null;

                foreach (ProcessModule module in process.Modules)
                {
                    // Each read of module.FileVersionInfo reads the file again, so it is read once.
                    FileVersionInfo versionInfo = module.FileVersionInfo;
                    if (string.Compare(module.ModuleName, imageName, true) == 0)
                    {
                        SystemCheckHelper.excelBuildNo = versionInfo.FileVersion;
                        SystemCheckHelper.excelProc = true;
                    }
                    SystemCheckHelper.dll_List.Add(new KeyValuePair<string, string>(module.ModuleName, versionInfo.FileVersion));
                    dllInfo.AppendLine(string.Format("{0} {1}", module.ModuleName, versionInfo.CompanyName));
                }
            }
            catch
            {
                return null;
            }

            return dllInfo.ToString();
        }
    }
}
