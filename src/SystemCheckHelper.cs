/*
 * Runs environment checks on a Windows machine with Excel and keeps each outcome as a
 * CheckResultArg in CheckResultArgs. It then saves that list as JSON, and reads saved lists back
 * into trees that it compares. Each public Check method takes a category name, returns true or
 * false, and appends one entry in its finally block, so a failed check still leaves a row whose
 * CheckProcess maps labels to texts. CheckEXCEL resets dll_List and fills xlDllInfo and
 * excelVerNo, which CheckDLL and GetExcelBit read, so it must run first. Values carrying
 * NotRecomand_result are stripped and flagged when read back.
 */
using iCheck.Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace iCheck
{
    public class SystemCheckHelper
    {
        /// <summary>
        /// Each check call adds one entry and nothing here clears the list, so repeated runs on the
        /// same instance keep adding entries; CheckLogWrite serializes the whole list.
        /// </summary>
        public List<CheckResultArg> CheckResultArgs = new List<CheckResultArg>();

        //result 값에 대한 wording 실서버시, 추가 문구 삽입
        public string NotRecomand_result = Resources.ResourceManager.getLanguage("lblNotGuarantee", Setting.LanguageCode);
        /// <summary>
        /// Like NotRecomand_result, this is looked up once when the instance is built, so a later
        /// change to Setting.LanguageCode does not change it. It replaces a check's value when that
        /// check throws.
        /// </summary>
        public string DiagnosticsFail = Resources.ResourceManager.getLanguage("lblDiagnosticsFail", Setting.LanguageCode);

        //EXCEL Pid 및 DLL INFO 캡쳐 Function
        public string xlDllInfo = null;

        #region CheckOS
        /// <summary>
        /// Source name that CheckVBA hands to OpenResourceFile together with the temp target path.
        /// </summary>
        const string checkFile = "CheckVBE.xlsm";
        
        /// <summary>
        /// GetOSInfo returns "N/A" on any failure, so any text containing "N/A" is treated as a
        /// failed check and recorded as DiagnosticsFail.
        /// </summary>
        public bool CheckOS(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string osResult = null;

            try
            {
                osResult = GetOSInfo();
                if (osResult.Contains("N/A"))
                    throw new Exception();
                returnValue = true;
            }
            catch
            {
                returnValue = false;
                osResult = DiagnosticsFail;
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("OS INFO", osResult);
                CheckResultArgs.Add(result);
            }

            return returnValue;
        }

        private string GetOSInfo()
        {
            string osInfo = string.Empty;
            string osCaption = string.Empty;
            string osBuildNumber = string.Empty;
            string osArchitecture = string.Empty;
            try
            {
                // Three separate WMI queries each read one property; each break keeps only the
                // first Win32_OperatingSystem instance.
                string query = "SELECT Caption FROM Win32_OperatingSystem";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

                foreach (ManagementObject os in searcher.Get())
                {
                    osCaption = os["Caption"].ToString();
                    break;
                }


                query = "SELECT OSArchitecture FROM Win32_OperatingSystem";
                searcher = new ManagementObjectSearcher(query);

                foreach (ManagementObject os in searcher.Get())
                {
                    osArchitecture = os["OSArchitecture"].ToString();
                    break;
                }

                // ReleaseId falls back to an empty string when the value is absent. If the whole
                // key is missing, Registry.GetValue returns null, ToString throws, and the result
                // becomes "N/A".
                var osVersionInfo = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "").ToString();

                query = "SELECT BuildNumber FROM Win32_OperatingSystem";
                searcher = new ManagementObjectSearcher(query);

                foreach (ManagementObject os in searcher.Get())
                {
                    osBuildNumber = os["BuildNumber"].ToString();
                    break;
                }

                // For example, caption C, "64-bit", release R and build 19045 give "C (64-bit),
                // Version R (OS Build : 19045)".
                osInfo = string.Format("{0} ({1}), Version {2} (OS Build : {3})", osCaption, osArchitecture, osVersionInfo, osBuildNumber);
            }
            catch
            {
                osInfo = "N/A";
            }
            return osInfo;
        }
        #endregion

        #region CheckUAC
        public bool CheckUAC(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string uacResult = null;
            int osUAC = -1;
            try
            {
                var uacInfo = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System");
                      
                // A missing EnableLUA value falls back to 0 and so reports off. A value that isn't
                // an integer makes the cast throw and the check fail.
                if (uacInfo != null)
                    osUAC = (int)uacInfo.GetValue("EnableLUA", 0);
                // Success only means the registry read did not throw; it is true whether UAC is on
                // or off.
                returnValue = true;

                // Only EnableLUA set to 0 maps to the "off" text; 1, or an unopenable key, maps to
                // the "on" text.
                if (osUAC != 0)
                    uacResult = iCheck.Resources.ResourceManager.getLanguage("lblUACon", Setting.LanguageCode);
                else
                    uacResult = iCheck.Resources.ResourceManager.getLanguage("lblUACoff", Setting.LanguageCode);
            }
            catch
            {
                returnValue = false;
                uacResult = DiagnosticsFail;
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("UAC INFO", uacResult);
                CheckResultArgs.Add(result);
            }

            return returnValue;
        }
        #endregion

        #region CheckADODB
        public bool CheckADODB(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string adodbResult = null;

            try
            {
                // GetTypeFromProgID returns null when the ProgID isn't registered; CreateInstance
                // then throws, so an unregistered ADODB shows as DiagnosticsFail.
                Type recordsetType = Type.GetTypeFromProgID("ADODB.Recordset");
                object adodb = Activator.CreateInstance(recordsetType);
                if (adodb != null)
                {
                    // The instance only proves that creation works, so it is released at once.
                    Common.Utility.releaseObject(adodb);
                }
                adodb = null;

                returnValue = true;
                adodbResult = Resources.ResourceManager.getLanguage("lblNormal", Setting.LanguageCode);
            }
            catch
            {
                returnValue = false;
                adodbResult = DiagnosticsFail;
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("ADODB INFO", adodbResult);
                CheckResultArgs.Add(result);
            }

            return returnValue;
        }
        #endregion

        #region CheckEXCEL & DLL
        public string excelVerNo { get; set; }
        /// <summary>
        /// excelBuildNo and excelProc are static and are not assigned anywhere in this class;
        /// CheckEXCEL only reads them after InitializeExcelCheck.
        /// </summary>
        public static string excelBuildNo { get; set; }
        public static bool excelProc { get; set; }
        /// <summary>
        /// Static list that CheckEXCEL replaces on each call and CheckDLL copies into its own
        /// result.
        /// </summary>
        public static List<KeyValuePair<string, string>> dll_List = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Starts the Excel check, captures the Excel process's loaded DLLs into xlDllInfo, and
        /// records version, build, architecture and start time. Passes only when excelProc is true.
        /// </summary>
        public bool CheckEXCEL(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string excelInfo = null;
            string excelBit = null;
            string excelExecuteSpeed = null;
            string excelBuild = null;

            xlDllInfo = null;
            // Both are reset so that CheckDLL sees data from this run rather than from an earlier
            // one.
            dll_List = new List<KeyValuePair<string, string>>();
            
            try
            {
                // EXCEL 시작속도
                Stopwatch stopWatch = new Stopwatch();
                // The elapsed time covers only InitializeExcelCheck and is reported later as, for
                // example, "850 ms".
                stopWatch.Start();
                
                Common.XLControl.InitializeExcelCheck();
                
                stopWatch.Stop();

                // EXCEL DLL INFO
                xlDllInfo = Common.Utility.GetDllListLoadedByProc("EXCEL.EXE", "excel");
                
                // EXCEL VERSION INFO
                excelInfo = GetOfficeVersion();

                // EXCEL Architecture INFO
                excelBit = GetExcelBit();

                // EXCEL START TIME
                excelExecuteSpeed = string.Format("{0} ms", stopWatch.ElapsedMilliseconds);

                // EXCEL BUILD VERSION
                if (excelProc) {
                    excelBuild = excelBuildNo;
                    // Only this branch sets returnValue to true, so the check fails whenever
                    // excelProc is false, even if everything else was read.
                    returnValue = true;
                }
                else {
                    excelBuild = DiagnosticsFail;
                }
            }
            catch                
            {
                // Texts are left as they were, so any value not reached before the exception is
                // recorded as null.
                returnValue = false;
            }
            finally
            {
                result.Category = Category;
                // These labels become the keys that CheckLogRead turns into tree nodes and
                // CompareElement matches between two saved runs.
                result.CheckProcess.Add("EXCEL VERSION", excelInfo);
                result.CheckProcess.Add("EXCEL BUILD", excelBuild);
                result.CheckProcess.Add("EXCEL Architecture", excelBit);
                result.CheckProcess.Add("EXCEL START", excelExecuteSpeed);

                CheckResultArgs.Add(result);
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the version XLControl already holds, or else starts Excel.Application through COM
        /// only to read Version, then maps it to an Office name. Sets excelVerNo for GetExcelBit.
        /// </summary>
        public string GetOfficeVersion()
        {
            string officeVersion = string.Empty;
            try
            {
                if (String.IsNullOrEmpty(Common.XLControl._xlVersion))
                {
                    dynamic excelApp = Activator.CreateInstance(Type.GetTypeFromProgID("Excel.Application"));
                    excelVerNo = excelApp.Version;
                    Common.Utility.releaseObject(excelApp);
                }
                else
                    excelVerNo = Common.XLControl._xlVersion;                  

                // For example, "15.0" gives "Microsoft Office 2013" plus the not-recommended
                // marker. "16.0" covers several releases, so licensing value names decide: 2019 is
                // checked first, then 2021, else 2016.
                switch (excelVerNo)
                {
                    case "12.0":
                        officeVersion = "Microsoft Office 2007" + NotRecomand_result;
                        break;
                    case "14.0":
                        officeVersion = "Microsoft Office 2010" + NotRecomand_result;
                        break;
                    case "15.0":
                        officeVersion = "Microsoft Office 2013" + NotRecomand_result;                    
                        break;
                    case "16.0":
                        if (GetOfficeDetailInfo("2019"))
                        {
                            officeVersion = "Microsoft Office 2019";
                        }
                        else
                        {
                         
                            if (GetOfficeDetailInfo("2021"))
                                officeVersion = "Microsoft Office 2021";
                            else
                                officeVersion = "Microsoft Office 2016";

                            
                        }
                        break;
                    // Any other version, including null, gives "N/A", and the Office 365 suffix
                    // below may still be appended to it.
                    default:
                        officeVersion = "N/A";
                        break;

                }

                // O365 설치 확인(Licensing)
                if (GetOfficeDetailInfo("o365"))
                    officeVersion += " (Using Office 365)";

            }
            catch
            {
                // A failure here, including a registry exception from GetOfficeDetailInfo, turns
                // the whole value into "N/A".
                officeVersion = "N/A";
            }
            return officeVersion;
        }

        /// <summary>
        /// Returns true when any value name under the current user's 16.0 LicensingNext key, read
        /// in the 32-bit registry view, contains the given text as a case-sensitive substring. A
        /// missing key gives false; other exceptions reach the caller.
        /// </summary>
        public bool GetOfficeDetailInfo(string office)
        {
            RegistryView registryView = RegistryView.Registry32;
            string path = @"Software\Microsoft\Office\16.0\Common\Licensing\LicensingNext";

            using (RegistryKey o365Info = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, registryView).OpenSubKey(path))
            {
                if (o365Info == null)
                    return false;

                foreach (var valueName in o365Info.GetValueNames())
                {
                    if (valueName.Contains(office))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Depends on excelVerNo from GetOfficeVersion; for "16.0" the first path is
        /// SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Excel\InstallRoot. A key under Wow6432Node is
        /// checked first and means x86. If neither key opens, the result stays null; "N/A" comes
        /// only from an exception.
        /// </summary>
        public string GetExcelBit()
        {
            string excelArchitecture = null;
            try
            {
                string excel_path = string.Format(@"SOFTWARE\Microsoft\Office\{0}\Excel\InstallRoot", excelVerNo);
                string excel_path32 = string.Format(@"SOFTWARE\Wow6432Node\Microsoft\Office\{0}\Excel\InstallRoot", excelVerNo);

                RegistryKey key64 = Common.RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, Common.RegistryExtensions.RegistryHiveType.X64);

                if (key64.OpenSubKey(excel_path32, RegistryKeyPermissionCheck.ReadSubTree) != null)
                {
                    excelArchitecture = "x86";
                }
                else if (key64.OpenSubKey(excel_path, RegistryKeyPermissionCheck.ReadSubTree) != null)
                {
                    excelArchitecture = "x64";
                }
            }
            catch
            {
                excelArchitecture = "N/A";
            }

            return excelArchitecture;
        }

        /// <summary>
        /// Searches the xlDllInfo text captured by CheckEXCEL for a list of DRM names, then appends
        /// every pair from dll_List to the same result.
        /// </summary>
        public bool CheckDLL(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = true;
                      
            string dllInfo = null;

            try
            {
                // 17.06.22. 대외비로 추가됐던 상용 DRM의 DLL존재 유무 CHECK
                // Markany CHECK ADD
                // v7.0 Azure Information Protection (Using Rights Management Sharing) 추가

                string[] dll_nameList = new string[] { "FASOO", "NASCA", "Soft Camp,", "MarkAny", "Azure Information Protection" };
                string dll_name = null;

                // Each name is a case-sensitive substring test; when several match, the last
                // matching name in the array is the one recorded.
                foreach (var item in dll_nameList)
                {
                    // If xlDllInfo was not set by CheckEXCEL, Contains throws: the check returns
                    // false and the DRM value stays null.
                    if (xlDllInfo.Contains(item))
                    {
                        dll_name = item;
                        dllInfo = dll_name;
                    }
                }

                if (String.IsNullOrEmpty(dll_name))
                    dllInfo = "Not Used";
            }
            catch
            {
                returnValue = false;
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("EXCEL DRM", dllInfo);

                string str = "";
                foreach (KeyValuePair<string, string> i in dll_List) {                    
                    // A key that is already present is stored under that name with "+" appended,
                    // so for example "a.dll" followed by "a.dll" gives keys "a.dll" and "a.dll+".
                    if (result.CheckProcess.ContainsKey(i.Key)) {
                        str = string.Format("{0}+", i.Key);
                        result.CheckProcess.Add(str, i.Value);
                    }
                    else
                        result.CheckProcess.Add(i.Key, i.Value);
                }                

                CheckResultArgs.Add(result);
            }

            return returnValue;
        }
        #endregion

        #region CheckVBA

        /// <summary>
        /// Has OpenResourceFile place a test workbook at a temp path, opens it in Excel and runs
        /// its GetVBETestResult macro. Passes only when the macro returns the expected success
        /// text; afterwards the Excel process is killed and the temp file is deleted.
        /// </summary>
        public bool CheckVBA(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string vbaResult = null;

            string filename = string.Empty;
            string macroName = string.Empty;
            string macroFile = string.Empty;
            string path = string.Empty;

            //excel process id
            object excel = Common.XLControl._xlapp;
            // The Excel object and process id are read at entry, before InitializeExcelObj runs
            // below; the finally block kills the process with this id.
            int excelProcId = Common.XLControl._xlappVersionPid;

            try
            {
                filename = checkFile;
                macroName = "iCHECKVBE.xlsm";
                macroFile = "GetVBETestResult";
                path = Path.GetTempPath();
                // GetTempPath ends with a directory separator, so plain concatenation yields a
                // path such as "...\Temp\iCHECKVBE.xlsm".
                string macroPath = string.Format(@"{0}{1}", path, macroName);

                Common.XLControl.OpenResourceFile(filename, macroPath);

                Common.XLControl.InitializeExcelObj(false);

                try
                {
                    // EXCEL Protected View Message - Open Error Popup Close, and assign workbook
                    object workbooks = null;
                    object wb = null;

                    // Alerts are turned off before opening, so that Excel dialogs are suppressed
                    // during the late-bound calls.
                    Common.InvokeHelper.SetPropertyValue(excel, "DisplayAlerts", false);
                    workbooks = Common.InvokeHelper.GetPropertyValue(excel, "Workbooks");
                    // The positional Workbooks.Open arguments mean: no link updates, read-only,
                    // ignore the read-only recommendation, not editable, no notify, not added to
                    // the recent list, and local settings. Type.Missing keeps the default for the
                    // rest.
                    wb = Common.InvokeHelper.InvokeMethod(workbooks, "Open", new object[] { macroPath, false, true
                                                , Type.Missing, Type.Missing, Type.Missing, true
                                                , Type.Missing, Type.Missing, false, false
                                                , Type.Missing, false, true, Type.Missing });
                    

                    if (wb == null)
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    // Any failure while opening is rethrown as a plain exception, so the outer
                    // catch records DiagnosticsFail.
                    throw new Exception();
                }

                try
                {
                    // Any other return value, including null, counts as failure.
                    object macroResult = Common.XLControl.RunMacro(macroName, macroFile);

                    //EXCEL VBE 상수 리턴 여부에 따른 테스트 결과
                    //"iCHECKVBE.xlsm_VBE_CHECK_SUCCESS" 일경우 Normal Return
                    if (macroResult != null && macroResult.ToString().Equals(string.Format("{0}_VBE_CHECK_SUCCESS", macroName)))
                    {                        
                        vbaResult = iCheck.Resources.ResourceManager.getLanguage("lblVBAresult", Setting.LanguageCode);
                        returnValue = true;
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    throw new Exception();
                }
            }
            catch
            {
                returnValue = false;
                vbaResult = DiagnosticsFail;
            }
            finally
            {
                // GetProcessById throws if that process has already exited; the result is still
                // added.
                try
                {
                    Process proc = Process.GetProcessById(excelProcId);
                    proc.Kill();
                }
                catch
                {
                }

                // The temp copy is removed whether or not the macro ran.
                Common.Utility.DeleteFile(path, macroName);

                result.Category = Category;
                result.CheckProcess.Add("VBA INFO", vbaResult);
                CheckResultArgs.Add(result);
            }

            return returnValue;
        }

        #endregion

        #region CheckRegistration - TypeLib 1.7 & 1.8 & 1.9
        /// <summary>
        /// Passes only when the type library key under HKEY_CLASSES_ROOT and its WOW6432Node
        /// counterpart each hold exactly one version, and that version matches the running Excel
        /// version.
        /// </summary>
        public bool CheckREG(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string typeLibResult = null;

            try
            {
                string regType64 = @"TypeLib\{00020813-0000-0000-C000-000000000046}";
                string regType32 = @"WOW6432Node\TypeLib\{00020813-0000-0000-C000-000000000046}";

                if (GetTypeLib(regType64) && GetTypeLib(regType32))
                {
                    returnValue = true;
                    typeLibResult = Resources.ResourceManager.getLanguage("lblTypeLibok", Setting.LanguageCode);
                }
                else
                {
                    returnValue = false;
                    typeLibResult = Resources.ResourceManager.getLanguage("lblTypeLibfail", Setting.LanguageCode);
                }
            }
            catch
            {
                returnValue = false;
                typeLibResult = Resources.ResourceManager.getLanguage("lblTypeLibfail", Setting.LanguageCode);
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("TypeLib", typeLibResult);
                CheckResultArgs.Add(result);
            }         

            return returnValue;
        }

        /// <summary>
        /// Maps the single version subkey to an Excel version, for example "1.9" to "16.0", and
        /// returns true only when that equals XLControl._xlVersion. Zero or several subkeys give
        /// false; a missing key throws on SubKeyCount and also gives false.
        /// </summary>
        public bool GetTypeLib(string typeLibKey)
        {
            bool returnValue = false;
            string[] version = null;
            string typeLibVer = null;
            string excelVer = null;

            try
            {
                RegistryKey regBase = Registry.ClassesRoot;
                RegistryKey regType = regBase.OpenSubKey(typeLibKey);

                if (regType.SubKeyCount == 1)
                {
                    version = regType.GetSubKeyNames();
                    typeLibVer = version[0];

                    switch (typeLibVer)
                    {
                        case "1.7":
                            excelVer = "14.0";
                            break;
                        case "1.8":
                            excelVer = "15.0";
                            break;
                        case "1.9":
                            excelVer = "16.0";
                            break;
                    }

                    if (excelVer == Common.XLControl._xlVersion)
                        returnValue = true;
                }
                else
                    returnValue = false;
            }
            catch
            {
                returnValue = false;
            }
            return returnValue;
        }
        #endregion
  
        #region CheckSERVICE

        /// <summary>
        /// Passes only when neither port is held by a process other than the expected service and
        /// the default browser text carries no not-recommended marker.
        /// </summary>
        public bool CheckSERVICE(string Category)
        {
            CheckResultArg result = new CheckResultArg();
            bool returnValue = false;
            string ServiceResult = null;
            string BrowserResult = null;

            try
            {
                // MXService7 Port : 7707, 7708
                if (CheckAvailableServerPort(7707) && CheckAvailableServerPort(7708))
                {
                    returnValue = true;
                    ServiceResult = Resources.ResourceManager.getLanguage("lblMXServiceok", Setting.LanguageCode);
                }
                else
                {
                    returnValue = false;
                    ServiceResult = string.Format("{0} {1}", Resources.ResourceManager.getLanguage("lblMXServicefail", Setting.LanguageCode), NotRecomand_result);
                }

                //DEFAULT WEB BROWSER INFO
                BrowserResult = GetDefaultBrowserProcessName();
                // The check passes only when both the ports and the browser pass.
                if (BrowserResult.Contains(NotRecomand_result))
                    returnValue = false;
            }
            catch
            {
               returnValue = false;
            }
            finally
            {
                result.Category = Category;
                result.CheckProcess.Add("SERVICE PORT", ServiceResult);
                result.CheckProcess.Add("DEFAULT BROWSER", BrowserResult);
                CheckResultArgs.Add(result);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns true when no TCP listener uses the port, or when the listener's process name
        /// equals the expected executable name, ignoring case. A listener owned by anything else,
        /// or whose owner can't be found, gives false; an exception while listing listeners leaves
        /// true.
        /// </summary>
        public bool CheckAvailableServerPort(int port)
        {
            bool returnValue = true;
            string procName = null;

            try
            {
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();

                foreach (IPEndPoint endPoint in ipEndPoints)
                {
                    if (endPoint.Port == port)
                    {
                        procName = GetPortProcName(port);
                        if (!string.IsNullOrEmpty(procName) && string.Compare(procName, @"MXService7.exe", true) == 0)
                            returnValue = true;
                        else
                            returnValue = false;
                        // Only the first listener found on that port is examined.
                        break;
                    }
                }
            }
            catch
            {

            }

            return returnValue;
        }

        public string GetPortProcName(int port)
        {
            string command = null;
            string procName = null;
            try
            {
                // Get NETSTAT Output
                command = string.Format("/c netstat -an -o -p tcp|findstr \":{0}.*LISTENING\"", port);
                string strNetstatOut = Common.Utility.ExecuteCommandAndCaptureOutput("cmd", command);

                // Parse
                string[] netstatEachLine = strNetstatOut.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

                // An address with more colons, such as "[::]:7707", leaves an empty second part;
                // the parse then fails and null is returned.
                string[] local_address_port = netstatEachLine[1].Split(new[] { ':' });
                if (local_address_port.Length < 2)
                { throw new Exception(); }

                int curPort = 0;
                if (!Int32.TryParse(local_address_port[1], out curPort))
                { throw new Exception(); }

                // Rejects a first line whose local port differs from the requested one.
                if (curPort != port)
                { throw new Exception(); }

                int procID = Int32.Parse(netstatEachLine[4].Trim());

                procName = Common.Utility.GetProcessNameAndCommandLineArgs(procID);
            }
            catch
            {
            }
            // Any parse or lookup failure returns null, which CheckAvailableServerPort counts as a
            // foreign owner.
            return procName;
        }

        /// <summary>
        /// Reads the current user's http ProgId and maps it by substring to a short name, adding
        /// the not-recommended marker for three of the six names. An unmatched ProgId returns an
        /// empty string; a missing key or value throws and gives "N/A".
        /// </summary>
        public string GetDefaultBrowserProcessName()
        {
            // Open subkey
            string regDefBrowser = @"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            RegistryKey regKeyDefaultBrowser = null;

            string defBrowser = string.Empty;
            string returnValue = string.Empty;

            try
            {
                regKeyDefaultBrowser = Registry.CurrentUser.OpenSubKey(regDefBrowser, false);
                defBrowser = regKeyDefaultBrowser.GetValue("ProgId").ToString();

                if (defBrowser.Contains("IE.HTTP"))
                {
                    returnValue = "IE";
                }
                else if (defBrowser.Contains("MSEdgeHTM"))
                {
                    returnValue = "MSEdge";
                }
                else if (defBrowser.Contains("ChromeHTML"))
                {
                    returnValue = "Chrome";
                }
                else if (defBrowser.Contains("WhaleHTM"))
                {
                    returnValue = "Whale" + NotRecomand_result;
                }
                else if (defBrowser.Contains("OperaStable"))
                {
                    returnValue = "Opera" + NotRecomand_result;
                }
                else if (defBrowser.Contains("FirefoxURL"))
                {
                    returnValue = "Firefox" + NotRecomand_result;
                }
            }
            catch
            {
                returnValue = "N/A";
            }

            return returnValue;
        }
        #endregion

        #region Save and Loading JSON

        /// <summary>
        /// Serializes every accumulated result with Json.NET; "SAVE ERROR" is returned instead if
        /// serialization throws.
        /// </summary>
        public string CheckLogWrite()
        {
            string str = null;
            try
            {
                str = JsonConvert.SerializeObject(CheckResultArgs);
            }
            catch
            {
                str = "SAVE ERROR";
            }

            return str;
        }

        /// <summary>
        /// Rebuilds a saved result list into one tree per category: category node, one node per
        /// CheckProcess key, and one value node under each key. Element maps each key to its value
        /// node for CompareElement. Any failure, such as a missing file or bad JSON, makes the
        /// whole result null.
        /// </summary>
        public List<CheckTree> CheckLogRead(string path)
        {
            IEnumerable<string> keys;
            List<CheckTree> upList = new List<CheckTree>();

            string str;
            List<CheckResultArg> logResults;
            try
            {
                str = File.ReadAllText(path);
                logResults = JsonConvert.DeserializeObject<List<CheckResultArg>>(str);

                // upLog -> upList
                foreach (CheckResultArg item in logResults)
                {
                    keys = new List<string>(item.CheckProcess.Keys);

                    // category key
                    CheckTree category = new CheckTree();
                    category.Content = item.Category;

                    //sub item
                    foreach (string subkey in keys)
                    {
                        CheckTree mergeObject = new CheckTree();
                        mergeObject.Content = subkey;
                        mergeObject.Parent = category.Content;

                        CheckTree containValue = new CheckTree(item.CheckProcess[subkey], subkey);

                        // The marker is removed from the shown text, and the value, key and
                        // category are flagged not recommended and expanded. For example,
                        // "Microsoft Office 2013" plus the marker shows as "Microsoft Office
                        // 2013".
                        if (!string.IsNullOrEmpty(containValue.Content) && containValue.Content.Contains(NotRecomand_result))
                        {
                            containValue.Content = containValue.Content.Replace(NotRecomand_result, null);
                            containValue.IsRecomand = false;
                            mergeObject.IsRecomand = false;
                            mergeObject.isExpanded = true;
                            category.IsRecomand = false;
                            category.isExpanded = true;
                        }

                        mergeObject.Childs.Add(containValue);
                        category.Childs.Add(mergeObject);
                        category.Element.Add(subkey, containValue);
                    }
                    upList.Add(category);
                }

                // dll 가져오는 구간에서 exception 발생시 window handle을 못 잡기 때문에 재비교 할 때 접는 버그 수정 (즉시 FDD)
                CheckTree dll = upList.Find(x => x.Content == "CheckDLL");
                // Only the first category named "CheckDLL" is moved to the end; the other
                // categories keep their order.
                if (dll != null) {
                    upList.RemoveAt(upList.FindIndex(x => x.Content == "CheckDLL"));
                    upList.Add(dll);
                }
            }
            catch
            {
                upList = null;
            }

            return upList;
        }

        /// <summary>
        /// Marks differences between two trees from CheckLogRead in place by setting flags on their
        /// nodes; it returns nothing and swallows any error. Every category of A is paired with
        /// every category of B, and values are matched by key only when both sit under the same
        /// parent category.
        /// </summary>
        public void CompareElement(List<CheckTree> systemA, List<CheckTree> systemB)
        {
            try
            {
                foreach (CheckTree upA in systemA)
                {
                    Dictionary<string, CheckTree> elementA = upA.Element;

                    foreach (CheckTree upB in systemB)
                    {
                        Dictionary<string, CheckTree> elementB = upB.Element;

                        // For the CheckDLL pair, keys present on one side only are flagged isOnly
                        // together with their key node, and both categories are marked different.
                        // The same pair then also goes through the general comparison below.
                        if (string.Compare(upA.Content, "CheckDLL", true) == 0 && string.Compare(upB.Content, "CheckDLL", true) == 0)
                        {
                            // 해당 체크항목에서 A값 존재, B값 누락일 때
                            foreach (string key in elementA.Keys)
                            {
                                string parent = elementA[key].Parent;
                                try
                                {
                                    if (!elementB.ContainsKey(key))
                                    {
                                        elementA[key].isOnly = true;
                                        upA.FindItem(upA, parent).isOnly = true;
                                        upB.FindItem(upA, parent).isExpanded = true;

                                        upA.IsSameValue = false;
                                        upB.IsSameValue = false;
                                    }

                                }
                                catch
                                {
                                    // A failed lookup ends the scan of this side for the current
                                    // pair.
                                    break;
                                }
                            }

                            // 해당 체크항목에서 B값 존재, A값 누락일 때
                            foreach (string key in elementB.Keys)
                            {
                                string parent = elementB[key].Parent;
                                try
                                {
                                    if (!elementA.ContainsKey(key))
                                    {
                                        elementB[key].isOnly = true;
                                        upB.FindItem(upB, parent).isOnly = true;
                                        upB.FindItem(upB, parent).isExpanded = true;

                                        upA.IsSameValue = false;
                                        upB.IsSameValue = false;
                                    }
                                }
                                catch
                                {
                                    break;
                                }
                            }

                        }

                        // element A & B만 비교 
                        // element - A keys, A key Value
                        foreach (string key in elementA.Keys)
                        {
                            string parent = elementA[key].Parent;
                            try
                            {
                                // Keys are compared across every pair of categories. A key missing
                                // from B throws, and the loop goes on with the next key.
                                if (string.Compare(elementA[key].Parent, elementB[key].Parent, true) == 0
                                    && string.Compare(elementA[key].Content, elementB[key].Content, true) != 0)
                                {
                                    // A not-recommended value on either side is not compared; the
                                    // remaining keys of this category still are.
                                    if (!elementA[key].IsRecomand || !elementB[key].IsRecomand)
                                        continue;

                                    // Contents are compared ignoring case, so "x64" and "X64"
                                    // count as equal. When they differ, both value nodes, their
                                    // key nodes and both categories are marked different and
                                    // expanded.
                                    elementA[key].IsSameValue = false;
                                    elementB[key].IsSameValue = false;

                                    upA.FindItem(upA, parent).IsSameValue = false;
                                    upB.FindItem(upB, parent).IsSameValue = false;

                                    upA.IsSameValue = false;
                                    upB.IsSameValue = false;

                                    upA.FindItem(upA, parent).isExpanded = true;
                                    upB.FindItem(upB, parent).isExpanded = true;
                                    upA.isExpanded = true;
                                    upB.isExpanded = true;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                            
                        }
                    }
                }
            }   
            catch
            { }
        }
        #endregion
    }
}
