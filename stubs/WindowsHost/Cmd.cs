// Stand-in for cmd.exe with the two Windows commands that the installer runs through it:
//   /C sc create NAME binpath= PATH start= TYPE      /C sc delete NAME
//   /C netsh advfirewall firewall show rule name=NAME
//   /C netsh advfirewall firewall add rule name= NAME dir=.. action=.. program=.. protocol=.. enable=..
// sc keeps the services as subkeys of HKLM\SYSTEM\CurrentControlSet\Services in the registry;
// netsh keeps its rules as values of the FirewallRules key below, each "option=value|...".
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;

internal static class Cmd
{
    private const string RulesKey = ServiceController.ServicesKey + @"\SharedAccess\Parameters\FirewallPolicy\FirewallRules";

    private static readonly Dictionary<string, int> StartTypes = new Dictionary<string, int>
    {
        { "boot", 0 }, { "system", 1 }, { "auto", 2 }, { "delayed-auto", 2 }, { "demand", 3 }, { "disabled", 4 },
    };

    private static int Main(string[] args)
    {
        var command = string.Join(" ", args.Take(3));
        if (command == "/C sc create" && args.Length > 3)
        {
            return CreateService(args[3], Options(args, 4));
        }

        if (command == "/C sc delete" && args.Length > 3)
        {
            return DeleteService(args[3]);
        }

        command = string.Join(" ", args.Take(6));
        if (command == "/C netsh advfirewall firewall show rule")
        {
            return ShowRule(Options(args, 6)["name"]);
        }

        if (command == "/C netsh advfirewall firewall add rule")
        {
            return AddRule(Options(args, 6));
        }

        return Fail(string.Join(" ", args));
    }

    // Reads option=value pairs; where the value is empty ("binpath= PATH"), the next argument is it.
    private static Dictionary<string, string> Options(string[] args, int first)
    {
        var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (var i = first; i < args.Length; i++)
        {
            var split = args[i].IndexOf('=');
            if (split > 0)
            {
                var value = args[i].Substring(split + 1);
                options[args[i].Substring(0, split)] = value.Length == 0 && i + 1 < args.Length ? args[++i] : value;
            }
        }

        return options;
    }

    private static int CreateService(string name, Dictionary<string, string> options)
    {
        using (var services = Registry.LocalMachine.CreateSubKey(ServiceController.ServicesKey))
        {
            if (services.GetSubKeyNames().Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                Console.WriteLine("[SC] CreateService FAILED 1073:\r\n\r\nThe specified service already exists.");
                return 1073;
            }

            var type = options.TryGetValue("start", out var start) ? start : "demand";
            if (!options.TryGetValue("binpath", out var path) || !StartTypes.ContainsKey(type))
            {
                return Fail("sc create " + name);
            }

            using (var key = services.CreateSubKey(name))
            {
                // A real sc create also records the service type, error control and account, and
                // writes no ServiceName value. This stub writes only the name, ImagePath, Start
                // and, for delayed-auto, DelayedAutostart.
                key.SetValue(ServiceController.NameValue, name);
                key.SetValue("ImagePath", path);
                key.SetValue("Start", StartTypes[type]);
                if (type == "delayed-auto")
                {
                    key.SetValue("DelayedAutostart", 1);
                }
            }
        }

        Console.WriteLine("[SC] CreateService SUCCESS");
        return 0;
    }

    private static int DeleteService(string name)
    {
        using (var services = Registry.LocalMachine.OpenSubKey(ServiceController.ServicesKey, true))
        {
            if (services == null || !services.GetSubKeyNames().Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                Console.WriteLine("[SC] OpenService FAILED 1060:\r\n\r\nThe specified service does not exist as an installed service.");
                return 1060;
            }

            services.DeleteSubKeyTree(name);
        }

        Console.WriteLine("[SC] DeleteService SUCCESS");
        return 0;
    }

    private static int ShowRule(string name)
    {
        using (var rules = Registry.LocalMachine.OpenSubKey(RulesKey))
        {
            var matching = rules == null ? new Dictionary<string, string>[0]
                : rules.GetValueNames().Select(rule => Options(((string)rules.GetValue(rule)).Split('|'), 0))
                    .Where(rule => rule["name"] == name).ToArray();
            if (matching.Length == 0)
            {
                Console.WriteLine("No rules match the specified criteria.");
                return 1;
            }

            foreach (var rule in matching)
            {
                Console.WriteLine();
                foreach (var option in rule)
                {
                    Console.WriteLine(option.Key + ": " + option.Value);
                }
            }
        }

        Console.WriteLine("Ok.");
        return 0;
    }

    private static int AddRule(Dictionary<string, string> options)
    {
        using (var rules = Registry.LocalMachine.CreateSubKey(RulesKey))
        {
            // Windows stores firewall rules here in a versioned format such as
            // Action=Allow|Dir=In, with protocol numbers, and netsh rejects a rule that lacks
            // required options. This stub checks nothing and stores the options exactly as given,
            // for example name=...|dir=in|...
            rules.SetValue(Guid.NewGuid().ToString("B"), string.Join("|", options.Select(option => option.Key + "=" + option.Value)));
        }

        Console.WriteLine("Ok.");
        return 0;
    }

    private static int Fail(string command)
    {
        Console.WriteLine("The command is not supported here: " + command);
        return 1;
    }
}
