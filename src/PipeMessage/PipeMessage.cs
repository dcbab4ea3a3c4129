/*
 * Carries string messages over a named pipe. StreamString frames each message as a two-byte
 * big-endian length followed by UTF-16 bytes, JsonParser builds and parses JSON objects for the
 * payloads, and PipeServerEx runs a set of pipe server instances. Start creates serverCount
 * instances, each waiting asynchronously for a client, and OnConnected then loops reading framed
 * strings and passes each one to the callback given to the constructor. Suspend and Resume toggle
 * a shared ManualResetEvent that every reader waits on before each read. When a connection throws,
 * its instance is closed and replaced unless Dispose has run; Dispose closes all instances and
 * releases waiting readers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.IO.Pipes;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Media.Animation;

namespace PipeMessage
{
    public class StreamString : IDisposable
    {
        private Stream ioStream = null;
        private UnicodeEncoding streamEncoding = null;

        public StreamString(Stream ioStream)
        {
            this.ioStream = ioStream;
            streamEncoding = new UnicodeEncoding();
        }
        ~StreamString()
        {
            Dispose(false);
        }
        public string ReadString()
        {
            // The length is sent high byte first: for example, bytes 0x01 and 0x2C give 256 + 44 =
            // 300 bytes, which is 150 UTF-16 characters.
            int len = ioStream.ReadByte() * 256;
            len += ioStream.ReadByte();

            byte[] inBuffer = new byte[len];
            // A read may return only part of the message, so reading goes on until len bytes
            // have come or the stream ends.
            int offset = 0, count = 0;
            while (offset < len && (count = ioStream.Read(inBuffer, offset, len - offset)) > 0)
                offset += count;
            
            // Decodes as little-endian UTF-16, the same encoding WriteString uses.
            return streamEncoding.GetString(inBuffer);
        }
        public int WriteString(string outString)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;
            // The two-byte header can hold at most 65535, so a longer payload is cut to that many
            // bytes and the rest is not sent.
            if (len > UInt16.MaxValue)
            {
                len = UInt16.MaxValue;
            }
            ioStream.WriteByte((byte)(len / 256));
            ioStream.WriteByte((byte)(len & 255));
            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();

            // Returns the bytes written including the two header bytes; for example, "hi" encodes
            // to 4 bytes, so the result is 6.
            return len + 2;
        }

        /// <summary>
        /// Only an explicit Dispose closes the stream; when called from the finalizer this does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (ioStream != null)
            {
                ioStream.Close();
                ioStream = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public static class JsonParser
    {
        public static string ToJsonString(string _moduleName, string _message)
        {
            JObject Json = null;
            try
            {
                // The keys are the LogInfo property names that the main window reads.
                Json = new JObject(new JProperty("ModuleName", _moduleName), new JProperty("Message", _message));
            }
            catch
            {

            }
            return Json.ToString();
        }
        /// <summary>
        /// If the text does not parse, this returns null. If it parses but has no LogType key, the
        /// indexer yields null and ToString throws, which is swallowed, so the parsed object is
        /// still returned.
        /// </summary>
        public static JObject ToJson(string _jsonStr)
        {
            JObject Json = null;
            try
            {
                Json = JObject.Parse(_jsonStr);
                var LogType = Json["LogType"].ToString();
                if (string.Compare(LogType, "SQL") == 0)
                {

                }

            }
            catch
            {
            }
            return Json;
        }
    }
    public class PipeServerEx : IDisposable
    {
        /// <summary>
        /// Read by Start and CreatePipeServer, so it must be set before Start to change both the
        /// number of listeners and the pipe's maximum instance count.
        /// </summary>
        public int ServerCount
        {
            get { return serverCount; }
            set { serverCount = value; }
        }

        //private
        private string pipeName = "P_ICHECK";
        /// <summary>
        /// Created signalled, so readers run freely until Suspend resets it.
        /// </summary>
        private ManualResetEvent runEvt = null;
        private int serverCount = 1;

        private List<Task> pipeServerTask = null;
        
        private Action<object> OnExcuter = null;

        /// <summary>
        /// Every pipe instance still open, so that Dispose can close them.
        /// </summary>
        private List<NamedPipeServerStream> pipeServers = new List<NamedPipeServerStream>();
        private bool disposed = false;

        public PipeServerEx(string _name, Action<object> _OnExcuter = null)
        {
            try
            {
                pipeName = string.Format(@"\\.\pipe\{0}", _name);
                runEvt = new ManualResetEvent(true);
                if (_OnExcuter != null)
                    OnExcuter = _OnExcuter;
            }
            catch
            {

            }
        }
        ~PipeServerEx()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Closes every pipe and wakes paused readers, so that each reader's next read fails
            // and ends it.
            disposed = true;
            lock (pipeServers)
            {
                foreach (NamedPipeServerStream pipe in pipeServers.ToArray())
                    pipe.Close();
            }
            runEvt.Set();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private NamedPipeServerStream CreatePipeServer()
        {
            NamedPipeServerStream pipeServer = null;
            try
            {
                // Message mode, the asynchronous option needed by BeginWaitForConnection, and
                // default buffer sizes (0). ChangePermissions is requested so that
                // SetAccessControl below is allowed.
                pipeServer = new NamedPipeServerStream(pipeName,
                                                       PipeDirection.InOut,
                                                       serverCount,
                                                       PipeTransmissionMode.Message,
                                                       PipeOptions.Asynchronous,
                                                       0,
                                                       0,
                                                       null,
                                                       HandleInheritability.None,
                                                       PipeAccessRights.ChangePermissions);
                // Registered before security is applied, so Dispose can still close it if the
                // later steps throw.
                lock (pipeServers) pipeServers.Add(pipeServer);
                PipeSecurity ps = pipeServer.GetAccessControl();
                // Grants read/write to any authenticated user and full control to the owner of the
                // current process.
                ps.AddAccessRule(new PipeAccessRule(
                                 new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                                 PipeAccessRights.ReadWrite, AccessControlType.Allow));
                ps.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().Owner, PipeAccessRights.FullControl, AccessControlType.Allow));
                pipeServer.SetAccessControl(ps);
            }
            catch
            {

            }
            // Null if construction threw.
            return pipeServer;
        }

        /// <summary>
        /// Callback for BeginWaitForConnection, with the instance passed as AsyncState. It keeps
        /// this callback thread in the read loop until a read or the callback throws.
        /// </summary>
        private void OnConnected(IAsyncResult ar)
        {
            NamedPipeServerStream pipeServer = null;
            try
            {
                pipeServer = ar.AsyncState as NamedPipeServerStream;
                pipeServer.EndWaitForConnection(ar);
                StreamString streamString = new StreamString(pipeServer);
                while (true)
                {
                    // Blocks here while the server is suspended, before the next message is read.
                    runEvt.WaitOne();
                    string data = streamString.ReadString();
                    if (OnExcuter != null)
                        OnExcuter(data);

                }

            }
            catch
            {
                // Replaces the closed instance so the number of waiting listeners stays at
                // serverCount, until Dispose has closed them all.
                pipeServer.Close();
                lock (pipeServers) pipeServers.Remove(pipeServer);
                pipeServer = null;
                if (disposed) return;
                pipeServer = CreatePipeServer();
                pipeServer.BeginWaitForConnection(OnConnected, pipeServer);
            }
        }

        public void Start()
        {
            try
            {
                pipeServerTask = new List<Task>(serverCount);
                for (int Idx = 0; Idx < serverCount; Idx++)
                {
                    // Each task only creates an instance and starts the asynchronous wait, so it
                    // finishes at once; reading happens later in OnConnected.
                    Task tmpTask = new Task(() =>
                    {
                        NamedPipeServerStream pipeServer = CreatePipeServer();
                        pipeServer.BeginWaitForConnection(OnConnected, pipeServer);
                    });
                    pipeServerTask.Add(tmpTask);
                    tmpTask.Start();

                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Lets paused readers continue with their next read.
        /// </summary>
        public void Resume()
        {
            runEvt.Set();
        }

        /// <summary>
        /// Readers finish the message they are in and then pause at runEvt.
        /// </summary>
        public void Suspend()
        {
            runEvt.Reset();
        }
    }
}
