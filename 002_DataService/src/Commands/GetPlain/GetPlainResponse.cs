/*
 * Holds the body stream that GetPlainCommand sets, whether it came from the cache or was fetched,
 * and then checks with Validate.
 */
using System.IO;
using DataService.Response;

namespace DataService.Commands.GetPlain
{
    /// <summary>
    /// The body of a GetPlainCommand as it was received.
    /// </summary>
    public class GetPlainResponse : IResponse
    {
        public Stream Result { get; private set; }

        public void SetStreamSync(Stream stream)
        {
            Result = stream;
        }

        /// <summary>
        /// The asynchronous setter stores the stream at once, just as the synchronous one does.
        /// </summary>
        public void SetStreamAsync(Stream stream) => SetStreamSync(stream);

        public void Validate()
        {
            if (Result == null) throw new InvalidDataException("No response body received");
        }
    }
}
