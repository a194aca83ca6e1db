/*
 * Declares a payload that exposes a read-only identifier string.
 */
using System;

namespace DataService.Requests
{
    public interface IRequestPayload
    {
        String PayloadID { get; }
    }
}
