// Stand-in for System.ServiceProcess.ServiceController on a machine without the Windows service
// manager. The services are the subkeys of HKLM\SYSTEM\CurrentControlSet\Services in the
// registry, where `sc create` (Cmd.cs) makes them. Start and Stop launch nothing: they record the
// status in the service's key, and throw, as the service manager does, when the service is
// already running or stopped. Status is the one read when the controller was made or last
// refreshed. Mono's registry keeps key names in lower case, so sc create also records the name as
// it was given, and ServiceName reads that.
using System.Linq;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped,
        StartPending,
        Running,
    }

    public class ServiceController
    {
        internal const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";
        internal const string NameValue = "ServiceName";
        private const string StatusValue = "Status";

        private ServiceController(string serviceName)
        {
            ServiceName = serviceName;
            Refresh();
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status { get; private set; }

        public void Refresh()
        {
            using (var key = OpenServiceKey(false))
            {
                Status = Read(key);
            }
        }

        private static ServiceControllerStatus Read(RegistryKey key)
        {
            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus),
                (string)key.GetValue(StatusValue, nameof(ServiceControllerStatus.Stopped)));
        }

        public static ServiceController[] GetServices()
        {
            using (var services = Registry.LocalMachine.OpenSubKey(ServicesKey))
            {
                return services == null ? new ServiceController[0]
                    : services.GetSubKeyNames().Select(name => new ServiceController(NameOf(services, name))).ToArray();
            }
        }

        private static string NameOf(RegistryKey services, string keyName)
        {
            using (var key = services.OpenSubKey(keyName))
            {
                return (string)key.GetValue(NameValue, keyName);
            }
        }

        public void Start()
        {
            Record(ServiceControllerStatus.Running, "start");
        }

        public void Stop()
        {
            Record(ServiceControllerStatus.Stopped, "stop");
        }

        private void Record(ServiceControllerStatus status, string verb)
        {
            using (var key = OpenServiceKey(true))
            {
                if (Read(key) == status)
                {
                    throw new InvalidOperationException("Cannot " + verb + " " + ServiceName + " service on computer '.'.");
                }

                key.SetValue(StatusValue, status.ToString());
            }
        }

        private RegistryKey OpenServiceKey(bool writable)
        {
            var key = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + ServiceName, writable);
            if (key == null)
            {
                throw new InvalidOperationException("Cannot open " + ServiceName + " service on computer '.'.");
            }

            return key;
        }
    }
}
