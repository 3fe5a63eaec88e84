/*
 * Sends CAdES signature verification and enhancement requests to a remote service and returns
 * their results. Each public method builds a POST through the shared request builder factory, puts
 * its parameters into the query, the body or the raw content, and hands the built request to the
 * shared sender with the Sequential1 strategy. Verification calls map a successful reply to
 * CadesVerifyResponse, while enhancement returns the reply as a raw stream. Only the drive-based
 * verification attaches a session id; the other calls are built without one.
 */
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
using RequestBuilderExtensions = Portal.Common.RequestBuilderExtensions;
using CommonDataModel = Portal.DataModel.Enigma.Common;

namespace Portal.Enigma.Client
{
    [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
    public class EnigmaCadesClient : IEnigmaCadesClient
    {
        /// <summary>
        /// Internal, so instances come from inside the assembly; the four dependencies stored here
        /// are shared by every call and never replaced.
        /// </summary>
        internal EnigmaCadesClient(
            RequestBuilderFactory factory,
            ILog log,
            IClusterClientRequestSender streamSender,
            EnigmaClientPaths enigmaClientPaths)
        {
            this.factory = factory;
            this.streamSender = streamSender;
            this.log = log;
            this.enigmaClientPaths = enigmaClientPaths;
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CadesVerifyResponse>> VerifySignature(
            CadesVerifyRequest request, TimeSpan? timeout = default)
        {
            // For a detached signature the body is the signature bytes followed directly by the
            // content stream, with nothing between them. That makes SignatureLength the only
            // marker of where the signature ends: a 1200-byte signature gives
            // SignatureLength=1200, and the content starts at byte 1200 of the body.
            var preRequest = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.CadesVerify)
                .AppendToQuery("SignatureLength", request.Signature.Length);

            // The order of the streams in the union matters, because it has to match the length
            // sent in the query: signature first, then content.
            var cadesRequest = preRequest.AddBaseVerificationParams(request)
                .Build().WithContent(new StreamUnion(new Stream[] {new MemoryStream(request.Signature), request.Content}));

            return streamSender.SendAsync<CadesVerifyResponse>(
                cadesRequest,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CadesVerifyResponse>.Instance,
                log, timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CadesVerifyResponse>> VerifySignature(
            CadesVerifyAttachedRequest request, TimeSpan? timeout = default)
        {
            // An attached signature already contains its content, so the whole signed stream is
            // the body and no length is needed; it uses the same CadesVerify path as the detached
            // overload.
            var cadesRequest = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.CadesVerify)
                .AddBaseVerificationParams(request)
                .Build().WithContent(request.SignedContent);

            return streamSender.SendAsync<CadesVerifyResponse>(
                cadesRequest,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CadesVerifyResponse>.Instance,
                log, timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CadesVerifyResponse>> VerifySignature(
            CadesVerifyHashesRequest request, TimeSpan? timeout = default)
        {
            // No content travels here: only the signature and the precomputed hashes go in the
            // serialized body, on the separate CadesVerifyHashes path.
            var cadesRequest = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.CadesVerifyHashes)
                .SetBody(new VerifySignatureByHashesRequestBase
                {
                    Signature = request.Signature,
                    Hashes = request.Hashes
                })
                .AddBaseVerificationParams(request)
                .Build();

            return streamSender.SendAsync<CadesVerifyResponse>(
                cadesRequest,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CadesVerifyResponse>.Instance,
                log, timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CadesVerifyResponse>> VerifySignature(
            CadesVerifyDriveRequest request, string sessionId, TimeSpan? timeout = default)
        {
            // The only verification bound to a session id. The body carries URLs to the signature
            // and the content rather than their bytes.
            var cadesRequest = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.CadesVerifyDrive, sessionId)
                .SetBody(new VerifySignatureUsingDriveRequestBase
                {
                    SignatureUrl = request.SignatureUrl,
                    ContentUrl = request.ContentUrl,
                })
                .AddBaseVerificationParams(request)
                .Build();

            return streamSender.SendAsync<CadesVerifyResponse>(
                cadesRequest,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CadesVerifyResponse>.Instance,
                log, timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> EnhanceSignature(
            CadesEnhanceRequest request, TimeSpan? timeout = default)
        {
            // The desired CAdES type goes in the query and the existing signature goes in as raw
            // content. StreamResponseMapper hands back the reply body as a Stream instead of a
            // typed response.
            var cadesRequest = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.CadesEnhance)
                .AppendToQuery("CadesType", request.DesirableCadesType)
                .Build()
                .WithContent(request.Signature);

            return streamSender.SendAsync(
                cadesRequest,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout);
        }

        private readonly RequestBuilderFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender streamSender;
        private readonly EnigmaClientPaths enigmaClientPaths;
    }
}
