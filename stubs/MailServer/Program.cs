// Stand-in for the mail server that RenveRen's mail path talks to: an SMTP server on the NuGet
// package SmtpServer, bound to loopback, offering STARTTLS with a self-signed certificate for
// localhost and AUTH for the one account given at its start. Each message it accepts is stored as
// a file in the folder given at its start.
//
// usage: MailServer PORT USER PASSWORD FOLDER
// It writes FOLDER/localhost.crt (PEM), for clients to trust through SSL_CERT_FILE, then serves
// until it is stopped.
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

if (args.Length != 4)
{
    Console.Error.WriteLine("usage: MailServer PORT USER PASSWORD FOLDER");
    return 2;
}

var port = int.Parse(args[0]);
var folder = Directory.CreateDirectory(args[3]).FullName;

using var key = RSA.Create(2048);
var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
var names = new SubjectAlternativeNameBuilder();
names.AddDnsName("localhost");
request.CertificateExtensions.Add(names.Build());
using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
File.WriteAllText(Path.Combine(folder, "localhost.crt"), certificate.ExportCertificatePem());

var options = new SmtpServerOptionsBuilder()
    .ServerName("localhost")
    .Endpoint(endpoint => endpoint
        .Endpoint(new IPEndPoint(IPAddress.Loopback, port))
        .Certificate(certificate)
        .AuthenticationRequired())
    .Build();
var services = new SmtpServer.ComponentModel.ServiceProvider();
services.Add(new DelegatingUserAuthenticator((user, password) => user == args[1] && password == args[2]));
services.Add(new FolderMessageStore(folder));

var server = new SmtpServer.SmtpServer(options, services);
var serving = server.StartAsync(CancellationToken.None);
Console.WriteLine($"listening on localhost:{port}, storing messages in {folder}");
await serving;
return 0;

// Stores each message as 1.eml, 2.eml, ... in the folder.
internal class FolderMessageStore(string folder) : MessageStore
{
    private int count;

    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
        ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        var path = Path.Combine(folder, Interlocked.Increment(ref count) + ".eml");
        await File.WriteAllBytesAsync(path + ".part", buffer.ToArray(), cancellationToken);
        File.Move(path + ".part", path);
        return SmtpResponse.Ok;
    }
}
