/*
 * Builds XML signing requests for enigma/v1.3. Two calls upload an XML document and get back a
 * template with data to sign; the second targets the drive endpoint under a session id and returns
 * a drive-specific response. A third call posts an existing signature for enhancement and returns
 * the raw reply stream. The template calls assemble the same query from the request's thumbprint,
 * validation level, optional element URI and canonicalization method. Every call builds the
 * message through the factory and returns the sender's task with a mapper chosen for its result
 * type.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.Extensions;
using Portal.Common;
using Portal.DataModel.Enigma.Requests.Xml;
using Portal.DataModel.Enigma.Responses;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace Portal.Enigma.Client
{
    [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
    public class EnigmaXmlClient : IEnigmaXmlClient
    {
        private readonly RequestBuilderFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender streamSender;

        internal EnigmaXmlClient(
            RequestBuilderFactory factory,
            IClusterClientRequestSender streamSender,
            ILog log)
        {
            this.factory = factory;
            this.streamSender = streamSender;
            this.log = log;
        }


        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<GetXmlTemplateWithDataForSignResponse>> GetXmlTemplateWithDataForSign(
            XmlTemplateForSignRequest request, TimeSpan? timeout = null)
        {
            // Thumbprint and certificate validation level are always sent, and the level goes as
            // its ToString text.
            var req = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/v1.3/xml/signature/template")
                .AppendToQuery("thumbprint", request.Thumbprint)
                .AppendToQuery("certificateValidationLevel", request.CertificateValidationLevel.ToString());

            // ElementUri is added only when non-empty, so both null and "" leave the parameter out
            // of the query.
            if(!string.IsNullOrEmpty(request.ElementUri))
                req = req.AppendToQuery("elementUri", request.ElementUri);

            if(request.CanonicalizationMethod != default)
                req.AppendToQuery("canonicalizationMethod", request.CanonicalizationMethod.ToString());

            var message = req.Build()
                .WithContent(request.XmlStream);

            return streamSender.SendAsync(
                message,
                successfulMapper: EnigmaSuccessResponseMapper<GetXmlTemplateWithDataForSignResponse>.Instance,
                log: log,
                timeout: timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<GetXmlTemplateWithDataForSignDriveResponse>> GetXmlTemplateWithDataForSignDrive(
            XmlTemplateForSignRequest request, string sessionId, TimeSpan? timeout = null)
        {
            // Same query as the non-drive call, except that the factory also receives the session
            // id. The XML stream is still sent as the body.
            var req = factory.CreateRequestBuilderWithSessionId("POST", "enigma/v1.3/xml/signature/template/drive", sessionId)
                .AppendToQuery("thumbprint", request.Thumbprint)
                .AppendToQuery("certificateValidationLevel", request.CertificateValidationLevel.ToString());

            if(!string.IsNullOrEmpty(request.ElementUri))
                req = req.AppendToQuery("elementUri", request.ElementUri);

            if (request.CanonicalizationMethod != default)
                req.AppendToQuery("canonicalizationMethod", request.CanonicalizationMethod.ToString());

            var message = req.Build()
                .WithContent(request.XmlStream);

            return streamSender.SendAsync(
                message,
                successfulMapper: EnigmaSuccessResponseMapper<GetXmlTemplateWithDataForSignDriveResponse>.Instance,
                log: log,
                timeout: timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public", false)]
        public Task<OperationResult<Stream>> Enhance(XmlEnhanceRequest request, TimeSpan? timeout = null)
        {
            // Enhance adds no query parameters and no session, and the signature stream is the
            // whole body.
            var message = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/v1.3/xml/signature/enhance")
                .Build()
                .WithContent(request.Signature);

            // StreamResponseMapper hands back the reply as a Stream instead of a parsed object, so
            // the caller reads the reply content itself.
            return streamSender.SendAsync(
                message,
                successfulMapper: StreamResponseMapper.Instance,
                log: log,
                timeout: timeout);
        }
    }
}
