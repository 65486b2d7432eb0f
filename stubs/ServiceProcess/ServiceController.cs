// Stands in for System.ServiceProcess.ServiceController over the Windows service control manager, for
// the one kind of service SQLInstaller controls: "SQL Server (NAME)", the service of the SQL Server
// instance NAME. Here that instance is a record of the LocalDB stand-in (stubs/SqlLocalDb), so
// stopping and starting the service stops and starts the instance. Any other name is a service the
// machine does not have. Only the members SQLInstaller calls.
using System.Text.RegularExpressions;
using System.Threading;
using MartinCostello.SqlLocalDb;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private static readonly Regex SqlServerService = new Regex(@"^SQL Server \((.+)\)$", RegexOptions.IgnoreCase);

        private readonly string _serviceName;

        public ServiceController(string name)
        {
            _serviceName = name;
        }

        private string InstanceName
        {
            get
            {
                Match m = SqlServerService.Match(_serviceName);
                using (var api = new SqlLocalDbApi())
                {
                    if (!m.Success || !api.InstanceExists(m.Groups[1].Value))
                        throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", _serviceName));
                }
                return m.Groups[1].Value;
            }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                using (var api = new SqlLocalDbApi())
                    return api.GetInstanceInfo(InstanceName).IsRunning ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        public void Stop()
        {
            if (Status != ServiceControllerStatus.Running)
                throw new InvalidOperationException(string.Format("Cannot stop {0} service on computer '.'.", _serviceName));
            using (var api = new SqlLocalDbApi())
                api.StopInstance(InstanceName);
        }

        public void Start()
        {
            if (Status != ServiceControllerStatus.Stopped)
                throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '.'.", _serviceName));
            using (var api = new SqlLocalDbApi())
                api.StartInstance(InstanceName);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }
    }
}
