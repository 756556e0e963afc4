/*
 * Main reads a numeric command from the first argument and acts on the service named by
 * GetNLOServiceName: 1 stops it, 2 stops and deletes it, and 3 either starts it or registers it
 * and adds firewall rules. Commands 1 and 2 act only when the service exists. For command 3,
 * registration first creates the service with sc, then rewrites its registry ImagePath and
 * Description. Afterwards, inbound TCP and UDP firewall rules are added for the executable.
 * External commands run through cmd.exe with their output captured, and DoLog appends to a desktop
 * text file when b_log is set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using System.Text;


namespace NLOInstallerSvrAndFirewall
{
    class Program
    {
        /// <summary>
        /// The file is opened in append mode and closed on every call, so each line is written out
        /// at once and the file is created if absent.
        /// </summary>
        static void DoLog(String line)
        {
            if (!b_log)
                return;
            using (StreamWriter log = new StreamWriter(
                System.IO.Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.Desktop), "service_installer_log.txt"), true, Encoding.UTF8))
            {
                log.WriteLine(line);
            }
        }
        /// <summary>
        /// As initialized, this is false, so DoLog returns before touching the file.
        /// </summary>
        static bool b_log = false;
        /// <summary>
        /// Matches the service key name exactly and case-sensitively, not the display name.
        /// </summary>
        static bool ServiceExists(string name) =>
                    (ServiceController.GetServices().FirstOrDefault(
                        serviceController => serviceController.ServiceName == name) != null);

        /// <summary>
        /// The text goes to cmd.exe as its arguments, so callers prefix /C to run one command and
        /// exit. Standard error is not redirected, so only standard output is returned and logged.
        /// </summary>
        static string RunCommandLine(string command_text)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.Arguments = command_text;
                p.Start();
                p.StandardInput.Flush();
                // Closing input lets cmd see end of input instead of waiting on the pipe.
                p.StandardInput.Close();
                // The output is read to the end before WaitForExit, so a full output pipe cannot
                // stall the child while this waits.
                string data = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                DoLog(data);
                return data;
            }
        }
        static void InstallFirewallRule(string rlm_server)
        {
            var arguments = @"/C netsh advfirewall firewall show rule name=""LantalinCAM NLO Server""";
            DoLog(arguments);
            string output = RunCommandLine(arguments);
            // netsh output containing "No rules" is taken to mean no rule has this name. Two rules
            // sharing the name are then added, one for TCP and one for UDP.
            if(output.Contains("No rules"))
            {
                arguments = @"/C netsh advfirewall firewall add rule name= ""LantalinCAM NLO Server"" dir=in action=allow program=""" + rlm_server + @""" protocol=tcp enable=yes";
                DoLog(arguments);
                RunCommandLine(arguments);
                arguments = @"/C netsh advfirewall firewall add rule name= ""LantalinCAM NLO Server"" dir=in action=allow program=""" + rlm_server + @""" protocol=udp enable=yes";
                DoLog(arguments);
                RunCommandLine(arguments);
            }
        }
        static void DeleteService(string name)
        {
            // Spaces become underscores here as in RegisterService, so the deleted name matches
            // the created one.
            name = name.Replace(' ', '_');
            var arguments = @"/C sc delete "+name;
            DoLog(arguments);
            RunCommandLine(arguments);
        }
        static void GetNLOServiceName(out string service_name, out string friendly_name, out string description)
        {
            service_name = "LantalinRLMServer";
            friendly_name = "LantalinCAM NLO Server Service";
            description = "The service is used by the LantalinCAM NLO Server";
        }

        static void StartService(string name)
        {
            var service = ServiceController.GetServices().FirstOrDefault(
                        serviceController => serviceController.ServiceName == name);
            if (service != null)
            { 
                ServiceControllerStatus status = service.Status;
                if (status == ServiceControllerStatus.Running || status == ServiceControllerStatus.StartPending)
                    return;
                // Tries up to 30 times, with Start, a 100 ms sleep and a refresh each pass, about
                // three seconds in all. The loop ends as soon as the status reads running or start
                // pending.
                uint try_count = 0;
                while (try_count++ < 30 &&
                    (status != ServiceControllerStatus.Running
                    && status != ServiceControllerStatus.StartPending))
                {
                    service.Start();
                    Thread.Sleep(100);
                    service.Refresh();
                    status = service.Status;
                }
            }
        }
        static void RegisterService(string name, string friendly_name, string path, string description)
        {
            name = name.Replace(' ', '_');
            // For a path such as C:\NLO\rlm.exe, parent is C:\NLO and the log file becomes
            // C:\NLO\RLMLog.log.
            string parent = Directory.GetParent(path).FullName;
            var log_file = System.IO.Path.Combine(parent,"RLMLog.log");
            // sc needs the space after "binpath=" and "start="; delayed-auto makes the service
            // start automatically after boot with a delay.
            var arguments = @"/C sc create " + name + @" binpath= """+path+@""" start= delayed-auto";
            DoLog(arguments);
            RunCommandLine(arguments);
            // The bare path given to sc is replaced by this full command line, e.g.
            // "C:\NLO\rlm.exe" -c "C:\NLO" -dlog "C:\NLO\RLMLog.log" -service.
            string exe_path = @"""" + path + @"""" + @" -c """ + parent + @""" -dlog """ + log_file + @""" -service";
            try
            {
                // The key is opened writable. A missing key returns null and skips both writes,
                // while a thrown error is logged and swallowed.
                var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\LantalinRLMServer", true);
                if (key != null)
                {
                    DoLog("Setting service Path: " + exe_path);
                    key.SetValue("ImagePath", exe_path);
                    DoLog("Setting service Description: " + description);
                    key.SetValue("Description", description);
                    key.Close();
                }
                
            }
            catch (Exception e)
            {
                DoLog(e.ToString());
            }


        }
        static void StopService(string name)
        {
            var service = ServiceController.GetServices().FirstOrDefault(
                        serviceController => serviceController.ServiceName == name);
            if (service != null)
            {
                var status = service.Status;
                // Services that are paused or in a pending state are left as they are.
                if (status != ServiceControllerStatus.Running)
                    return;
                uint try_count = 0;
                // Stop is sent while the status reads running, and the status is polled until it
                // reads stopped or 30 attempts pass, so the loop can end with the service still in
                // stop pending.
                while (try_count++ < 30 && status != ServiceControllerStatus.Stopped)
                {
                    if (status == ServiceControllerStatus.Running)
                        service.Stop();
                    Thread.Sleep(100);
                    service.Refresh();
                    status = service.Status;
                }
            }
        }

        static void RemoveService(string name)
        {
            StopService(name);
            DeleteService(name);
        }
        static void Main(string[] args)
        {
            DoLog("Arg Count: " + args.Length);
            for (int i = 0; i < args.Length; i++)
            {
                DoLog("args - " + i + " " + args[i]);
            }
            if (args.Length == 0)
                return;
            // If parsing fails, command stays 0 and matches no branch. Commands 1 or 2 for a
            // missing service likewise fall through and do nothing.
            int command = 0;
            Int32.TryParse(args[0], out command);
            string service_name, friendly_name, description;
            GetNLOServiceName(out service_name, out friendly_name, out description);
            var service_existence = ServiceExists(service_name);

            if (command == 1)
            {
                if (service_existence)
                {
                    StopService(service_name);
                    return;
                }
            }

            if (command == 2)
            {
                if (service_existence)
                {
                    RemoveService(service_name);
                    return;
                }
            }

            if (command == 3)
            {
                if (args.Length != 2)
                    return;
                string file_path = args[1];
                DoLog("file_path = "+ file_path);
                // Strips one leading separator, so "/C:\NLO\rlm.exe" becomes "C:\NLO\rlm.exe".
                if (file_path.StartsWith("/") || file_path.StartsWith("\\"))
                    file_path = file_path.Substring(1);
                DoLog("cleaned file_path = " + file_path);
                // A path containing a quote is refused, because the path is embedded inside quoted
                // sc, registry and netsh values.
                if (file_path.Contains("\""))
                    return;

                // An existing service is started and returns early, so neither registration nor
                // the firewall rules run.
                if (service_existence)
                {
                    StartService(service_name);
                    return;
                }
                // The newly registered service is not started here. A later command 3 run finds it
                // and starts it.
                RegisterService(service_name, friendly_name, file_path, description);

                InstallFirewallRule(file_path);
            }
        }
    }
}
