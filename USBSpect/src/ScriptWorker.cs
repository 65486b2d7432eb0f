using System;
using System.ComponentModel;
using System.Reflection;

namespace USBSpect
{
    /// <summary>
    /// Runs a compiled script on a worker thread against the host. The host creates one worker and
    /// reuses it; after each run Succeeded and ErrorString tell its completion handler how the run
    /// ended.
    /// </summary>
    public class ScriptWorker : BackgroundWorker
    {
        private ScriptInterfaces.IScriptHost _host;

        public ScriptWorker(ScriptInterfaces.IScriptHost host)
        {
            _host = host;
        }

        public bool Succeeded { get; private set; }

        public string ErrorString { get; private set; }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Succeeded = true;
            ErrorString = string.Empty;
            try
            {
                ScriptInterfaces.IScriptScript script = (ScriptInterfaces.IScriptScript)e.Argument;
                script.InitializeScript(_host);
                script.PSpectScript();
            }
            catch (Exception ex)
            {
                // Host calls marshalled to the UI thread come back wrapped.
                if (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                Succeeded = false;
                ErrorString = "Script error: " + ex.GetType().Name + ": " + ex.Message;
            }
        }
    }
}
