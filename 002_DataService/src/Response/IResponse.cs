/*
 * Declares a response fed from a stream, sync or async, and validated.
 */
using System.IO;

namespace DataService.Response
{
    public interface IResponse
    {
        void SetStreamSync(Stream stream);
        void SetStreamAsync(Stream stream);
        void Validate();
    }
}
