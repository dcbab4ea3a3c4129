/*
 * Starts Excel through COM late binding, records its process id and version, builds a hidden
 * workbook with its first worksheet and cell A1, runs workbook macros by name, and copies embedded
 * resources to disk. The Excel objects live in shared static fields: InitializeExcelCheck must run
 * first because it sets _xlapp, which InitializeExcelObj and RunMacro both use. InitializeExcelObj
 * then fills the workbook, sheet and range fields. _parameters is a scratch argument array that
 * each method overwrites before its own calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

namespace iCheck.Common
{
    public static class XLControl
    {
        public static Type _excelType; 
        public static object _xlapp;
        /// <summary>
        /// Process id of the Excel instance, found through the window handle of its application
        /// window.
        /// </summary>
        public static int _xlappVersionPid;
        /// <summary>
        /// Shared argument array for late-bound calls, rebuilt to the needed length before each
        /// use.
        /// </summary>
        public static object[] _parameters;
        public static object _xlWorkBooks;
        public static object _xlWorkBook;
        public static object _xlSheet;
        public static object _xlWorkSheet;
        public static object _xlRange;
        public static string _xlVersion;

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(
            IntPtr hWnd,
            out uint lpdwProcessId);

        //************************************************************************************************
        //   Check Excel Version Check.
        //*************************************************************************************************
        /// <summary>
        /// Check Excel Version Check.
        /// </summary>
        public static void InitializeExcelCheck()
        {
            try
            {
                // Creation runs inside a delegate so that BeginInvoke can start it on a pool
                // thread and the wait below can bound how long it may take.
                Action createExcel = () =>
                {
                    _excelType = Type.GetTypeFromProgID("Excel.Application");
                    _xlapp = Activator.CreateInstance(_excelType);

                    // Excel reports Hwnd as an int, so it is unboxed as int before the cast to
                    // IntPtr for the Win32 call.
                    IntPtr ptr = (IntPtr)(int)InvokeHelper.GetPropertyValue(_xlapp, "Hwnd");

                    GetWindowThreadProcessId(ptr, out uint pid);
                    _xlappVersionPid = (int)pid;
                    _xlVersion = (string)InvokeHelper.GetPropertyValue(_xlapp, "Version");
                };

                IAsyncResult result = createExcel.BeginInvoke(null, null);
                // Waits at most 60000 ms (60 seconds); on timeout only a message is printed and
                // the method returns while the delegate may still be running, so _xlapp and
                // _xlVersion can still be unset.
                if (!result.AsyncWaitHandle.WaitOne(60000))
                {
                    Console.WriteLine("InitializeExcelCheck timed out.");
                }
            }
            catch (TypeInitializationException typeInitExcep)
            {
                throw typeInitExcep;
            }
            catch (Exception exce)
            {
                throw exce;
            }
            finally
            {
                if (_parameters != null) _parameters = null;
            }
        }

  

        /// <summary>
        /// Open Resource File
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="tempPath"></param>
        public static void OpenResourceFile(string resourceName, string tempPath)
        {
            try
            {
                // Manifest resource names are qualified with the default namespace and folder,
                // e.g. "Book.xlsm" becomes "iCheck.Resources.Book.xlsm".
                string res = string.Format("{0}.Resources.{1}", "iCheck", resourceName);
                var declAssem = Assembly.GetExecutingAssembly();
                using (var resstr = declAssem.GetManifestResourceStream(res))
                    SaveStreamToFile(tempPath, resstr);
            }
            catch (Exception exce)
            {

                throw exce;
            }
        }

        /// <summary>
        /// Save All Files from embeded Resources.
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="stream"></param>
        private static void SaveStreamToFile(string fileFullPath, System.IO.Stream stream)
        {
            // A zero-length stream creates no file at all, so any existing file at that path stays
            // as it was.
            if (stream.Length == 0) return;

            using (System.IO.FileStream fileStream = System.IO.File.Create(fileFullPath, (int)stream.Length))
            {
                // The whole resource is held in one buffer sized to the stream length and read in
                // a single call.
                byte[] bytesInStream = new byte[stream.Length];
                stream.Read(bytesInStream, 0, bytesInStream.Length);
                fileStream.Write(bytesInStream, 0, bytesInStream.Length);
            }
        }



        /// <summary>
        /// Requires _xlapp from InitializeExcelCheck; Excel collections are 1-based, so Item 1 is
        /// the first worksheet.
        /// </summary>
        public static void InitializeExcelObj(bool isSave = false)
        {
            try
            {
                _parameters = new Object[1];
                _parameters[0] = false;
                _xlapp.GetType().InvokeMember("Visible", BindingFlags.SetProperty,
                      null, _xlapp, _parameters);
                _xlWorkBooks = InvokeHelper.GetPropertyValue(_xlapp, "Workbooks");
                _xlWorkBook = InvokeHelper.InvokeMethod(_xlWorkBooks, "Add", null);
                _xlSheet = InvokeHelper.GetPropertyValue(_xlWorkBook, "Worksheets");
                _parameters = new Object[1];
                _parameters[0] = 1;
                _xlWorkSheet = InvokeHelper.GetPropertyValue(_xlSheet, "Item", _parameters);
                _parameters = new Object[2];
                _parameters[0] = "A1";
                // Missing.Value fills Range's optional second cell argument, so the range is just
                // A1.
                _parameters[1] = System.Reflection.Missing.Value;
                _xlRange = InvokeHelper.GetPropertyValue(_xlWorkSheet, "Range", _parameters);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Calls Application.Run and returns whatever value the macro gives back.
        /// </summary>
        public static Object RunMacro(string bookName, string methodName)
        {
            object o = null;

            try
            {
                _parameters = new Object[31];
                // Quoting the book name allows spaces: "Data File.xlsm" and "Main" give "'Data
                // File.xlsm'!Main".
                _parameters[0] = "'" + bookName + "'!" + methodName;
                // Run takes the macro name plus 30 optional arguments; filling each with
                // Type.Missing passes none of them.
                for (int i = 1; i <= 30; i++)
                {
                    _parameters[i] = System.Type.Missing;
                }

                o = InvokeHelper.InvokeMethod(_xlapp, "Run", _parameters);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return o;
        }

    }
}
