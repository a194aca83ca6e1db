/*
 * Supplies the token service URL, shared secret and container name.
 */
namespace Ixlavio.Global.BlobSASClient
{
    public interface ISASClientConfigProvider
    {
        string GetBaseUrl();
        string GetSharedSecret();
        string GetBlobContainerName();
    }
}
