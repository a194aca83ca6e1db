/*
 * JSON body posted to the token service; System.Text.Json writes the camelCase names set by the
 * attributes, such as blobContainerName.
 */
using System.Text.Json.Serialization;

namespace Ixlavio.Global.BlobSASClient.InterfaceModel
{
    public class TokenRequest
    {
        [JsonPropertyName("blobContainerName")]
        public string BlobContainerName { get; set; }

        [JsonPropertyName("blobName")]
        public string BlobName { get; set; }

        [JsonPropertyName("sharedSecret")]
        public string SharedSecret { get; set; }
    }
}
