using System.IO;

namespace DataService.Requests
{
    public interface IRequestResponse
    {
        //using the IRequestResponse Handle, manually set and get Streams
        void SetStreamSync(Stream stream);
        void SetStreamAsync(Stream stream);
        /// <summary>
        /// Called after a stream is set to check the received content.
        /// </summary>
        void Validate();
    }

    /// <summary>
    /// Internal for RequestResponse in which are more then
    /// IRequestResponse - one versioned interface, one non-versioned
    /// </summary>
    internal interface IRequestVersionedResponse<V1, V2>
        where V1 : IRequestResponse
        where V2 : IRequestResponse
    {
        void SetStreamSync(Stream stream);
        void SetStreamAsync(Stream stream);
    }
}
