/*
 * Calls the extended signature verification endpoints and maps successful replies into
 * ExtendedVerifySignatureAndCertificatesResponse. The endpoint paths come from the injected
 * EnigmaClientPaths rather than literals. The three overloads differ in how the signed data
 * travels: a detached signature and its content streamed together, an attached signature streamed
 * alone, or URLs of drive-stored files under a session id. Each builds the request, adds the
 * shared verification parameters and returns the sender's task unawaited. The class and every
 * method carry Obsolete attributes, so callers get compiler warnings rather than errors.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.Extensions;
using Portal.Common;
using Portal.DataModel.Enigma.Requests;
using Portal.DataModel.Enigma.Responses;
using Portal.Enigma.Client.Internal;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace Portal.Enigma.Client
{
    [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
    public class EnigmaVerificationClient : IEnigmaVerificationClient
    {
        private readonly RequestBuilderFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender streamSender;
        private readonly EnigmaClientPaths enigmaClientPaths;

        internal EnigmaVerificationClient(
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


        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifySignatureRequest request, TimeSpan? timeout = null)
        {
            // The signature byte count goes in the query alongside a body built from the signature
            // bytes and the content stream, in that argument order. For a 512-byte signature,
            // SignatureLength=512 marks where the signature part ends. A null Signature throws
            // here, before anything is sent.
            var baseRequest = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.ExtendedVerify)
                .AppendToQuery("SignatureLength", request.Signature.Length)
                .AddBaseVerificationParams(request)
                .Build()
                .WithContent(new StreamUnion(new MemoryStream(request.Signature), request.Content));

            return streamSender.SendAsync(
                baseRequest,
                successfulMapper: EnigmaSuccessResponseMapper<ExtendedVerifySignatureAndCertificatesResponse>.Instance,
                log: log,
                timeout: timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifyAttachedSignatureRequest request, TimeSpan? timeout = null)
        {
            // An attached signature already carries its content, so the signed stream is the whole
            // body and no length parameter is added.
            var req = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.ExtendedVerify)
                .AddBaseVerificationParams(request)
                .Build()
                .WithContent(request.SignedContent);

            return streamSender.SendAsync(
                req,
                successfulMapper: EnigmaSuccessResponseMapper<ExtendedVerifySignatureAndCertificatesResponse>.Instance,
                log: log,
                timeout: timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifySignatureUsingDriveRequest request,
            string sessionId,
            TimeSpan? timeout = null)
        {
            // Nothing is streamed here. The body only names the content and signature URLs, and
            // the session id goes to the factory together with the endpoint path.
            var req = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.ExtendedVerifyDrive, sessionId)
                .SetBody(new VerifySignatureUsingDriveRequestBase
                {
                    ContentUrl = request.ContentUrl,
                    SignatureUrl = request.SignatureUrl
                })
                .AddBaseVerificationParams(request)
                .Build();

            return streamSender.SendAsync(
                req,
                successfulMapper: EnigmaSuccessResponseMapper<ExtendedVerifySignatureAndCertificatesResponse>.Instance,
                log: log,
                timeout: timeout);
        }
    }
}
