/*
 * Declares read-only settings: API address, credentials, auth type, user agent, content and accept
 * types, license key, headers.
 */
using System.Net;
using System.Collections.Generic;
using System;

namespace DataService.Config
{
    public interface IConfig
    {
        Uri ApiUri { get; }
        NetworkCredential ApiCredentials { get; }

        string AuthType { get; }

        string UserAgent { get; }

        string ContentType { get; }

        string AcceptType { get; }

        string LicenseKey { get; }

        Dictionary<string, object> Headers { get; }
    }
}
