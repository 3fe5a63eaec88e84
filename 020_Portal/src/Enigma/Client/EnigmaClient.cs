/*
 * Wraps a remote cryptography service behind one client. Each public method builds an HTTP request
 * with RequestBuilderFactory, adds query parameters and a stream or JSON body, and passes it to
 * one of three request senders with a retry strategy and a response mapper that turns the reply
 * into an OperationResult. The constructor fixes which sender and path set each operation uses.
 * Calls whose paths come from EnigmaClientPaths go through enigmaPublicStreamSender, the XML
 * operations returning strings go through enigmaDefaultSender, and the rest mostly go through
 * enigmaStreamSender. Convenience overloads turn byte arrays, strings and XmlDocument values into
 * streams and forward to one core overload per operation. Endpoints that need two inputs in one
 * body get in-memory bytes placed in front of the payload, with the prefix length reported in the
 * query string.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Portal.ClientEx.Common;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.Extensions;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Enigma.Requests;
using Portal.DataModel.Enigma.Requests.Xml;
using Portal.DataModel.Enigma.Responses;
using Portal.Enigma.Client.Internal;
using Portal.Enigma.Client.OID;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;
using Vostok.Telemetry.Kontur;
using Vostok.Tracing.Abstractions;

namespace Portal.Enigma.Client
{
        /// <summary>
        /// Serves both IEnigmaClient and IEnigmaXmlClientLegacy. It also exposes four sub-clients
        /// built in the constructor from the same factory and log, so they share this client's
        /// authentication and transport setup.
        /// </summary>
        internal class EnigmaClient : IEnigmaClient, IEnigmaXmlClientLegacy
    {
        
        /// <summary>
        /// Threshold for thumbprints in Encrypt(EncryptRequestBase). With 50 or fewer they go into
        /// one comma-separated "thumbprints" query parameter. With 51 or more they move into the
        /// request body instead.
        /// </summary>
        private const int MaxThumbPrintsInUri = 50;

        /// <summary>
        /// Built with settings.UnderlyingClientSettings converted to a cluster setup rather than
        /// with EnigmaTransportConfig. When UnderlyingClientSettings is null, a null setup is
        /// passed. It carries the XML operations whose replies are mapped to strings.
        /// </summary>
        private readonly IClusterClientRequestSender enigmaDefaultSender;
        private readonly RequestBuilderFactory factory;
        private readonly ILog log;
        /// <summary>
        /// Configured with EnigmaTransportConfig, so response streaming is on, and with the Enigma
        /// response handler. Used by the non-obsolete stream operations, task enqueueing and
        /// polling, and most of the signature verification calls.
        /// </summary>
        private readonly IClusterClientRequestSender enigmaStreamSender;
        /// <summary>
        /// Carries every call whose path comes from enigmaClientPaths. In legacy mode it is the
        /// same instance as enigmaStreamSender; otherwise it is a separate sender over the public
        /// cluster factory.
        /// </summary>
        private readonly IClusterClientRequestSender enigmaPublicStreamSender;
        /// <summary>
        /// Holds the endpoint paths that depend on legacy mode. It is chosen in the constructor
        /// from the same flag that picks enigmaPublicStreamSender, so the path set and the sender
        /// used with it always come from one decision.
        /// </summary>
        private readonly EnigmaClientPaths enigmaClientPaths;
        /// <summary>
        /// One serializer instance turns the InputBody wrappers and the encrypt task into JSON
        /// strings before they are set as request bodies.
        /// </summary>
        private readonly JsonSerializer serializer = new JsonSerializer(true, true);

        /// <summary>
        /// Builds the three senders and the four sub-clients. settings supplies the log, default
        /// timeout, auth provider and optional underlying client setup, and useLegacyEnigma selects
        /// both the public sender and the path set.
        /// </summary>
        internal EnigmaClient(
            ClientSettings settings,
            IClusterClientFactory enigmaClusterClientFactory,
            IClusterClientFactory enigmaPublicClusterClientFactory,
            bool useLegacyEnigma)
        {
            log = settings.VostokLog;
            // Both enigmaStreamSender and enigmaDefaultSender are built over
            // enigmaClusterClientFactory with the Enigma response handler. They differ only in the
            // last argument: the shared streaming setup versus the caller's underlying setup.
            enigmaStreamSender = new ClusterClientRequestSender(enigmaClusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Enigma),
                settings.DefaultTimeout,
                settings.VostokLog,
                EnigmaTransportConfig);
            enigmaDefaultSender = new ClusterClientRequestSender(enigmaClusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Enigma),
                settings.DefaultTimeout,
                settings.VostokLog,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
            // In legacy mode enigmaPublicClusterClientFactory is never used, and every public-path
            // call goes to the same cluster, with the same handler, as enigmaStreamSender.
            enigmaPublicStreamSender = useLegacyEnigma
                ? enigmaStreamSender
                : new ClusterClientRequestSender(enigmaPublicClusterClientFactory,
                    ServiceResponseHandlerFactory.HandlerFor(ServiceType.EnigmaPublic),
                    settings.DefaultTimeout,
                    settings.VostokLog,
                    EnigmaTransportConfig);
            enigmaClientPaths = new EnigmaClientPaths(useLegacyEnigma);
            // Every request in this class and in the sub-clients comes from this one factory, so
            // the AuthProvider from settings is applied to all of them.
            factory = new RequestBuilderFactory(settings.AuthProvider);

            // Cades and Verification get the public sender and the mode-dependent paths. Pdf and
            // Xml, built just below, get only enigmaStreamSender.
            Cades = new EnigmaCadesClient(factory, log, enigmaPublicStreamSender, enigmaClientPaths);
            Verification = new EnigmaVerificationClient(factory, log, enigmaPublicStreamSender, enigmaClientPaths);
            Pdf = new EnigmaPdfClient(factory, enigmaStreamSender, log);
            Xml = new EnigmaXmlClient(factory, enigmaStreamSender, log);
        }

        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        public IEnigmaCadesClient Cades { get; internal set; }
        
        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        public IEnigmaVerificationClient Verification { get; internal set; }
        
        public IEnigmaPdfClient Pdf { get; internal set; }
        
        public IEnigmaXmlClient Xml { get; internal set; }

        
        /// <summary>
        /// Sends the encrypted payload as the raw request body and returns the decrypted data as a
        /// stream. The stream comes through StreamResponseMapper on the streaming sender.
        /// </summary>
        public Task<OperationResult<Stream>> Decrypt(
            DecryptRequestBase decryptRequest,
            TimeSpan? timeout = null)
        {
            var content = decryptRequest.GetStreamContent();
            // A request whose GetStreamContent returns null is rejected before any request is
            // built or sent.
            if (content == null) throw new ArgumentException("contentStream");

            // With API_VERSION set to "v1.3/", the path here becomes "enigma/v1.3/decrypt".
            var request = factory
                .CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "decrypt")
                .Build().WithContent(content);

            return enigmaStreamSender.SendAsync<Stream>(request,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> Encrypt(EncryptRequestBase encryptRequest, TimeSpan? timeout = null)
        {
            // The local content variable may be replaced below by wrappers that put certificate or
            // thumbprint bytes in front of it.
            var content = encryptRequest.GetStreamContent();
            if (content == null) throw new ArgumentException("contentStream");

            // zip, algorithmOid and zipEntryName always go into the query. The thumbprint and
            // certificate lists below go either into the query or in front of the body.
            var builder = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.Encrypt)
                .AppendToQuery("zip", encryptRequest.Zip)
                .AppendToQuery("algorithmOid", encryptRequest.AlgorithmOid)
                .AppendToQuery("zipEntryName", encryptRequest.ZipEntryName);
            
            // A null or empty thumbprint list adds nothing at all, neither a query parameter nor a
            // body prefix.
            if (encryptRequest.CertificateThumbprints != null && encryptRequest.CertificateThumbprints.Count > 0)
            {
                // Example: 51 thumbprints of 40 ASCII characters each join into 51*40+50 = 2090
                // bytes. ThumbprintsLength is then 2090, and the body starts with those bytes
                // followed by the original content.
                if (encryptRequest.CertificateThumbprints.Count > MaxThumbPrintsInUri)
                {
                    var thumbprintBytes = Encoding.UTF8.GetBytes(string.Join(",", encryptRequest.CertificateThumbprints));
                    builder.AppendToQuery("ThumbprintsLength", thumbprintBytes.Length);
                    // The thumbprint bytes are passed first and the payload second, so the
                    // ThumbprintsLength value marks where the list ends inside the body.
                    content = new StreamUnion(new MemoryStream(thumbprintBytes), content);
                }
                else
                {                    
                    builder = builder.AppendToQuery("thumbprints", string.Join(",", encryptRequest.CertificateThumbprints));
                }
            }

            // Certificates never go into the query. Each certificate's bytes are Base64-encoded,
            // the strings are joined with commas, and the result is placed in front of the body
            // built so far.
            if (encryptRequest.CertificateContents != null && encryptRequest.CertificateContents.Count > 0)
            {
                // Example: two 3-byte certificates become two 4-character Base64 strings,
                // "xxxx,yyyy". That is 9 UTF-8 bytes, so CertificatesLength is 9.
                var certBytes = Encoding.UTF8.GetBytes(string.Join(",", encryptRequest.CertificateContents.Select(Convert.ToBase64String)));
                builder.AppendToQuery("CertificatesLength", certBytes.Length);
                // This wraps whatever content already holds. When both lists are large enough to
                // go into the body, the order is certificate bytes, then thumbprint bytes, then
                // the payload.
                content = new StreamUnion(new MemoryStream(certBytes), content);
            }

            var request = builder.Build().WithContent(content);
            // Sent through enigmaPublicStreamSender, since the path came from enigmaClientPaths.
            return enigmaPublicStreamSender.SendAsync<Stream>(request,
                    RequestStrategy.Sequential1,
                    StreamResponseMapper.Instance,
                    log,
                    timeout);
        }
        
        /// <summary>
        /// Reads the state of an enqueued task by its id, sent as the taskId query parameter, and
        /// maps the reply to a CryptTaskState.
        /// </summary>
        public Task<OperationResult<CryptTaskState>> GetTaskState(GetTaskRequest getTaskRequest,
            TimeSpan? timeout = null)
        {
            var request = factory
                .CreateRequestBuilderWithSessionId("GET", "enigma/" + API_VERSION + "tasks")
                .AppendToQuery("taskId", getTaskRequest.TaskId)
                .Build();

            // Uses RequestStrategy.Forking3, where the enqueue calls in this class use
            // Sequential1.
            return enigmaStreamSender.SendAsync<CryptTaskState>(request,
                RequestStrategy.Forking3,
                EnigmaSuccessResponseMapper<CryptTaskState>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Enqueues an encryption task rather than encrypting inline. The task description is
        /// serialized as the JSON body, zip options go into the query, and the reply is mapped to
        /// an EncryptTaskResponse.
        /// </summary>
        public Task<OperationResult<EncryptTaskResponse>> Encrypt(
            EncryptTaskRequest encryptTaskRequest,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var body = serializer.Serialize(encryptTaskRequest.Task);
            // The optional sessionId is passed straight to CreateRequestBuilderWithSessionId.
            // Content-Type is set to JSON explicitly because the body is an already serialized
            // string.
            var request = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "encrypt/enqueue", sessionId)
                .SetBody(body)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .AppendToQuery("zip", encryptTaskRequest.Zip)
                .AppendToQuery("zipEntryName", encryptTaskRequest.ZipEntryName)
                .Build();

            return enigmaStreamSender.SendAsync<EncryptTaskResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<EncryptTaskResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Enqueues decryption of data referenced by InputUri. Only that URI is sent, wrapped in an
        /// InputBody and serialized as JSON.
        /// </summary>
        public Task<OperationResult<DecryptTaskResponse>> Decrypt(
            DecryptTaskRequest decryptTaskRequest,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var body = serializer.Serialize(new InputBody<string>(decryptTaskRequest.InputUri));
            var request = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "decrypt/enqueue", sessionId)
                .SetBody(body)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .Build();

            return enigmaStreamSender.SendAsync<DecryptTaskResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<DecryptTaskResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Core of the Sign overloads. Thumbprint, include options, attached flag and validation
        /// level go into the query, and the content stream is the raw body. The builder carries no
        /// session id.
        /// </summary>
        public Task<OperationResult<Stream>> Sign(SignRequest request, TimeSpan? timeout = null)
        {
                var streamClusteredResponse = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "sign")
                .AppendToQuery("Thumbprint", request.Thumbprint)
                .AppendToQuery("IncludeOptions", request.IncludeOptions)
                .AppendToQuery("IsAttached", request.IsAttached)
                .AppendToQuery("CertificateValidationLevel", request.CertificateValidationLevel)
                .Build()
                .WithContent(request.Content);
            return enigmaStreamSender.SendAsync<Stream>(streamClusteredResponse,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Stream overload without include options; it defaults them to
        /// X509IncludeOption.ExcludeRoot.
        /// </summary>
        public Task<OperationResult<Stream>> Sign(string thumbprint, Stream content, bool isAttached = false, TimeSpan? timeout = null)
        {
            return Sign(thumbprint, content, X509IncludeOption.ExcludeRoot, isAttached, timeout);
        }

        /// <summary>
        /// Byte-array overloads wrap the array in a MemoryStream and then follow the same path as
        /// stream input.
        /// </summary>
        public Task<OperationResult<Stream>> Sign(string thumbprint, byte[] content, bool isAttached = false, TimeSpan? timeout = null)
        {
            return Sign(thumbprint, new MemoryStream(content), isAttached, timeout);
        }

        public Task<OperationResult<Stream>> Sign(string thumbprint, byte[] content, X509IncludeOption includeOptions, bool isAttached = false, TimeSpan? timeout = null)
        {
            return Sign(thumbprint, new MemoryStream(content), includeOptions, isAttached, timeout);
        }

        /// <summary>
        /// The SignRequest built here never sets CertificateValidationLevel, so every overload that
        /// ends here sends that property's default value.
        /// </summary>
        public Task<OperationResult<Stream>> Sign(string thumbprint, Stream content, X509IncludeOption includeOptions, bool isAttached = false, TimeSpan? timeout = null)
        {
            return Sign(
                new SignRequest() { Content = content, Thumbprint = thumbprint, IncludeOptions = includeOptions, IsAttached = isAttached },
                timeout);
        }

        /// <summary>
        /// Signs raw content. Thumbprint and CertificateValidationLevel are always sent.
        /// HashAlgorithmIdentifier is appended only when it is not null; otherwise the parameter is
        /// left out of the query entirely.
        /// </summary>
        public Task<OperationResult<RawSignResponse>> RawSign(RawSignRequest request, TimeSpan? timeout = null)
        {
            var requestBuilder = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "rawsign")
                .AppendToQuery("Thumbprint", request.Thumbprint)
                .AppendToQuery("CertificateValidationLevel", request.CertificateValidationLevel);

            if (request.HashAlgorithmIdentifier != null)
                requestBuilder.AppendToQuery("HashAlgorithmIdentifier", request.HashAlgorithmIdentifier);

            var content = requestBuilder.Build().WithContent(request.Content);

            return enigmaStreamSender.SendAsync<RawSignResponse>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<RawSignResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// The whole RawSignHashRequest object is handed to SetBody, so unlike RawSign nothing goes
        /// into the query. Like GetTaskState, it uses Forking3.
        /// </summary>
        public Task<OperationResult<RawSignHashResponse>> RawSignHash(RawSignHashRequest request, TimeSpan? timeout = null)
        {
            var content = factory.CreateRequestBuilderWithoutSessionId("POST" , "enigma/" + API_VERSION + "rawsign/hash")
                .SetBody(request)
                .Build();

            return enigmaStreamSender.SendAsync<RawSignHashResponse>(content,
                RequestStrategy.Forking3,
                EnigmaSuccessResponseMapper<RawSignHashResponse>.Instance,
                log,
                timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifySignatureResponse>> RawVerify(RawVerifyRequest request, TimeSpan? timeout = null)
        {
            // signature, reverse and hashAlgorithmIdentifier always go into the query. The signed
            // content travels as the body.
            var requestBuilder = factory.CreateRequestBuilderWithoutSessionId("POST" , enigmaClientPaths.RawVerify)
                .AppendToQuery("signature", request.SignatureBase64)
                .AppendToQuery("reverse", request.Reverse)
                .AppendToQuery("hashAlgorithmIdentifier", request.HashAlgorithmIdentifier);
            
            // A supplied certificate takes precedence: it is sent Base64-encoded and Thumbprint is
            // not sent. The thumbprint is used only when Certificate is null.
            if (request.Certificate != null)
                requestBuilder.AppendToQuery("certificate", Convert.ToBase64String(request.Certificate));
            else
                requestBuilder.AppendToQuery("thumbprint", request.Thumbprint);

            var content = requestBuilder.Build().WithContent(request.Content);

            return enigmaPublicStreamSender.SendAsync<VerifySignatureResponse>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<VerifySignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Uploads a signature as the raw body to a mode-dependent path and maps the reply to the
        /// certificate data found in it.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<GetCertificateFromSignatureResponse>> GetCertificateFromSignature(
            Stream signature, TimeSpan? timeout = null)
        {
            var content = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.GetCertFromSignature)
                .Build().WithContent(signature);
            
            return enigmaPublicStreamSender.SendAsync<GetCertificateFromSignatureResponse>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<GetCertificateFromSignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Drive variant: instead of uploading the signature, it sends only the URL wrapped in a
        /// JSON InputBody. It uses the session-aware builder so the optional sessionId reaches the
        /// request.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<GetCertificateFromSignatureResponse>> GetCertificateFromSignature(
            string driveUrl,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var json = serializer.Serialize(new InputBody<string>(driveUrl));
            var content = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.GetCertFromSignatureDrive, sessionId)
                .SetBody(json)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .Build();

            return enigmaPublicStreamSender.SendAsync<GetCertificateFromSignatureResponse>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<GetCertificateFromSignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Uploads an enveloped CMS as the body. The reply is an array, one entry per result the
        /// service returns.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CertificatesFromEnvelopedCms[]>> GetCertificateFromEnvelopedCms(
            Stream envelopedCms, TimeSpan? timeout = null)
        {
            var content = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.GetCertFromEnvelopedCms)
                .Build().WithContent(envelopedCms);
            
            return enigmaPublicStreamSender.SendAsync<CertificatesFromEnvelopedCms[]>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CertificatesFromEnvelopedCms[]>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Drive variant of the enveloped CMS lookup: same JSON InputBody pattern and sessionId
        /// handling as the other drive URL methods.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<CertificatesFromEnvelopedCms[]>> GetCertificateFromEnvelopedCms(
            string driveUrl,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var body = serializer.Serialize(new InputBody<string>(driveUrl));
            var content = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.GetCertFromEnvelopedCmsDrive, sessionId)
                .SetBody(body)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .Build();
            
            return enigmaPublicStreamSender.SendAsync<CertificatesFromEnvelopedCms[]>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<CertificatesFromEnvelopedCms[]>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Sends a signed CMS as the body and returns the detached content as a stream.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> GetDetachedContentFromCms(Stream signedCms,
            TimeSpan? timeout = null)
        {
            var content = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.GetContentFromSignature)
                .Build().WithContent(signedCms);
            
            return enigmaPublicStreamSender.SendAsync<Stream>(content,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout);
        }
        
        /// <summary>
        /// Drive variant: the reply is still streamed back, but the input is only a URL in a JSON
        /// body.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> GetDetachedContentFromDriveCms(
            string driveUrl, 
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var body = serializer.Serialize(new InputBody<string>(driveUrl));
            var content = factory.CreateRequestBuilderWithSessionId("POST", enigmaClientPaths.GetContentFromSignatureDrive, sessionId)
                .SetBody(body)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .Build();
            
            return enigmaPublicStreamSender.SendAsync<Stream>(content,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Wraps both arrays in memory streams and forwards to the stream overload, which checks
        /// and reads them.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> CreateAttachedSignature(byte[] signature, byte[] content, TimeSpan? timeout = null)
        {
            return CreateAttachedSignature(new MemoryStream(signature), new MemoryStream(content), timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public async Task<OperationResult<Stream>> CreateAttachedSignature(Stream signature, Stream content,
            TimeSpan? timeout = null)
        {
            // Both streams are checked for null before anything is read, so bad arguments fail
            // without touching either stream.
            if (content == null) throw new ArgumentException(nameof(content));
            if (signature == null) throw new ArgumentException(nameof(signature));

            // The signature is read fully into memory because its length must be known for
            // SignatureLength before the body is assembled. An empty signature is rejected right
            // after.
            var signatureBytes = await signature.ReadContentAsync().ConfigureAwait(false);
                if (signatureBytes.Length == 0) throw new ArgumentException(nameof(signatureBytes));

            // Body layout is signature bytes first, then the content stream. Example: a 1200-byte
            // signature gives SignatureLength=1200, and the service reads the first 1200 bytes as
            // the signature.
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.AttachContentToSignature)
                .AppendToQuery("SignatureLength", signatureBytes.Length)
                .Build()
                .WithContent(
                    new StreamUnion(
                        new MemoryStream(signatureBytes),
                        content));

            return await enigmaPublicStreamSender.SendAsync<Stream>(request,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends an attached signature as the body to the mode-dependent RemoveContentFromSignature
        /// path and streams back the result.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public async Task<OperationResult<Stream>> CreateDetachedSignature(Stream signature, TimeSpan? timeout = null)
        {
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.RemoveContentFromSignature)
                .Build()
                .WithContent(signature);

            return await enigmaPublicStreamSender.SendAsync<Stream>(request,
                RequestStrategy.Sequential1,
                StreamResponseMapper.Instance,
                log,
                timeout).ConfigureAwait(false);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<Stream>> CreateDetachedSignature(byte[] signature, TimeSpan? timeout = null)
        {
            // Wraps the array in a MemoryStream and forwards to the stream overload.
            return CreateDetachedSignature(new MemoryStream(signature), timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ComputeHashResponse>> ComputeHash(Stream content,
            OID.HashAlgorithm algorithmType, TimeSpan? timeout = null)
        {
            // Converts the enum to its OID string with ToOid, then forwards to the string
            // overload.
            return ComputeHash(content, algorithmType.ToOid(), timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ComputeHashResponse>> ComputeHash(Stream content, string algorithmId,
            TimeSpan? timeout = null)
        {
            // The algorithm identifier goes into the "oid" query parameter and the data to hash is
            // the body. The reply is mapped to a ComputeHashResponse.
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.Hash)
                .AppendToQuery("oid", algorithmId)
                .Build()
                .WithContent(content);

            return enigmaPublicStreamSender.SendAsync<ComputeHashResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<ComputeHashResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Serializes the document with GetXmlStream(XmlDocument) and forwards to the Stream
        /// overload.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        public Task<OperationResult<string>> EncryptXml(XmlDocument xmlDocument, string certificateThumbprint,
            TimeSpan? timeout = null) => 
                EncryptXml(GetXmlStream(xmlDocument), certificateThumbprint, timeout);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        public Task<OperationResult<string>> EncryptXml(Stream xmlStream, string certificateThumbprint,
            TimeSpan? timeout = null)
        {
            // The certificate thumbprint goes into the query and the XML stream is the body. The
            // encrypted XML comes back as a string through EnigmaRawContentResponseMapper on
            // enigmaDefaultSender.
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "xml/encrypt")
                .AppendToQuery("thumbprint", certificateThumbprint)
                .Build()
                .WithContent(xmlStream);


            return enigmaDefaultSender.SendAsync<string>(request,
                RequestStrategy.Sequential1,
                EnigmaRawContentResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// String input is turned into bytes using the encoding named in its own XML declaration;
        /// see GetXmlStream(string).
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        public Task<OperationResult<string>> EncryptXml(string xmlString, string certificateThumbprint,
            TimeSpan? timeout = null) => 
                EncryptXml(GetXmlStream(xmlString), certificateThumbprint, timeout);

        /// <summary>
        /// Saves the document to a rewound MemoryStream and forwards it to the Stream overload.
        /// </summary>
        public Task<OperationResult<string>> DecryptXml(XmlDocument encryptedXml,
            TimeSpan? timeout = null) => 
                DecryptXml(GetXmlStream(encryptedXml), timeout);

        public Task<OperationResult<string>> DecryptXml(Stream encryptedXml,
            TimeSpan? timeout = null)
        {
            // Decrypts XML sent as the body, with no query parameters, and returns the decrypted
            // XML as a string.
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "xml/decrypt")
                .Build()
                .WithContent(encryptedXml);
            return enigmaDefaultSender.SendAsync<string>(request,
                Strategy.Sequential1, 
                EnigmaRawContentResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Encodes the string with GetXmlStream(string), so the byte encoding follows the string's
        /// XML declaration.
        /// </summary>
        [Obsolete("Use DecryptXml(Stream ...) or DecryptXml(XmlDocument ...) instead")]
        public Task<OperationResult<string>> DecryptXml(string encryptedXmlString, TimeSpan? timeout = null) =>  
            DecryptXml(GetXmlStream(encryptedXmlString), timeout);
        
        /// <summary>
        /// Builds the XML signing request. thumbprint and certificateValidationLevel are always
        /// sent, the latter as its enum name. Every other option is added only when it carries a
        /// value.
        /// </summary>
        public Task<OperationResult<string>> SignXml(SignXmlRequest request, TimeSpan? timeout = null)
        {
            var requestBuilder = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "xml/sign")
                .AppendToQuery("thumbprint", request.Thumbprint)
                .AppendToQuery("certificateValidationLevel", request.CertificateValidationLevel.ToString());
            // Example: an empty ElementUri adds nothing, while "#data" adds elementUri=#data. The
            // same null-or-empty test applies to the digest and signature methods.
            if (!string.IsNullOrEmpty(request.ElementUri))
                requestBuilder = requestBuilder.AppendToQuery("elementUri", request.ElementUri);
            if (!string.IsNullOrEmpty(request.DigestMethod))
                requestBuilder = requestBuilder.AppendToQuery("digestMethod", request.DigestMethod);
            if (!string.IsNullOrEmpty(request.SignatureMethod))
                requestBuilder = requestBuilder.AppendToQuery("signatureMethod", request.SignatureMethod);
            // CanonicalizationMethod.None acts as "not specified" and is never sent. Any other
            // value is sent as its enum name.
            if (request.CanonicalizationMethod != CanonicalizationMethod.None)
                requestBuilder.AppendToQuery("canonicalizationMethod", request.CanonicalizationMethod.ToString());

            // The XML travels as the raw body and the signed XML is returned as a string via
            // enigmaDefaultSender.
            var httpRequest = requestBuilder.Build().WithContent(request.XmlStream);
            return enigmaDefaultSender.SendAsync<string>(httpRequest,
                RequestStrategy.Sequential1,
                EnigmaRawContentResponseMapper.Instance,
                log,
                timeout);
        }
        
        /// <summary>
        /// Convenience overload. The SignXmlRequest it builds never sets DigestMethod or
        /// SignatureMethod, so callers on this path cannot send either option.
        /// </summary>
        public Task<OperationResult<string>> SignXml(Stream xmlStream,
            string thumbprint,
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null)
        {
            var request = new SignXmlRequest
            {
                XmlStream = xmlStream,
                Thumbprint = thumbprint,
                ElementUri = elementUri,
                CanonicalizationMethod = canonicalizationMethod
            };

            return SignXml(request, timeout);
        }

        /// <summary>
        /// Byte-array input is wrapped as-is, so its encoding is whatever the caller produced.
        /// </summary>
        public Task<OperationResult<string>> SignXml(byte[] xmlBytes,
            string thumbprint, 
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null) =>
                SignXml(new MemoryStream(xmlBytes), thumbprint, elementUri, canonicalizationMethod, timeout);

        /// <summary>
        /// The document is saved to a stream by GetXmlStream before signing.
        /// </summary>
        public Task<OperationResult<string>> SignXml(XmlDocument xmlDocument,
            string thumbprint, 
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null) =>
                SignXml(GetXmlStream(xmlDocument), thumbprint, elementUri, canonicalizationMethod, timeout);

        /// <summary>
        /// The string is encoded per its XML declaration before signing.
        /// </summary>
        [Obsolete("Use SignXml(Stream ...) or SignXml(XmlDocument ...) or SignXml(byte[]...) instead")]
        public Task<OperationResult<string>> SignXml(string xmlString,
            string thumbprint, 
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null) =>
                SignXml(GetXmlStream(xmlString), thumbprint, elementUri, canonicalizationMethod, timeout);

        /// <summary>
        /// Serializes the document and forwards to the Stream overload.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(XmlDocument xmlDocument, TimeSpan? timeout = null) => 
            VerifyXmlSignature(GetXmlStream(xmlDocument), timeout);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(Stream xmlStream, TimeSpan? timeout = null)
        {
            // Uploads the XML as the body to a mode-dependent path through
            // enigmaPublicStreamSender.
            var request = factory.CreateRequestBuilderWithoutSessionId("POST", enigmaClientPaths.XmlSignatureVerify)
                .Build()
                .WithContent(xmlStream);
            return enigmaPublicStreamSender.SendAsync<VerifyXmlSignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<VerifyXmlSignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// The drive variant differs from the Stream one in four ways: it uses enigmaStreamSender,
        /// a fixed path built from API_VERSION, RequestStrategy.Sequential2, and the request object
        /// itself as the body.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(VerifyXmlSignatureUsingDriveRequest request,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var content = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "xml/signature/verify/drive", sessionId)
                .SetBody(request)
                .Build();

            return enigmaStreamSender.SendAsync<VerifyXmlSignatureResponse>(content,
                RequestStrategy.Sequential2,
                EnigmaSuccessResponseMapper<VerifyXmlSignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Encodes the string per its XML declaration and forwards to the Stream overload.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(string xmlString, TimeSpan? timeout = null) => 
            VerifyXmlSignature(GetXmlStream(xmlString), timeout);

        /// <summary>
        /// Delegates to the Xml sub-client through the property, so replacing Xml through its
        /// internal setter also changes what this method does.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<GetXmlTemplateWithDataForSignResponse>> GetXmlTemplateWithDataForSign(Stream xml, 
            string thumbprint, 
            string elementUri = "", 
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null)
        {
            return Xml.GetXmlTemplateWithDataForSign(new XmlTemplateForSignRequest
            {
                XmlStream = xml,
                Thumbprint = thumbprint,
                ElementUri = elementUri,
                CanonicalizationMethod = canonicalizationMethod
            }, timeout);
        }


        /// <summary>
        /// The sub-client call takes sessionId before timeout, the reverse of this method's own
        /// parameter order.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<GetXmlTemplateWithDataForSignDriveResponse>> GetXmlTemplateWithDataForSignDrive(Stream xml,
            string thumbprint,
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            return Xml.GetXmlTemplateWithDataForSignDrive(new XmlTemplateForSignRequest
            {
                XmlStream = xml,
                Thumbprint = thumbprint,
                ElementUri = elementUri,
                CanonicalizationMethod = canonicalizationMethod
            }, sessionId, timeout);
        }

        /// <summary>
        /// The signature value travels in the query as signatureValueBase64 while the XML template
        /// is the body. The completed XML is returned as a string.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<string>> AddXmlSignatureValue(Stream xml, string signatureValue, 
            TimeSpan? timeout = null)
        {
            var requestBuilder = factory.CreateRequestBuilderWithoutSessionId("POST", "enigma/" + API_VERSION + "xml/signature/addsignaturevalue/content")
                .AppendToQuery("signatureValueBase64", signatureValue);
            
            var request = requestBuilder.Build().WithContent(xml);
            
            return enigmaDefaultSender.SendAsync<string>(request,
                RequestStrategy.Sequential1,
                EnigmaRawContentResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// URI variant: both the template URI and the signature value go into one JSON InputBody,
        /// and the call uses Sequential2 rather than Sequential1.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<string>> AddXmlSignatureValue(string xmlTemplateUri, string signatureValue, 
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var body = serializer.Serialize(new InputBody<string, string>(xmlTemplateUri, signatureValue));
            var request = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "xml/signature/addsignaturevalue", sessionId)
                .SetBody(body)
                .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                .Build();

            return enigmaDefaultSender.SendAsync<string>(request,
                RequestStrategy.Sequential2,
                EnigmaRawContentResponseMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Copies the byte-array request into a streams request by wrapping content and signature
        /// in memory streams. It then forwards to the overload that builds the length-prefixed
        /// body.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifySignatureResponse>> VerifySignature(VerifySignatureRequest verifySignatureRequest,
            TimeSpan? timeout = null)
        {
            return VerifySignature(new VerifySignatureWithStreamsRequest
            {
                Content = new MemoryStream(verifySignatureRequest.Content),
                Signature = new MemoryStream(verifySignatureRequest.Signature),
                Thumbprint = verifySignatureRequest.Thumbprint
            }, timeout);
        }

        /// <summary>
        /// Wraps the attached signed content and forwards it with the same thumbprint.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifySignatureResponse>> VerifySignature(
            VerifyAttachedSignatureRequest verifySignatureRequest,
            TimeSpan? timeout = null)
        {
            return VerifySignature(new VerifyAttachedSignatureWithStreamRequest
            {
                SignedContent = new MemoryStream(verifySignatureRequest.SignedContent),
                Thumbprint = verifySignatureRequest.Thumbprint
            }, timeout);
        }

        /// <summary>
        /// Verifies a detached signature. The signature is read fully into memory so its length can
        /// go into SignatureLength.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public async Task<OperationResult<VerifySignatureResponse>> VerifySignature(
            VerifySignatureWithStreamsRequest verifySignatureRequest,
            TimeSpan? timeout = null)
        {
            var signatureContent = await verifySignatureRequest.Signature.ReadContentAsync().ConfigureAwait(false);
            // Same body layout as CreateAttachedSignature: signature bytes first, then the
            // original content. The Thumbprint query parameter is sent as well.
            var request = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "verifysignature/content")
                .AppendToQuery("SignatureLength", signatureContent.Length)
                .AppendToQuery("Thumbprint", verifySignatureRequest.Thumbprint)
                .Build()
                .WithContent(
                    new StreamUnion(
                        new MemoryStream(signatureContent),
                        verifySignatureRequest.Content));

            return await enigmaStreamSender.SendAsync<VerifySignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<VerifySignatureResponse>.Instance,
                log,
                timeout).ConfigureAwait(false);
        }

        /// <summary>
        /// Attached variant: no SignatureLength is sent, and the body is the signed content alone.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifySignatureResponse>> VerifySignature(
            VerifyAttachedSignatureWithStreamRequest verifySignatureRequest,
            TimeSpan? timeout = null)
        {
            var request = factory.CreateRequestBuilderWithSessionId("POST", "enigma/" + API_VERSION + "verifysignature/content")
                .AppendToQuery("Thumbprint", verifySignatureRequest.Thumbprint)
                .Build()
                .WithContent(verifySignatureRequest.SignedContent);

            return enigmaStreamSender.SendAsync<VerifySignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<VerifySignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Drive variant: the request object, carrying the references to the content and signature,
        /// is set directly as the body.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<VerifySignatureResponse>> VerifyUsingDriveSignature(
            VerifySignatureUsingDriveRequest verifySignatureUsingDriveRequest,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            var content = factory.CreateRequestBuilderWithSessionId("POST" , "enigma/" + API_VERSION + "verifysignature", sessionId)
                .SetBody(verifySignatureUsingDriveRequest)
                .Build();

            return enigmaStreamSender.SendAsync<VerifySignatureResponse>(content,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<VerifySignatureResponse>.Instance,
                log,
                timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(
            byte[] signature,
            byte[] content,
            TimeSpan? timeout = null)
        {
            // Wraps both arrays in memory streams and forwards to the stream overload.
            return ExtendedVerifySignature(new MemoryStream(signature), new MemoryStream(content),
                timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public async Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(
            Stream signature,
            Stream content,
            TimeSpan? timeout = null)
        {
            // The path is written as "enigma/v1.2/..." and does not use API_VERSION, so changing
            // API_VERSION leaves the extended verification calls unchanged.
            var signatureContent = await signature.ReadContentAsync().ConfigureAwait(false);
            var request = 
                factory.CreateRequestBuilderWithSessionId("POST", "enigma/v1.2/verifysignature/extended/content")
                .AppendToQuery("SignatureLength", signatureContent.Length)
                .Build()
                .WithContent(
                    new StreamUnion(
                        new MemoryStream(signatureContent),
                        content));

            return await enigmaStreamSender.SendAsync<ExtendedVerifySignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<ExtendedVerifySignatureResponse>.Instance,
                log,
                timeout).ConfigureAwait(false);
        }
        
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(
            byte[] signedContent,
            TimeSpan? timeout = null)
        {
            // Wraps the signed content and forwards to the single-stream overload.
            return ExtendedVerifySignature(new MemoryStream(signedContent), timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(
            Stream signedContent,
            TimeSpan? timeout = null)
        {
            // Single-stream overload: no SignatureLength, so the body is the signed content alone,
            // sent to the same fixed v1.2 path.
            var request = factory.CreateRequestBuilderWithSessionId("POST" , "enigma/v1.2/verifysignature/extended/content")
                .Build()
                .WithContent(signedContent);

            return enigmaStreamSender.SendAsync<ExtendedVerifySignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<ExtendedVerifySignatureResponse>.Instance,
                log,
                timeout);
        }

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        public Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifyUsingDriveSignature(
            string contentUrl,
            string signatureUrl,
            TimeSpan? timeout = null,
            string? sessionId = null)
        {
            // Packs the two URLs into a VerifySignatureUsingDriveRequestBase, which SetBody then
            // serializes as the request body.
            var verifySignatureUsingDriveContentRequest = new VerifySignatureUsingDriveRequestBase
            {
                ContentUrl = contentUrl,
                SignatureUrl = signatureUrl
            };

            var request = 
                factory.CreateRequestBuilderWithSessionId("POST" , "enigma/v1.2/verifysignature/extended", sessionId)
                .SetBody(verifySignatureUsingDriveContentRequest)
                .Build();

            return enigmaStreamSender.SendAsync<ExtendedVerifySignatureResponse>(request,
                RequestStrategy.Sequential1,
                EnigmaSuccessResponseMapper<ExtendedVerifySignatureResponse>.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Ends with a slash so that "enigma/" + API_VERSION + "tasks" yields "enigma/v1.3/tasks".
        /// Every path built this way moves together when the value changes.
        /// </summary>
        internal static readonly string API_VERSION = "v1.3/";
        
        /// <summary>
        /// One static setup is shared by enigmaStreamSender and, outside legacy mode, the separate
        /// public sender. Response streaming is enabled for every request, so Stream results can be
        /// read from the response as it arrives.
        /// </summary>
        private static readonly ClusterClientSetup EnigmaTransportConfig = new ClusterClientSetup(config =>
        {
            config.SetupUniversalTransport(
                new UniversalTransportSettings
                {
                    UseResponseStreaming = _ => true
                });

            // Distributed tracing is configured here, with a null argument.
            config.SetupDistributedKonturTracing(null);
        });
        
        /// <summary>
        /// Reads only the first node of the string and returns the encoding named in its
        /// declaration. With no encoding attribute, or on any exception such as malformed XML or a
        /// name the runtime cannot resolve, it falls back to UTF-8.
        /// </summary>
        internal static Encoding GetXmlEncoding(string xmlString)
        {
            try
            {
                using (var sReader = new StringReader(xmlString))
                {
                    // Fragment conformance lets the reader accept text that is not a single
                    // well-formed document.
                    var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                    var xReader = XmlReader.Create(sReader, settings);
                    // Example: for <?xml version="1.0" encoding="utf-16"?><a/> the first Read
                    // lands on the declaration, GetAttribute returns "utf-16", and the UTF-16
                    // encoding is returned.
                    xReader.Read();
                    var encoding = xReader.GetAttribute("encoding");
                    if (encoding != null)
                        return Encoding.GetEncoding(encoding);
                }
            }
            catch (Exception)
            {
                // If parsing of the xmlDocument fails, then we should continue processing
            }

            return Encoding.UTF8;
        }

        /// <summary>
        /// Encodes the string with the encoding from its own declaration so the bytes sent agree
        /// with it. Encoding a document that declares utf-16 as UTF-8 would make its bytes disagree
        /// with its declaration.
        /// </summary>
        internal static MemoryStream GetXmlStream(string xmlString)
        {
            var encoding = GetXmlEncoding(xmlString);
            return new MemoryStream(encoding.GetBytes(xmlString));
        }

        /// <summary>
        /// XmlDocument.Save writes the whole document, declaration included, into a fresh memory
        /// stream.
        /// </summary>
        internal static MemoryStream GetXmlStream(XmlDocument xmlDocument)
        {
            var stream = new MemoryStream();
            xmlDocument.Save(stream);
            // Rewinds after saving. Without this the request would read from the end of the stream
            // and send an empty body.
            stream.Position = 0;
            return stream;
        }
    }
}
