/*
 * Uninstalls the program's companion pieces, all found relative to the running executable's
 * folder: a service, the service's sibling folder, COM registrations of three assemblies, the
 * install folder's files and several uninstall registry entries. Uninstall runs six steps in a
 * fixed order, removing the service before its files and unregistering the assemblies before
 * deleting them. KillProcess is called separately; it ends other processes holding files in the
 * install folder, since those files could not be deleted otherwise. Every step catches and
 * discards its own errors, so a failed step does not stop the next one.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;

namespace iCheck
{
    /// <summary>
    /// Provides functions for removing directories and registries related to i-CHECK.
    /// </summary>
    public static class Installer
    {
        /// <summary>
        /// Removes directories and related registries.
        /// </summary>
        public static void Uninstall()
        {
            try
            {
                UninstallService();
                UninstallServiceFile();
                RemoveUnInstallRegistryService();

                // RegAsm /u reads each assembly to unregister it, so this must run while the DLLs
                // still exist, before UninstallMatrixFile deletes them.
                UnRegistryMatrix();            
                UninstallMatrixFile();
                RemoveUnInstallRegistryMatrix();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exits processes using files in the i-CHECK direcotry.
        /// </summary>
        public static void KillProcess()
        {
            try
            {              
                // Strips the executable's file name from its full path to get the install folder.
                // This relies on the file being named i-CHECK.exe; otherwise the path stays a file
                // path, GetFiles throws, and the catch ends the method with nothing killed.
                string currentPath = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe", "");
                string[] files = Directory.GetFiles(currentPath, "*", SearchOption.AllDirectories);
                List<Process> processes = new List<Process>();
                Process curProcess = Process.GetCurrentProcess();
                List<string> fileList = new List<string>(files);

                foreach (string file in fileList)
                {
                    // The running executable is skipped, and any path containing that name in any
                    // subfolder is treated the same way.
                    if (file.IndexOf("i-CHECK.exe") > -1) continue;

                    // Locks file check
                    List<Process> whoProcs = Util.WhoIsLocking(file);
                    // A process holding several files is added once per file, so the list can
                    // repeat entries.
                    if (whoProcs.Count > 0)
                    {
                        foreach (Process proc in whoProcs)
                        {
                            // Excludes the current process.
                            if (proc.Id == curProcess.Id)
                                continue;

                            processes.Add(proc);

                        }//foreach (Process proc in whoProcs)
                    }//if(whoProcs.Count > 0)
                }//foreach (string file in fileList)

                //Kill processes
                if (processes.Count > 0)
                {
                  // Nothing is ended unless the user answers Yes to the localized prompt; No
                  // leaves all listed processes running.
                  if(MessageBox.Show(Resources.ResourceManager.getLanguage("msgDeleteRunProgram", Setting.LanguageCode), "i-CHECK", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                  { 
                    foreach (Process proc in processes)
                    {
                        if (!proc.HasExited)
                        {
                            // CloseMainWindow only posts a close request and Kill follows at once,
                            // so the process gets no time to react. WaitForExit then blocks with
                            // no timeout until the process ends. An exception here, such as access
                            // denied, leaves the remaining processes running, because the catch is
                            // outside the loop.
                            proc.CloseMainWindow();
                            proc.Kill();
                            proc.WaitForExit();
                        }
                    }
                  }//msg.yes
                }//processes.Count > 0
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes directories and files.
        /// </summary>
        /// <param name="dirPath">Directories</param>
        /// <param name="excludeDirs">Directories (to exclude from the deletion process)</param>
        private static void DeleteFile(string dirPath, string[] excludeDirs = null)
        {
            try
            {
                // Files are deleted first, then whole subfolders, then dirPath itself. One
                // exception anywhere, such as a file still in use, skips everything after it.
                string[] files = Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories);
                List<string> fileList = new List<string>(files);
                // This is the length of dirPath's normalized full path without a trailing
                // separator; the exclusion walk below stops at it, so dirPath's own name and its
                // parents are never compared. Example: dirPath C:\App gives 6, and for
                // C:\App\extention\a\b.txt the walk checks a, then extention, and stops at C:\App.
                int rootLength = new DirectoryInfo(dirPath).FullName.TrimEnd(Path.DirectorySeparatorChar).Length;
                foreach (string file in fileList)
                {
                    // The running executable cannot be deleted and is kept. A folder that still
                    // holds it cannot be removed by the final non-recursive Directory.Delete.
                    if (file.IndexOf("i-CHECK.exe") > -1) continue;

                    bool isExcluded = false;

                    FileInfo fileinfo = new FileInfo(file);
                    // Clearing the read-only flag lets FileInfo.Delete remove the file instead of
                    // throwing.
                    fileinfo.IsReadOnly = false;
                    if (excludeDirs != null)
                    {
                        foreach (string exclude in excludeDirs)
                        {
                            string directoryInfo = fileinfo.DirectoryName;
                            DirectoryInfo dirInfo = new DirectoryInfo(directoryInfo);
                            // Exclusion matches any folder name between dirPath and the file,
                            // case-insensitively, so files deeper inside an excluded folder are
                            // kept too.
                            for (; !isExcluded && dirInfo.FullName.Length > rootLength; dirInfo = dirInfo.Parent)
                                isExcluded = string.Compare(dirInfo.Name, exclude, true) == 0;
                            if (isExcluded)
                            {
                                break;
                            }
                        }
                    }
                    
                    if (!isExcluded) fileinfo.Delete();
                }

                DirectoryInfo target = new DirectoryInfo(dirPath);
                foreach (DirectoryInfo dir in target.GetDirectories())
                {
                    // Only the first excluded name is checked, case-insensitively as for the files,
                    // when removing subfolders.
                    if (excludeDirs != null && string.Compare(dir.Name, excludeDirs[0], true) == 0)
                    {
                        continue;
                    }
                    // Recursive, so it also removes the folders that the file loop left empty.
                    dir.Delete(true);
                }
                // Non-recursive: it throws if anything remains, such as a kept excluded folder or
                // the skipped executable, and the catch then leaves dirPath in place.
                Directory.Delete(dirPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the registry.
        /// </summary>
        /// <param name="keyName">Registry Key Value</param>
        private static void RemoveUnInstallRegistry(string keyName)
        {
            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey uninstall = null;
            string uninstallPath = string.Empty;
            try
            {
                // IntPtr.Size 8 means a 64-bit process, which sees the native registry view and
                // must name WOW6432Node explicitly. A 32-bit process on 64-bit Windows is
                // redirected there automatically, so both reach the 32-bit uninstall entries. The
                // doubled braces in the format wrap the key name, so X becomes ...\Uninstall\{X}.
                if(IntPtr.Size == 8) //64-bit
                    uninstallPath = string.Format(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{{{0}}}", keyName);
                else //32-bit
                    uninstallPath = string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{{{0}}}", keyName);

                // Opened read-only just to check that the key exists, since DeleteSubKeyTree
                // throws on a missing key.
                uninstall = localMachine.OpenSubKey(uninstallPath);

                if (uninstall != null)
                    localMachine.DeleteSubKeyTree(uninstallPath);
            }
            catch
            {
            }
            finally
            {
                if (uninstall != null) uninstall.Close();
                if (localMachine != null) localMachine.Close();
            }
        }

        // Stops and removes services.
        public static void UninstallService()
        {
            try
            {
                // Stop is sent before delete. A service still running when delete runs is only
                // marked for deletion by Windows and goes away once it stops.
                string stopSvcCmd = "sc stop IXRIRIAAgentService7";
                string deleteSvcCmd = "sc delete IXRIRIAAgentService7";

                Util.HideExcuteCmd(stopSvcCmd);
                Util.HideExcuteCmd(deleteSvcCmd);
            }
            catch
            { }
        }
        
        /// <summary>
        /// Removes the Matrix Performance Monitoring directory.
        /// </summary>
        public static void UninstallServiceFile()
        {
            string currentPath = string.Empty;
            string serviceDir = string.Empty;

            try
            {
                currentPath = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe", "");
                // The agent folder is a sibling of the install folder: C:\P\App gives
                // C:\P\App\..\MatrixAgent, which resolves to C:\P\MatrixAgent.
                serviceDir = string.Format(@"{0}\..\MatrixAgent", currentPath);

                // Deletes the MatrixAgent directory
                DeleteFile(serviceDir);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Removes the Matrix Performance Monitoring registry.
        /// </summary>
        public static void RemoveUnInstallRegistryService()
        {
            string keyName = "7ABAC398-4254-4CE3-91D3-1035B3B5D4F9";
            RemoveUnInstallRegistry(keyName);
        }


        /// <summary>
        /// Removes the Matrix DLL registry.
        /// </summary>
        public static void UnRegistryMatrix()
        {
            string currentPath = string.Empty;
            List<string> cmdList = new List<string>(4);

            try
            {
                currentPath = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe", "");
                // Unregistration commands
                cmdList.Add(string.Format(@"RegAsm.exe /u ""{0}\MCViewer.dll""", currentPath));
                cmdList.Add(string.Format(@"RegAsm.exe /u ""{0}\BIMATRIX.MATRIX.DesignerModule.dll""", currentPath));
                cmdList.Add(string.Format(@"RegAsm.exe /u ""{0}\BIMATRIX.MATRIX.ExcelModule.dll""", currentPath));
                // Commands run in list order, one HideExcuteCmd call each; an exception from any
                // call skips the rest.
                foreach (string cmd in cmdList)
                {
                    Util.HideExcuteCmd(cmd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes Matrix directories and files.
        /// </summary>
        public static void UninstallMatrixFile()
        {
            bool isDeleteExtFile = false;
            string currentPath = string.Empty;

            try
            {
                if (MessageBox.Show(Resources.ResourceManager.getLanguage("msgDeleteExtFile", Setting.LanguageCode),
                    "i-CHECK", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    isDeleteExtFile = true;

                currentPath = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe", "");

                // Yes deletes the whole install folder. No keeps every folder named extention,
                // matched case-insensitively, along with its contents. Either way the running
                // executable is kept, so the install folder itself survives.
                if (isDeleteExtFile)
                {
                    DeleteFile(currentPath);
                }
                else
                {
                    string[] strDir = { "extention" }; // Excluded directories
                    DeleteFile(currentPath, strDir);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes Matrix registry.
        /// </summary>
        public static void RemoveUnInstallRegistryMatrix()
        {
            string keyNameServer = "75877843-1A69-4E65-9194-958CD99B05FC";
            string keyNameDesigner = "75877843-1A69-4E65-9194-958CD99B05DB";
            // The two entries are removed independently, and a missing key is simply skipped.
            RemoveUnInstallRegistry(keyNameServer);
            RemoveUnInstallRegistry(keyNameDesigner);
        }

    }
}
