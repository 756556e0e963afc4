using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace RenveRen.Tests;

// The mail stand-in on a free loopback port, with a folder of its own for the messages it accepts.
public sealed class MailServerFixture : IDisposable
{
    public const string User = "alice";
    public const string Password = "secret";
    public readonly int Port;
    public readonly string Folder = Directory.CreateTempSubdirectory("mail").FullName;
    private readonly Process server;

    public MailServerFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = Process.Start(new ProcessStartInfo("dotnet")
        {
            ArgumentList = { Path.Combine(AppContext.BaseDirectory, "MailServer.dll"), Port.ToString(), User, Password, Folder },
            RedirectStandardOutput = true,
        })!;
        for (var i = 0; ; i++)
        {
            try
            {
                using var client = new TcpClient("localhost", Port);
                break;
            }
            catch (SocketException) when (i < 100)
            {
                Thread.Sleep(100);
            }
        }
    }

    public string[] Messages() => Directory.GetFiles(Folder, "*.eml");

    // Runs the example, the native host's part, trusting the stand-in's certificate; returns the
    // fields it prints.
    public Dictionary<string, string> Example(params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RenveRenExample.dll"));
        foreach (var arg in args)
        {
            start.ArgumentList.Add(arg);
        }

        start.Environment["SSL_CERT_FILE"] = Path.Combine(Folder, "localhost.crt");
        using var example = Process.Start(start)!;
        var output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .ToDictionary(line => line.Split(' ')[0], line => line.Substring(line.IndexOf(' ') + 1));
    }

    public void Dispose()
    {
        server.Kill();
        server.Dispose();
        Directory.Delete(Folder, true);
    }
}

public unsafe class MailTests(MailServerFixture mail) : IClassFixture<MailServerFixture>
{
    private string[] Send(params string[] attachment) =>
        new[] { "send", "localhost", mail.Port.ToString(), MailServerFixture.User, MailServerFixture.Password,
            "from@example.com", "to@example.com", "Quarterly report", "See the attached file." }.Concat(attachment).ToArray();

    [Fact]
    public void UtilityProc0ChecksTheLoginAndSendsNothing()
    {
        var before = mail.Messages().Length;
        var good = mail.Example("check", "localhost", mail.Port.ToString(), MailServerFixture.User, MailServerFixture.Password);
        Assert.Equal(("0", "1", ""), (good["return"], good["mailserver_ok"], good["errString"]));
        Assert.Equal(before, mail.Messages().Length);

        var wrong = mail.Example("check", "localhost", mail.Port.ToString(), MailServerFixture.User, "wrong");
        Assert.Equal(("0", "0"), (wrong["return"], wrong["mailserver_ok"]));
        Assert.StartsWith("535: authentication failed", wrong["errString"]);
    }

    [Fact]
    public void UtilityProc1SendsTheMailWithItsAttachment()
    {
        var file = Path.GetTempFileName();
        var bytes = new byte[3000];
        new Random(1).NextBytes(bytes);
        File.WriteAllBytes(file, bytes);
        var before = mail.Messages();

        var sent = mail.Example(Send(file, "report.bin"));

        File.Delete(file);
        Assert.Equal(("0", "0", ""), (sent["return"], sent["mailsent_ok"], sent["errString"]));
        var message = File.ReadAllText(Assert.Single(mail.Messages().Except(before)));
        Assert.Contains("From: from@example.com\r\n", message);
        Assert.Contains("To: to@example.com\r\n", message);
        Assert.Contains("Subject: Quarterly report\r\n", message);
        Assert.Contains("\r\n\r\nSee the attached file.\r\n", message);
        Assert.Contains("name=report.bin\r\n", message);
        Assert.Contains(Convert.ToBase64String(bytes), message.Replace("\r\n", ""));
    }

    [Fact]
    public void AMissingAttachmentGivesMinus2AndSendsNothing()
    {
        var before = mail.Messages().Length;

        var sent = mail.Example(Send("/nonexistent/report.bin", "report.bin"));

        Assert.Equal(("0", "-2"), (sent["return"], sent["mailsent_ok"]));
        Assert.Equal(before, mail.Messages().Length);
    }

    private static sbyte* Ansi(string text) => (sbyte*)Marshal.StringToHGlobalAnsi(text);

    [Fact]
    public void AnErrorLongerThanErrStringIsCutToFit()
    {
        var errString = stackalloc sbyte[16];
        var request = new Module1.GLMUTSendMail
        {
            cmdcode = 1, smtp_port = mail.Port, mailserver = Ansi("localhost"), smtp_acct = Ansi(MailServerFixture.User),
            smtp_pass = Ansi(MailServerFixture.Password), from_address = Ansi("not an address"), to_address = Ansi("to@example.com"),
            subject = Ansi("s"), body = Ansi("b"), errString = errString, errStringMaxLen = 16,
        };

        Assert.Equal(0, Module1.UtilityProc(1, &request, null));
        Assert.Equal((-4, "The specified s"), (request.mailsent_ok, new string(errString)));
    }

    [Fact]
    public void UtilityProc1SendsNothingWithoutCmdcode1()
    {
        var before = mail.Messages().Length;
        var request = new Module1.GLMUTSendMail
        {
            cmdcode = 0, smtp_port = mail.Port, mailsent_ok = 7, mailserver = Ansi("localhost"),
            smtp_acct = Ansi(MailServerFixture.User), smtp_pass = Ansi(MailServerFixture.Password),
            from_address = Ansi("from@example.com"), to_address = Ansi("to@example.com"), subject = Ansi("s"), body = Ansi("b"),
        };

        Assert.Equal(-1, Module1.UtilityProc(1, &request, null));
        Assert.Equal(7, request.mailsent_ok);
        Assert.Equal(before, mail.Messages().Length);
    }
}
