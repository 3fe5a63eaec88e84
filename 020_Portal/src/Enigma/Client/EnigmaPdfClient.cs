/*
 * Sends PDF signature verification requests to the enigma/v1.3 PDF endpoints through a
 * cluster-client sender and maps successful replies into PdfVerifyResponse. One overload streams
 * the PDF itself as the request body, with no session. The other, for drive-stored documents,
 * sends only the document URL under a caller-supplied session id. Both add the shared verification
 * parameters and use the same sender, mapper, log and optional timeout.
 */
using System;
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
    public class EnigmaPdfClient : IEnigmaPdfClient
    {
        private readonly RequestBuilderFactory factory;
        private readonly JsonSerializer serializer = new JsonSerializer(true, true);
        private readonly ILog log;
        private readonly IClusterClientRequestSender streamSender;

        /// <summary>
        /// The internal constructor limits creation to this assembly and its friend assemblies. The
        /// three dependencies are stored as given and shared by every call.
        /// </summary>
        internal EnigmaPdfClient(
            RequestBuilderFactory factory,
            IClusterClientRequestSender streamSender,
            ILog log)
        {
            this.factory = factory;
            this.streamSender = streamSender;
            this.log = log;
        }

        public Task<OperationResult<PdfVerifyResponse>> VerifyPdfSignatures(
            PdfVerifyRequest clientRequest,
            TimeSpan? timeout = null)
        {
            var request = factory.CreateRequestBuilderWithoutSessionId(
                    "POST",
                    "enigma/v1.3/pdf/signature/verify")
                .AddBaseVerificationParams(clientRequest)
                .Build()
                .WithContent(clientRequest.PdfStream);

            // The sender's task is returned without await. An exception thrown while building the
            // request therefore reaches the caller directly, not through the task.
            return streamSender.SendAsync(
                request,
                successfulMapper: EnigmaSuccessResponseMapper<PdfVerifyResponse>.Instance,
                log: log,
                timeout: timeout);
        }

        public Task<OperationResult<PdfVerifyResponse>> VerifyPdfSignatures(
            PdfVerifyDriveRequest clientRequest,
            string sessionId,
            TimeSpan? timeout = null)
        {
            var request = factory.CreateRequestBuilderWithSessionId(
                    "POST",
                    "enigma/v1.3/pdf/signature/verify/drive", sessionId)
                .SetBody(new VerifyDocumentDriveRequest
                {
                    DocumentUrl = clientRequest.DocumentUrl
                })
                .AddBaseVerificationParams(clientRequest)
                .Build();

            return streamSender.SendAsync(
                request,
                successfulMapper: EnigmaSuccessResponseMapper<PdfVerifyResponse>.Instance,
                log: log,
                timeout: timeout);
        }
    }
}
