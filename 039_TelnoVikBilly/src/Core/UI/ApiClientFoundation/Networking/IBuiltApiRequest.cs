/*
 * A built request can be sent three ways: for body bytes, for a response wrapped in ApiResponse,
 * or for the raw ApiResponse.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using Vostok.Clusterclient.Core.Strategies;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    [PublicAPI]
    public interface IBuiltApiRequest
    {
        [NotNull]
        Task<ApiResponse<byte[]>> SendAsync();

        [NotNull]
        Task<ApiResponse<ApiResponse>> SendAndGetNetworkResponseAsync();

        [NotNull]
        Task<ApiResponse> SendAndGetRawNetworkResponseAsync();
    }
}
