using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Keeps the program to one instance. The first instance holds a port on this machine; a later
    /// start connects to it and sends its file arguments as one '|'-separated string, which the
    /// first instance hands to its main window as a WM_COPYDATA message.
    /// </summary>
    public class SingleInstanceController : IDisposable
    {
        public const int WM_COPYDATA = 0x004A;
        private const int PORT = 47913;

        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private TcpListener _listener;
        private Form _form;

        public SingleInstanceController()
        {
            try
            {
                _listener = new TcpListener(IPAddress.Loopback, PORT) { ExclusiveAddressUse = true };
                _listener.Start();
            }
            catch (SocketException)
            {
                _listener = null;
            }
        }

        public bool IsFirstInstance
        {
            get { return _listener != null; }
        }

        /// <summary>
        /// Sends the arguments to the first instance.
        /// </summary>
        public void SendToFirstInstance(string[] args)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, PORT);
                    byte[] data = Encoding.Unicode.GetBytes(string.Join("|", args));
                    client.GetStream().Write(data, 0, data.Length);
                }
            }
            catch (SocketException) { }
        }

        /// <summary>
        /// Passes what later starts send to the window's WndProc, on its own thread.
        /// </summary>
        public void Listen(Form form)
        {
            _form = form;
            Thread thread = new Thread(AcceptLoop) { IsBackground = true, Name = "SingleInstanceController" };
            thread.Start();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    string files;
                    using (TcpClient client = _listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.Unicode))
                        files = reader.ReadToEnd();

                    if (_form.IsHandleCreated)
                        _form.BeginInvoke(new Action<string>(SendCopyData), files);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private void SendCopyData(string files)
        {
            CopyDataStruct cdata = new CopyDataStruct();
            cdata.lpData = Marshal.StringToHGlobalUni(files);
            cdata.cbData = (files.Length + 1) * 2;
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cdata));
            try
            {
                Marshal.StructureToPtr(cdata, lParam, false);
                object[] message = { Message.Create(_form.Handle, WM_COPYDATA, IntPtr.Zero, lParam) };
                // Delivered the way the system delivers a WM_COPYDATA sent to the window.
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_form, message);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
                Marshal.FreeHGlobal(cdata.lpData);
            }
        }

        public void Dispose()
        {
            if (_listener != null)
                _listener.Stop();
        }
    }
}
