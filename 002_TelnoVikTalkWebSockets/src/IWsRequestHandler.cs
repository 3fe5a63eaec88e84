/*
 * Turns one request into a response asynchronously.
 */
using System.Threading.Tasks;

namespace TelnoVik.Talk.WebSockets;

public interface IWsRequestHandler
{
    Task<WsResponse> Handle(WsRequest request);
}
