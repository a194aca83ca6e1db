/*
 * Declares a source that can hand out a stream.
 */
using System.IO;

namespace DataService.Requests
{
    public interface IStreamable
    {
        Stream GetStream();
    }
}
