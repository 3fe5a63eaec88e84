using System;
using System.IO;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.Extensions;
using Portal.Common;
using Portal.DataModel.Enigma.Common;
using Portal.DataModel.Enigma.Requests;
using Portal.DataModel.Enigma.Responses;
using Portal.Enigma.Client.Internal;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace Portal.Enigma.Client
{
    public interface IEnigmaCadesClient
    {
        Task<OperationResult<CadesVerifyResponse>> VerifySignature( CadesVerifyRequest request, TimeSpan? timeout = default);

        Task<OperationResult<CadesVerifyResponse>> VerifySignature( CadesVerifyAttachedRequest request, TimeSpan? timeout = default);

        Task<OperationResult<CadesVerifyResponse>> VerifySignature( CadesVerifyHashesRequest request, TimeSpan? timeout = default);

        Task<OperationResult<CadesVerifyResponse>> VerifySignature( CadesVerifyDriveRequest request, string sessionId, TimeSpan? timeout = default);

        Task<OperationResult<Stream>> EnhanceSignature( CadesEnhanceRequest request, TimeSpan? timeout = default);
    }
}
