/*
 * Declares requests typed by response and payload, offering sync and async calls with or without
 * payload, plus abort.
 */
using DataService.Requests;
using DataService.Response;

namespace DataService.Commands
{
    public interface IRequest<Response, Payload>
        where Response : IResponse
        where Payload : IRequestPayload
    {
        Response GetSync(Payload payload);

        Response GetSync();

        Response GetAsync(Payload payload);
        Response GetAsync();

        void Abort();
    }
}
