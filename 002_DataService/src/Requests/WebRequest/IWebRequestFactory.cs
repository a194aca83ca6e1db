using System;
using System.Net;

namespace DataService.Requests.WebRequest
{
    /// <summary>
    /// Interface which has to implemented, 
    /// to determine MediaType and ProtocolType in every ApiCall
    /// </summary>
    public interface IWebRequestFactory
    {
        /// <summary>
        /// Builds the HttpWebRequest for one call, so each implementation can set media type and
        /// protocol for its own calls.
        /// </summary>
        HttpWebRequest CreateRequest(Uri uri, String method);    
    }
}
