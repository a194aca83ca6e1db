using System.IO;
using System.Net;
using DataService.Requests;
using ModelStore;

namespace DataService.Commands.GetPlain
{
    /// <summary>
    /// Fetches an address as it is, without a payload. The body is kept in the cache under the
    /// address, so a later command for the same address is answered from the cache.
    /// </summary>
    public class GetPlainCommand : IRequest<GetPlainResponse, IRequestPayload>
    {
        private readonly IStorage cache;
        private readonly string url;
        private HttpWebRequest request;

        public GetPlainCommand(IStorage cache, string url)
        {
            this.cache = cache;
            this.url = url;
        }

        public GetPlainResponse GetSync()
        {
            var response = new GetPlainResponse();
            response.SetStreamSync(cache.Exists(url) ? cache.Load(url) : Fetch());
            response.Validate();
            return response;
        }

        public GetPlainResponse GetSync(IRequestPayload payload) => GetSync();

        public GetPlainResponse GetAsync() => GetSync();

        public GetPlainResponse GetAsync(IRequestPayload payload) => GetAsync();

        public void Abort()
        {
            request?.Abort();
        }

        /// <summary>
        /// Throws WebException when the address answers with an error status.
        /// </summary>
        private Stream Fetch()
        {
            request = (HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = RequestType.GET.ToString();

            using (WebResponse webResponse = request.GetResponse())
            using (Stream body = webResponse.GetResponseStream())
            {
                // The cache needs a seekable stream, so the body is copied into memory first.
                var memStream = new MemoryStream();
                body.CopyTo(memStream);
                cache.Store(url, memStream);
                memStream.Seek(0, SeekOrigin.Begin);
                return memStream;
            }
        }
    }
}
