/*
 * Uploads and downloads Azure blobs through short-lived SAS URIs obtained from a token service.
 * Each transfer first calls GetSASAccess, which posts the container name, blob name and shared
 * secret fixed at construction and blocks for the reply; a BlobClient is then built from the
 * returned URI alone.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.AccessControl;
using System.Text;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Microsoft.Win32;
using Newtonsoft.Json;
using Ixlavio.Global.BlobSASClient.InterfaceModel;

namespace Ixlavio.Global.BlobSASClient
{
    public class SASClient
    {
        HttpClient m_client;
        string m_sharedSecret;
        string m_containerName;


        /// <summary>
        /// One HttpClient is created per instance and reused for all token requests, asking for
        /// JSON replies.
        /// </summary>
        public SASClient(string uri, string containerName, string sharedSecret)
        {
            m_client = new HttpClient();
            m_containerName = containerName;
            m_sharedSecret = sharedSecret;


            // The relative path "token" in GetToken resolves against this base: a base ending in
            // /api/ yields /api/token, while /api without a trailing slash yields /token.
            m_client.BaseAddress = new Uri(uri);
            m_client.DefaultRequestHeaders.Accept.Clear();
            m_client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

        }

        public SASClient(ISASClientConfigProvider configProvider) : this(configProvider.GetBaseUrl(), configProvider.GetBlobContainerName(), configProvider.GetSharedSecret()) { }


        /// <summary>
        /// Each upload fetches a fresh SAS URI first; BlobClient.Upload without an overwrite flag
        /// fails when the blob already exists.
        /// </summary>
        public void UploadData(string blobName, Stream s)
        {
            GetSASAccess(blobName, out var uri, out var validUntil);
            var blobClient = new BlobClient(new Uri(uri));
            blobClient.Upload(s);
        }

        public void UploadData(string blobName, byte[] buffer)
        {
            GetSASAccess(blobName, out var uri, out var validUntil);
            var blobClient = new BlobClient(new Uri(uri));
            var bd = new BinaryData(buffer);
            blobClient.Upload(bd);
        }

        public void UploadData(string blobName, string file)
        {
            GetSASAccess(blobName, out var uri, out var validUntil);
            var blobClient = new BlobClient(new Uri(uri));
            blobClient.Upload(file);
        }

        /// <summary>
        /// The caller owns the returned network stream and must dispose it.
        /// </summary>
        public Stream DownloadData(string blobName)
        {
            
            GetSASAccess(blobName, out var uri, out var validUntil);
            var blobClient = new BlobClient(new Uri(uri));
            var response = blobClient.DownloadStreaming();
            return response.Value.Content;

        }

        /// <summary>
        /// Blocks on the token task; a failed HTTP status surfaces as an AggregateException
        /// wrapping the HttpRequestException.
        /// </summary>
        public void GetSASAccess(string blobName, out string uri, out DateTimeOffset validUntil)
        {
            var resp = GetToken(blobName, m_containerName, m_sharedSecret);
            uri = resp.Result.BlobUri;
            validUntil = resp.Result.ValidUntil;
        }

        

        /// <summary>
        /// The work runs inside Task.Run on the thread pool, so the blocking wait in GetSASAccess
        /// does not depend on the caller's synchronization context.
        /// </summary>
        async Task<TokenResponse> GetToken(string blobName, string blobContainerName, string sharedSecret)
        {
            return await Task.Run(async () =>
            {
                StringContent queryString = new StringContent(System.Text.Json.JsonSerializer.Serialize(new TokenRequest
                {
                    BlobContainerName = blobContainerName,
                    BlobName = blobName,
                    SharedSecret = sharedSecret
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await m_client.PostAsync("token", queryString);
                response.EnsureSuccessStatusCode();
                // The reply is read with Newtonsoft, which ignores the System.Text.Json attributes
                // but matches names case-insensitively, so blobUri fills BlobUri.
                var sr = new JsonTextReader(new StringReader(await response.Content.ReadAsStringAsync()));
                return (TokenResponse)new JsonSerializer().Deserialize(sr, typeof(TokenResponse));
            }).ConfigureAwait(false);


        }


        /// <summary>
        /// Reads MachineGuid under HKLM\SOFTWARE\Microsoft\Cryptography, opening the registry view
        /// matching the OS bitness so a 32-bit process still sees the 64-bit key.
        /// </summary>
        public string GetUniqueId()
        {
            RegistryKey rk;
            if (Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            using (rk)
            using (var k = rk.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography", RegistryRights.ExecuteKey))
                return (string)k.GetValue("MachineGuid");
        }

    }

   
}
