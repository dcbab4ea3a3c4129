/*
 * Finds the processes that hold a file, in two ways. WhoIsLocking asks the Windows Restart Manager
 * in rstrtmgr.dll, and getFileProcesses scans the loaded modules of every process. The Restart
 * Manager path needs its calls in this order: start a session, register the file, ask once for the
 * count and again with a buffer, then end the session in the finally block. The private structs
 * mirror the native layouts that RmGetList fills in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace iCheck
{
    /// <summary>
    /// Finds the processes that hold a file.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// RmGetList returns this code when the buffer is too small for the list. On the first call
        /// it means at least one process holds the file, while 0 means none does.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;

        /// <summary>
        /// Sequential layout keeps the field order that native code expects. The start time, paired
        /// with the id, tells apart a process whose id was later reused.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            /// <summary>
            /// ByValTStr with SizeConst embeds fixed buffers of 256 and 64 UTF-16 characters
            /// inline, so each array element has the native size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string strServiceShortName;
            public int ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            /// <summary>
            /// Marshalled as a four-byte Win32 BOOL, not as a one-byte value.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames,
            uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo,
            [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmEndSession(uint pSessionHandle);

        /// <summary>
        /// Asks the Windows Restart Manager which processes hold the file; throws when it cannot
        /// tell.
        /// </summary>
        public static List<Process> WhoIsLocking(string path)
        {
            List<Process> processes = new List<Process>();
            uint handle;

            // The session key only has to be unique, so a fresh Guid string is used. A nonzero
            // return is an error code, and no session exists to end.
            if (RmStartSession(out handle, 0, Guid.NewGuid().ToString()) != 0)
                throw new Exception("Could not begin a restart session.");

            try
            {
                uint needed = 0;
                uint count = 0;
                uint reasons = 0;

                // Exactly one file is registered, with no applications and no services.
                if (RmRegisterResources(handle, 1, new string[] { path }, 0, null, 0, null) != 0)
                    throw new Exception("Could not register the file.");

                // The first call passes a zero count and no buffer, so the size comes back in
                // needed. A result of 0 leaves processes empty.
                int result = RmGetList(handle, out needed, ref count, null, ref reasons);
                if (result == ERROR_MORE_DATA)
                {
                    RM_PROCESS_INFO[] infos = new RM_PROCESS_INFO[needed];
                    // count is both input and output: it gives the size of infos and comes back as
                    // the number of entries filled, which bounds the loop.
                    count = needed;
                    if (RmGetList(handle, out needed, ref count, infos, ref reasons) != 0)
                        throw new Exception("Could not list the processes.");

                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            // GetProcessById throws ArgumentException when no process has the id,
                            // so a process that ended after the list was built is left out.
                            processes.Add(Process.GetProcessById(infos[i].Process.dwProcessId));
                        }
                        catch (ArgumentException)
                        {
                            // The process has exited.
                        }
                    }
                }
                else if (result != 0)
                    throw new Exception("Could not list the processes.");
            }
            finally
            {
                // Runs whether the listing succeeded or threw, so the session is always closed
                // once it has started.
                RmEndSession(handle);
            }

            return processes;
        }

        /// <summary>
        /// The processes that have the file loaded as a module. Processes whose modules cannot be
        /// read are skipped.
        /// </summary>
        public static List<Process> getFileProcesses(string path)
        {
            List<Process> processes = new List<Process>();

            // Reading Modules can throw for some processes; the empty catch skips them and moves
            // on to the next process.
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    foreach (ProcessModule module in process.Modules)
                    {
                        // Full paths are compared without regard to case, and break stops at the
                        // first match, so each process is added at most once.
                        if (string.Compare(module.FileName, path, true) == 0)
                        {
                            processes.Add(process);
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            return processes;
        }
    }
}
