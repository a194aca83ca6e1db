// Stand-in for the maker's SAS token service, which can't be had here. It answers SASClient's
// POST /token with a real blob SAS address for the storage named on its command line (Azurite in
// tests), signed with that storage's account key.
//
//   mono TokenService.exe <port> <sharedSecret> <storageConnectionString>
using System;
using System.IO;
using System.Net;
using System.Text;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TokenService
{
    public static class Program
    {
        private static readonly TimeSpan Lifetime = TimeSpan.FromHours(1);

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: TokenService.exe <port> <sharedSecret> <storageConnectionString>");
                Environment.Exit(2);
            }

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{int.Parse(args[0])}/");
            listener.Start();
            Console.WriteLine($"Token service listening on 127.0.0.1:{args[0]}");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, args[1], args[2]);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Reply(context.Response, HttpStatusCode.InternalServerError, e.Message);
                }
            }
        }

        private static void Answer(HttpListenerContext context, string sharedSecret, string connectionString)
        {
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath.TrimEnd('/') != "/token")
            {
                Reply(context.Response, HttpStatusCode.NotFound, "not found");
                return;
            }

            JObject request;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                request = JObject.Parse(reader.ReadToEnd());
            }

            // The fields are read under the exact names that TokenRequest declares.
            string Field(string name) => (string)request[name];

            if (Field("sharedSecret") != sharedSecret)
            {
                Reply(context.Response, HttpStatusCode.Forbidden, "wrong shared secret");
                return;
            }

            var container = new BlobContainerClient(connectionString, Field("blobContainerName"));
            container.CreateIfNotExists();

            DateTimeOffset validUntil = DateTimeOffset.UtcNow.Add(Lifetime);
            Uri blobUri = container.GetBlobClient(Field("blobName")).GenerateSasUri(
                BlobSasPermissions.Create | BlobSasPermissions.Write | BlobSasPermissions.Read, validUntil);

            Reply(context.Response, HttpStatusCode.OK,
                JsonConvert.SerializeObject(new { blobUri = blobUri.AbsoluteUri, validUntil }));
        }

        private static void Reply(HttpListenerResponse response, HttpStatusCode status, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            response.StatusCode = (int)status;
            response.ContentType = status == HttpStatusCode.OK ? "application/json" : "text/plain";
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }
    }
}
