/*
 * Runs SASClient against live local services. A class fixture starts an Azurite blob server and
 * the token service as child processes, and each test builds clients on the token address. Uploads
 * of each kind are read back byte for byte, and a wrong secret must fail without storing anything.
 * The unique id is compared with a machine GUID written into Mono's file-backed registry. Each
 * blob name carries a fresh GUID, so tests that share the fixture never touch the same blob.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Azure;
using Ixlavio.Global.BlobSASClient;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Azurite and the token service stand-in, on free ports of 127.0.0.1 for the tests of one class.
/// </summary>
public sealed class BlobServices : IDisposable
{
    /// <summary>
    /// The token service is started with this secret, so clients built with it are granted tokens
    /// and any other string is refused.
    /// </summary>
    public const string Secret = "test-shared-secret";
    private const string AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
    private readonly string dataDir = Path.Combine(Path.GetTempPath(), "azurite-" + Guid.NewGuid().ToString("N"));
    private readonly Process azurite;
    private readonly Process tokenService;

    public string TokenUri { get; }

    public BlobServices()
    {
        // Walks up from the test binaries to the folder that holds stubs/package.json, under which
        // the azurite-blob script is installed in node_modules.
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "stubs", "package.json"))) root = Path.GetDirectoryName(root);
        Directory.CreateDirectory(dataDir);

        int blobPort = FreePort(), tokenPort = FreePort();
        // Azurite keeps its blobs in the fresh temporary folder, which Dispose deletes again.
        azurite = Start(Path.Combine(root, "stubs", "node_modules", ".bin", "azurite-blob"),
            $"--blobHost 127.0.0.1 --blobPort {blobPort} --location \"{dataDir}\" --skipApiVersionCheck --silent --disableTelemetry", blobPort);
        // Points the token service at this Azurite instance under the devstoreaccount1 account, so
        // the SAS addresses it signs lead here.
        string storage = $"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey={AccountKey};BlobEndpoint=http://127.0.0.1:{blobPort}/devstoreaccount1;";
        // Port, secret and connection string are the service's three arguments, and the quotes
        // keep the path and the connection string as single arguments.
        tokenService = Start("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TokenService.exe")}\" {tokenPort} {Secret} \"{storage}\"", tokenPort);
        TokenUri = $"http://127.0.0.1:{tokenPort}/";
    }

    /// <summary>
    /// Binding to port 0 lets the system choose an unused port, which is read back and released, so
    /// it is free when returned but not reserved.
    /// </summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static Process Start(string file, string arguments, int port)
    {
        var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
        // Polls the port up to 300 times, 100 ms apart (about 30 seconds), and returns once a TCP
        // connection succeeds.
        for (int tries = 0; tries < 300; tries++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port)) return process;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        // A service that never listens is killed so that it does not outlive the failed fixture.
        process.Kill();
        throw new TimeoutException($"{file} did not listen on port {port}");
    }

    public void Dispose()
    {
        // WaitForExit ensures both processes have ended before their data folder is deleted.
        foreach (var process in new[] { tokenService, azurite })
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
        Directory.Delete(dataDir, true);
    }
}

public class BlobClientTests : IClassFixture<BlobServices>
{
    private readonly BlobServices services;

    public BlobClientTests(BlobServices services)
    {
        this.services = services;
    }

    private static string NewName() => $"BIM/Allplan/{Guid.NewGuid():N}.json";

    /// <summary>
    /// Copies the download into memory so that the bytes can be compared, disposing the stream
    /// afterwards.
    /// </summary>
    private static byte[] Download(SASClient client, string name)
    {
        using (Stream stream = client.DownloadData(name))
        using (var copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }

    [Fact]
    public void UploadsFromBytesStreamAndFileDownloadUnchanged()
    {
        // Each UploadData overload (bytes, stream, file path) gets its own blob and content, so a
        // mix-up between them shows in the comparisons.
        var client = new SASClient(services.TokenUri, "analyticsdata", BlobServices.Secret);
        byte[] bytes = Encoding.UTF8.GetBytes("{\"from\":\"bytes\"}");
        byte[] streamed = Encoding.UTF8.GetBytes("{\"from\":\"stream\"}");
        byte[] filed = Encoding.UTF8.GetBytes("{\"from\":\"file\"}");
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, filed);
        string a = NewName(), b = NewName(), c = NewName();

        client.UploadData(a, bytes);
        client.UploadData(b, new MemoryStream(streamed));
        client.UploadData(c, file);
        // The local file is gone before the downloads, so the third comparison proves the bytes
        // came from storage.
        File.Delete(file);

        Assert.Equal(bytes, Download(client, a));
        Assert.Equal(streamed, Download(client, b));
        Assert.Equal(filed, Download(client, c));
    }

    [Fact]
    public void WrongSecretGetsNoAccessAndUploadsNothing()
    {
        var wrong = new SASClient(services.TokenUri, "analyticsdata", "not-the-secret");
        string name = NewName();

        // The token service answers a wrong secret with Forbidden, and both the token request and
        // the upload are expected to surface that as AggregateException.
        Assert.Throws<AggregateException>(() => wrong.GetSASAccess(name, out _, out _));
        Assert.Throws<AggregateException>(() => wrong.UploadData(name, new byte[] { 1, 2, 3 }));

        // A client with the right secret then gets 404 for the name, showing that the refused
        // upload stored nothing.
        var right = new SASClient(services.TokenUri, "analyticsdata", BlobServices.Secret);
        var missing = Assert.Throws<RequestFailedException>(() => right.DownloadData(name));
        Assert.Equal(404, missing.Status);
    }

    [Fact]
    public void UniqueIdIsTheMachineGuidInTheRegistry()
    {
        // Mono keeps its registry in files under the folder named by MONO_REGISTRY_PATH, which the
        // test run sets to registry.
        string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        Assert.Equal("registry", registry);
        string guid = Guid.NewGuid().ToString();
        // A fresh GUID is written, so the comparison cannot pass on a value that was already
        // there.
        using (var key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Cryptography"))
            key.SetValue("MachineGuid", guid);

        Assert.Equal(guid, new SASClient(services.TokenUri, "analyticsdata", BlobServices.Secret).GetUniqueId());
        // The values.xml under the lowercase key path shows that the write went to Mono's
        // file-backed registry.
        Assert.True(File.Exists(Path.Combine(registry, "LocalMachine", "software", "microsoft", "cryptography", "values.xml")));
    }
}
