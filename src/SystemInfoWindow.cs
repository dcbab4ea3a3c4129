/*
 * Fills a read-only report of the machine and installed components when the window loads. It
 * covers processor, memory, OS name and architecture, .NET Framework, the Office version Excel
 * reports, user name, file versions of related programs, and the state of an agent service that a
 * button can start or stop. Each getter wraps its own lookup in try/catch and returns "N/A" on
 * failure, so one missing source leaves the other labels filled. The service-state getter also
 * sets the button caption to START or STOP, and ServiceControl later reads that caption to decide
 * which way to switch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Windows;
using System.Reflection;
using Microsoft.Win32;

namespace iCheck
{
    public partial class SystemInfoWindow : Window
    {
        public SystemInfoWindow()
        {
            this.InitializeComponent();
        }
        
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            this.initLocalization();
            this.GetSystemInformations();
        }

        private void GetSystemInformations()
        {
            // The getters run one after another on the UI thread, so the WMI queries and starting
            // Excel through COM delay the window's first display.
            this.lbl_Processor.Content = this.GetProcessorName();
            this.lbl_RAM.Content = this.GetPhysicalMemorySize();
            this.lbl_OSName.Content = this.GetOSName();
            this.lbl_dotNetVersion.Content = this.GetDotNetFrameworkVersion();
            this.lbl_officeVersion.Content = this.GetOfficeVersion();
            this.lbl_UserName.Content = this.GetUserName();

            this.lbl_MatrixVersion.Content = this.GetMatrixVersion();
            this.lbl_MetaVersion.Content = this.GetMetaVersion();
            this.lbl_SystemArchitecture.Content = this.GetSystemArchitecture();

            // This call also sets the button caption, so it must run before the button is used.
            this.lbl_ServiceStatus.Content = this.GetMatrixAgentServiceState();
            this.lbl_ServiceVersion.Content = this.GetMatrixAgentServiceVersion();
        }


        #region [ - method - ]
        /// <summary>
        /// Obtains operating system information.
        /// </summary>
        /// <returns>Operating System Edition</returns>
        private string GetOSName()
        {
            string name = string.Empty;
            string edition = string.Empty;
            string buildnumber = string.Empty;

            try
            {
                // Caption and BuildNumber come from the first Win32_OperatingSystem row only; with
                // no rows they stay empty.
                string query = "SELECT Caption FROM Win32_OperatingSystem";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    edition = wmi["Caption"].ToString();
                    break;
                }

                query = "SELECT BuildNumber FROM Win32_OperatingSystem";
                ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(query);
                foreach (ManagementObject wmi in searcher2.Get())
                {
                    buildnumber = wmi["BuildNumber"].ToString();
                    break;
                }

                // Registry.GetValue returns the default "" when the value is missing. It returns
                // null when the key is missing, and then ToString throws and the whole name
                // becomes N/A.
                string strVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "").ToString();

                // Example: Caption X, ReleaseId 1909 and BuildNumber 18363 give "X", a line break,
                // then "Version 1909(OS Build : 18363)".
                name = string.Format("{0}\r\nVersion {1}(OS Build : {2})", edition, strVer, buildnumber);
            }
            catch
            {
                name = "N/A";
            }

            return name;
        }

        private string GetSystemArchitecture()
        {
            string architecture = string.Empty;

            try
            {
                string query = "SELECT OSArchitecture FROM Win32_OperatingSystem";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    // The WMI string, such as 64-bit, is followed by the localized lblOS text; no
                    // rows leaves an empty result.
                    architecture = string.Format("{0} {1}", wmi["OSArchitecture"].ToString(), iCheck.Resources.ResourceManager.getLanguage("lblOS", Setting.LanguageCode));
                    break;
                }
            }
            catch
            {
                architecture = "N/A";
            }

            return architecture;
        }

        /// <summary>
        /// Returns the DWORD value when it is non-zero, and 0 when the key or the value is missing
        /// or zero or reading fails.
        /// </summary>
        private int GetDotNetFrameWorkVersionForRegistry(string subKey, bool bLater = false)
        {
            int shortVer = 0;
            int value = 0;

            try
            {
                // The 32-bit registry view is opened explicitly, so the same keys are read whether
                // this process is 32- or 64-bit.
                RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                using (RegistryKey key = regKey.OpenSubKey(subKey))
                {
                    if (key == null)
                        return shortVer;


                    // bLater reads Release, otherwise Version. GetValue's default of 0 covers a
                    // missing value, and the cast needs a DWORD: a value of another type throws
                    // InvalidCastException, which the catch turns into 0.
                    if (bLater)
                    {
                        value = (int)key.GetValue("Release", 0);
                        if (value != 0)
                        {
                            shortVer = value;
                        }
                    }
                    else
                    {
                        value = (int)key.GetValue("Version", 0);
                        if (value != 0)
                        {
                            shortVer = value;
                        }
                    }
                }
            }
            catch
            {
            }

            return shortVer;
        }

        /// <summary>
        /// Obtains .NET Framework information.
        /// </summary>
        /// <returns>.NET Framework Edition</returns>
        private string GetDotNetFrameworkVersion()
        {
            string stringVer = string.Empty;
            int shortVer = 0;

            try
            {
                // get .NET Framework 4.5 or later
                shortVer = GetDotNetFrameWorkVersionForRegistry(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\", true);

                // A value below 378389 matches no case and leaves the string empty rather than
                // "N/A".
                if (shortVer != 0)
                {
                    // Thresholds are tested from highest down and the first match wins. Release
                    // 461814 fails 528040 and passes 461808, giving 4.7.2; anything at or above
                    // 528040 reports 4.8.
                    if (shortVer >= 528040)
                        stringVer = ".NET Framework 4.8";
                    else if (shortVer >= 461808)
                        stringVer = ".NET Framework 4.7.2";
                    else if (shortVer >= 461308)
                        stringVer = ".NET Framework 4.7.1";
                    else if (shortVer >= 460798)
                        stringVer = ".NET Framework 4.7";
                    else if (shortVer >= 394802)
                        stringVer = ".NET Framework 4.6.2";
                    else if (shortVer >= 394254)
                        stringVer = ".NET Framework 4.6.1";
                    else if (shortVer >= 393295)
                        stringVer = ".NET Framework 4.6";
                    else if (shortVer >= 379893)
                        stringVer = ".NET Framework 4.5.2";
                    else if (shortVer >= 378675)
                        stringVer = ".NET Framework 4.5.1";
                    else if (shortVer >= 378389)
                        stringVer = ".NET Framework 4.5";
                }
                else
                {
                    // get .NET Framework 4.0 or earlier
                    shortVer = GetDotNetFrameWorkVersionForRegistry(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5\");
                    // Older keys are tried newest first, and only a non-zero Version stops the
                    // search. The number is printed as read, so 3 gives ".NET Framework 3".
                    if (shortVer == 0)
                        shortVer = GetDotNetFrameWorkVersionForRegistry(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0\");
                    if (shortVer == 0)
                        shortVer = GetDotNetFrameWorkVersionForRegistry(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727\");

                    if (shortVer != 0)
                       stringVer = string.Format(".NET Framework {0}", shortVer);
                    else
                        stringVer = "N/A";
                }
            }
            catch
            {
                stringVer = "N/A";
            }

            return stringVer;
        }

        /// <summary>
        /// Obtain user information.
        /// </summary>
        /// <returns>Username</returns>
        private string GetUserName()
        {
            string user = string.Empty;
            try
            {
                // Environment.UserName is the name of the account running this process.
                user = Environment.UserName;
            }
            catch
            {
                user = "N/A";
            }

            return user;
        }

        /// <summary>
        /// Obtain RAM information.
        /// </summary>
        /// <returns>RAM SIze</returns>
        private string GetPhysicalMemorySize()
        {
            string ramSize = string.Empty;

            ulong capacity = 0;
            ulong kSize = 0;
            ulong mSize = 0;
            ulong gSize = 0;
            try
            {
                string query = "SELECT Capacity FROM Win32_PhysicalMemory";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    // Capacity is per module in bytes and is summed over all modules; a null value
                    // converts to 0.
                    capacity += Convert.ToUInt64(wmi.Properties["Capacity"].Value);
                }

                // Integer division truncates at each step. Two 4294967296-byte modules give
                // 8589934592, then 8388608, 8192 and 8 GB. 1610612736 bytes gives 1 GB, and no
                // modules give 0 GB.
                kSize = capacity / 1024L;
                mSize = kSize / 1024L;
                gSize = mSize / 1024L;

                ramSize = string.Format("{0} GB", gSize);
            }
            catch
            {
                ramSize = "N/A";
            }

            return ramSize;
        }

        /// <summary>
        /// Obtain processor information.
        /// </summary>
        /// <returns>Processor name</returns>
        private string GetProcessorName()
        {
            string processorName = string.Empty;

            try
            {
                string query = "SELECT Name FROM Win32_Processor";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    // Only the first processor row is used, so a multi-socket machine shows one
                    // name.
                    processorName = wmi.Properties["Name"].Value.ToString();
                    break;
                }
            }
            catch
            {
                processorName = "N/A";
            }

            return processorName;
        }

        /// <summary>
        /// Obtains Microsoft Office information.
        /// </summary>
        private string GetOfficeVersion()
        {
            string officeVersion = string.Empty;
            try
            {
                // Starts an Excel instance through COM to read its Version. If Excel is not
                // registered, GetTypeFromProgID returns null, CreateInstance throws, and the
                // result is N/A.
                dynamic excelApp = Activator.CreateInstance(Type.GetTypeFromProgID("Excel.Application"));
                // Only the listed version strings are named; any other string leaves the result
                // empty.
                switch (excelApp.Version)
                {
                    case "7.0":
                        officeVersion = "Microsoft Office 95";
                        break;
                    case "8.0":
                        officeVersion = "Microsoft Office 97";
                        break;
                    case "9.0":
                        officeVersion = "Microsoft Office 2000";
                        break;
                    case "10.0":
                        officeVersion = "Microsoft Office 2002";
                        break;
                    case "11.0":
                        officeVersion = "Microsoft Office 2003";
                        break;
                    case "12.0":
                        officeVersion = "Microsoft Office 2007";
                        break;
                    case "14.0":
                        officeVersion = "Microsoft Office 2010";
                        break;
                    case "15.0":
                        officeVersion = "Microsoft Office 2013";
                        break;
                    case "16.0":
                        officeVersion = "Microsoft Office 2016";
                        break;
                }
            }
            catch
            {
                officeVersion = "N/A";
            }

            return officeVersion;
        }

        /// <summary>
        /// Obtains the file version information.
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>File Version</returns>
        private string GetFileVersion(string filePath)
        {
            string version = string.Empty;
            try
            {
                // GetDirectoryRoot turns the Windows folder into its drive root, e.g. C:\Windows
                // gives C:\, so the program folders are looked up on the system drive.
                string root = Directory.GetDirectoryRoot(Environment.GetEnvironmentVariable("windir"));
                string file = string.Empty;

                // 64-bit Windows, whatever the bitness of this process
                if (Environment.Is64BitOperatingSystem)
                {
                    file = string.Format(@"{0}Program Files (x86)\BIMatrix\{1}", root, filePath);
                }
                // 32-bit
                else if (IntPtr.Size == 4)
                {
                    file = string.Format(@"{0}Program Files\IxriRia\{1}", root, filePath);
                }

                // A missing file throws FileNotFoundException, giving N/A. A file without version
                // resources yields a null FileVersion and an empty label.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(file);
                version = fileVersion.FileVersion;
            }
            catch
            {
                version = "N/A";
            }

            return version;
        }

        /// <summary>
        /// Obtains Matrix version information.
        /// </summary>
        private string GetMatrixVersion()
        {
            string version = string.Empty;
            string path = string.Empty;

            try
            {
                // Reads the DLL beside the running executable, with the folder derived as in
                // Installer.
                path = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe", "");
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(
                    string.Format(@"{0}\BIMATRIX.MATRIX.ExcelModule.dll", path));

                version = fileVersion.FileVersion;
            }
            catch
            {
                version = "N/A";
            }

            return version;
        }

        /// <summary>
        /// Obtains Meta version information.
        /// </summary>
        private string GetMetaVersion()
        {
            string version = string.Empty;
            try
            {
                // GetFileVersion already returns N/A on its own failures, so the result is either
                // the version or N/A.
                version = GetFileVersion(@"Matrix 4.0\MatrixMetaDesigner.exe");

            }
            catch
            {
                version = "N/A";
            }

            return version;
        }

        /// <summary>
        /// Obtain Matrix Performance Monitoring information and status.
        /// </summary>
        private string GetMatrixAgentServiceState()
        {
            string state = string.Empty;

            ServiceController service = null;
            try
            {
                // A missing service does not fail here; reading Status throws instead, which gives
                // N/A and leaves the caption unchanged.
                service = new ServiceController("IXRIRIAAgentService7");
                // States other than running and stopped, such as pending or paused, leave the
                // label empty and the caption unchanged.
                if (service.Status == ServiceControllerStatus.Running)
                {
                    state = iCheck.Resources.ResourceManager.getLanguage("lblStatusRun", Setting.LanguageCode);
                    this.btn_StartService.Content = "STOP";

                }
                else if (service.Status == ServiceControllerStatus.Stopped)
                {
                    state = iCheck.Resources.ResourceManager.getLanguage("lblStatusStop", Setting.LanguageCode);
                    this.btn_StartService.Content = "START";
                }
            }
            catch
            {
                state = "N/A";
            }
            finally
            {
                service.Close();
                service = null;
            }

            return state;
        }

        /// <summary>
        /// Obtain Matrix performance monitoring version information.
        /// </summary>
        private string GetMatrixAgentServiceVersion()
        {
            string version = string.Empty;
            try
            {
                // Same lookup as GetMetaVersion, under the agent's subfolder.
                version = GetFileVersion(@"MatrixAgent\MatrixAgentService7.exe");
            }
            catch
            {
                version = "N/A";
            }

            return version;
        }

        /// <summary>
        /// Starts or stops the Matrix Performance Monitoring service.
        /// </summary>
        private void ServiceControl(object sender, RoutedEventArgs e)
        {

            ServiceController service = null;
            try
            {
                service = new ServiceController("IXRIRIAAgentService7");

                // The direction follows the button's current caption, compared case-insensitively;
                // a caption that is neither START nor STOP does nothing.
                if (string.Compare((e.OriginalSource as System.Windows.Controls.Button).Content.ToString(), "START", true) == 0)
                {
                    service.Start();
                    // WaitForStatus blocks the UI thread until the service reaches the state, for at
                    // most 30 seconds; past that it throws.
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    this.lbl_ServiceStatus.Content = iCheck.Resources.ResourceManager.getLanguage("lblStatusRun", Setting.LanguageCode);
                    this.btn_StartService.Content = "STOP";
                }
                else if (string.Compare((e.OriginalSource as System.Windows.Controls.Button).Content.ToString(), "STOP", true) == 0)
                {
                    // Label and caption change only after the wait succeeds. A failure, such as
                    // missing rights or the timeout, shows the exception message and leaves both
                    // as they were.
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    this.lbl_ServiceStatus.Content = iCheck.Resources.ResourceManager.getLanguage("lblStatusStop", Setting.LanguageCode);
                    this.btn_StartService.Content = "START";
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "i-CHECK", MessageBoxButton.OK);
            }
            finally
            {
                service.Close();
                service = null;

            }
        }
        #endregion [ - method - ]

        private void initLocalization()
        {
            // As in the other windows, jp selects the Japanese font and any other code the Korean
            // one; the title comes from the lblInstallInfo resource.
            if (Setting.LanguageCode == "jp")
                this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else
                this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");

            Title = iCheck.Resources.ResourceManager.getLanguage("lblInstallInfo", Setting.LanguageCode);

        }
    }
}
