namespace DataService.Requests
{
    /// <summary>
    /// Wire format used for a call.
    /// </summary>
    public enum ProtocolType
    {
        /// <summary>
        /// Soap Protocol
        /// </summary>
        Soap,
        /// <summary>
        /// Json Protocol
        /// </summary>
        Json,
        /// <summary>
        /// Plain Send
        /// </summary>
        Plain

    }

    /// <summary>
    /// HTTP method of a request.
    /// </summary>
    public enum RequestType
    {
        GET,
        POST
    }
}
