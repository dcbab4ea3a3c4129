/*
 * Collects static helpers: image and colour conversion for WPF, hidden command execution, Program
 * Files lookup, a directory write-permission check, lookup of processes holding a file, and
 * deletion at reboot through the Win32 MoveFileEx call. Several helpers swallow exceptions and
 * return a fallback value instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace iCheck
{
    public static class Util
    {
        /// <summary>
        /// The values are the Win32 MOVEFILE_ bit flags and can be combined with |.
        /// </summary>
        [Flags]
        public enum MoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 0x00000001,
            MOVEFILE_COPY_ALLOWED = 0x00000002,
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
            MOVEFILE_WRITE_THROUGH = 0x00000008,
            MOVEFILE_CREATE_HARDLINK = 0x00000010,
            MOVEFILE_FAIL_IF_NOT_TRACKABLE = 0x00000020
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);

        /// <summary>
        /// Encodes the GDI+ bitmap as PNG into memory and loads it as a WPF BitmapImage. OnLoad
        /// decodes the whole stream during EndInit, so the image does not depend on the stream
        /// afterwards. If encoding throws, null is returned.
        /// </summary>
        public static ImageSource BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            BitmapImage bitmapImage = null;
            try
            {
                MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;

                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
            }
            catch (Exception ex) { }

            return bitmapImage;
        }

        /// <summary>
        /// Takes RRGGBB or AARRGGBB with an optional #, and six digits keep alpha at 255. For
        /// example, #80FF0000 gives a=128, r=255, g=0, b=0. Fewer than six digits make Substring
        /// throw, and non-hex digits make byte.Parse throw.
        /// </summary>
        public static System.Windows.Media.Color ConvertStringToColor(String hex)
        {
            //remove the # at the front
            hex = hex.Replace("#", "");

            byte a = 255;
            byte r = 255;
            byte g = 255;
            byte b = 255;

            int start = 0;

            //handle ARGB strings (8 characters long)
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                start = 2;
            }

            //convert RGB characters to bytes
            r = byte.Parse(hex.Substring(start, 2), System.Globalization.NumberStyles.HexNumber);
            g = byte.Parse(hex.Substring(start + 2, 2), System.Globalization.NumberStyles.HexNumber);
            b = byte.Parse(hex.Substring(start + 4, 2), System.Globalization.NumberStyles.HexNumber);

            return System.Windows.Media.Color.FromArgb(a, r, g, b);
        }

        public static System.Windows.Media.Brush ConvertStringToBrush(String hex)
        {
            // BrushConverter also accepts named colours such as Red, which ConvertStringToColor
            // does not.
            return (System.Windows.Media.Brush)new BrushConverter().ConvertFrom(hex);
        }

        /// <summary>
        /// Starts a hidden cmd.exe, writes the command line to its standard input and then closes
        /// that input, so cmd exits after the command. It neither waits nor reads the output. Close
        /// only releases the Process object, and any failure is ignored.
        /// </summary>
        public static void HideExcuteCmd(string cmdLine)
        {
            ProcessStartInfo processStartInfo = null;
            try
            {
                processStartInfo = new ProcessStartInfo("cmd.exe");
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.Verb = "runas";

                processStartInfo.UseShellExecute = false;
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.RedirectStandardInput = true;
                processStartInfo.RedirectStandardError = true;

                Process cmd = new Process();
                cmd.StartInfo = processStartInfo;
                cmd.Start();
                cmd.StandardInput.Write(cmdLine + Environment.NewLine);
                cmd.StandardInput.Close();
                cmd.Close();
            }
            catch (Exception ex)
            { }
        }

        public static string GetProgramFiles()
        {
            // A 64-bit process, or a 32-bit process on 64-bit Windows where PROCESSOR_ARCHITEW6432
            // is set, gets the x86 Program Files folder.
            if (IntPtr.Size == 8 || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            else
                return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// True only when some rule, inherited ones included, grants every bit of
        /// FileSystemRights.Write and no such rule denies. Null security data returns true. An
        /// exception keeps the flags seen so far.
        /// </summary>
        public static bool IsLockDirectory(string dirPath)
        {
            bool isAllow = false;
            bool isDeny = false;

            try
            {
                DirectorySecurity securityInfo = Directory.GetAccessControl(dirPath);
                if (securityInfo == null)
                    return true;

                // Both explicit and inherited rules are read, with identities given as SIDs.
                AuthorizationRuleCollection authorizationRuleCollection = securityInfo.GetAccessRules(true, true, typeof(SecurityIdentifier));
                if (authorizationRuleCollection == null)
                    return true;

                foreach (System.Security.AccessControl.FileSystemAccessRule fileSystemAccessRule in authorizationRuleCollection)
                {
                    // A rule counts only if it holds every Write bit; for example, a rule granting
                    // WriteData alone is skipped.
                    if ((FileSystemRights.Write & fileSystemAccessRule.FileSystemRights) != FileSystemRights.Write)
                    {
                        continue;
                    }

                    if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                        isAllow = true;
                    else if (fileSystemAccessRule.AccessControlType == AccessControlType.Deny)
                        isDeny = true;
                }
            }
            catch (Exception e) { }

            return (isAllow && !isDeny);
        }

        /// <summary>
        /// Tries FileUtil.WhoIsLocking first and, if that throws, returns FileUtil.getFileProcesses
        /// for the same path.
        /// </summary>
        public static List<Process> WhoIsLocking(string path)
        {
            List<Process> processes = new List<Process>();
            try
            {
                processes = FileUtil.WhoIsLocking(path);
            }
            catch
            {
                processes = FileUtil.getFileProcesses(path);
            }
			
			return processes;
        }

        public static void DelayFileDelete(string filePath)
        {
            // A null destination with MOVEFILE_DELAY_UNTIL_REBOOT asks Windows to delete the file
            // at the next restart; the returned success flag is not checked.
            Util.MoveFileEx(filePath, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
        }
        public static void RestartOS()
        {
            // Runs shutdown -r through the hidden command helper, so a failure to start it is not
            // reported.
            Util.HideExcuteCmd("shutdown -r");
        }
    }
}
