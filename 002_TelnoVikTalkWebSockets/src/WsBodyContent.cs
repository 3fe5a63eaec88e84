/*
 * Pairs a received byte segment with the receive result that describes it.
 */
using System.Net.WebSockets;

namespace TelnoVik.Talk.WebSockets
{
    public class WsBodyContent
    {
        public ArraySegment<byte> Content;
        public WebSocketReceiveResult Result;
    }
}
