using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace NLOInstallerSvrAndFirewall.Tests;

// Runs the built installer under Mono as the README does, with the stand-in first on PATH and a
// registry of each test's own.
public sealed class InstallerTests : IDisposable
{
    private const string ServiceKey = "system/currentcontrolset/services/lantalinrlmserver";
    private const string RulesKey = "system/currentcontrolset/services/sharedaccess/parameters/firewallpolicy/firewallrules";
    private static readonly string InstallerFolder = typeof(InstallerTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
        .Single(attribute => attribute.Key == "InstallerFolder").Value!;
    private readonly string registry = Directory.CreateTempSubdirectory("registry").FullName;
    private readonly string server = Path.Combine(Directory.CreateTempSubdirectory("rlm").FullName, "rlm.exe");

    private void Install(params string[] args)
    {
        var start = new ProcessStartInfo("mono") { ArgumentList = { Path.Combine(InstallerFolder, "NLOInstallerSvrAndFirewall.exe") } };
        foreach (var arg in args)
        {
            start.ArgumentList.Add(arg);
        }

        start.Environment["MONO_REGISTRY_PATH"] = registry;
        start.Environment["PATH"] = InstallerFolder + ":" + Environment.GetEnvironmentVariable("PATH");
        using var installer = Process.Start(start)!;
        installer.WaitForExit();
        Assert.Equal(0, installer.ExitCode);
    }

    // The values of a key in Mono's registry, or null when there is no such key.
    private Dictionary<string, string>? Values(string key)
    {
        var file = Path.Combine(registry, "LocalMachine", key, "values.xml");
        return !Directory.Exists(Path.GetDirectoryName(file)) ? null : !File.Exists(file) ? new()
            : XDocument.Load(file).Root!.Elements("value").ToDictionary(value => (string)value.Attribute("name")!, value => value.Value);
    }

    private string[] Rules() => Values(RulesKey)?.Values.Order().ToArray() ?? [];

    [Fact]
    public void Command3RegistersTheServiceAndAddsItsFirewallRules()
    {
        Install("3", "/" + server);

        var service = Values(ServiceKey)!;
        var folder = Path.GetDirectoryName(server);
        Assert.Equal(("2", "1"), (service["Start"], service["DelayedAutostart"]));
        Assert.Equal($"\"{server}\" -c \"{folder}\" -dlog \"{folder}/RLMLog.log\" -service", service["ImagePath"]);
        Assert.Equal("The service is used by the LantalinCAM NLO Server", service["Description"]);
        Assert.Equal(new[] { "tcp", "udp" }.Select(protocol =>
            $"name=LantalinCAM NLO Server|dir=in|action=allow|program={server}|protocol={protocol}|enable=yes"), Rules());
    }

    [Fact]
    public void Command3StartsAnExistingServiceAndAddsNoRule()
    {
        Install("3", "/" + server);
        var rules = Rules();

        Install("3", "/" + server);

        Assert.Equal("Running", Values(ServiceKey)!["Status"]);
        Assert.Equal(rules, Rules());
    }

    [Fact]
    public void Command1StopsTheService()
    {
        Install("3", "/" + server);
        Install("3", "/" + server);

        Install("1");

        Assert.Equal("Stopped", Values(ServiceKey)!["Status"]);
    }

    [Fact]
    public void Command2RemovesTheRunningService()
    {
        Install("3", "/" + server);
        Install("3", "/" + server);

        Install("2");

        Assert.Null(Values(ServiceKey));
    }

    [Fact]
    public void APathWithAQuoteOrNoPathChangesNothing()
    {
        Install("3", "/" + server.Replace("rlm.exe", "r\"lm.exe"));
        Install("3");

        Assert.Null(Values(ServiceKey));
        Assert.Empty(Rules());
    }

    public void Dispose()
    {
        Directory.Delete(registry, true);
        Directory.Delete(Path.GetDirectoryName(server)!, true);
    }
}
