/*
 * Token service reply: a blob URI that itself grants access, and the time until which it is valid.
 */
using System;
using System.Text.Json.Serialization;

namespace Ixlavio.Global.BlobSASClient.InterfaceModel
{
    public class TokenResponse
    {
        [JsonPropertyName("blobUri")]
        public string BlobUri { get; set; }

        [JsonPropertyName("validUntil")]
        public DateTimeOffset ValidUntil { get; set; }
    }
}
