/*
 * Declares the client contract for the Enigma cryptography service: signing, encryption,
 * decryption, signature verification, hashing, CMS helpers, XML signing and PDF signature checks.
 * IEnigmaClient is the entry point. It inherits every XML operation from IEnigmaXmlClientLegacy
 * and exposes the Cades, Verification, Pdf and Xml sub-clients as properties. Every method is
 * asynchronous, returns an OperationResult wrapper and takes an optional timeout that is null when
 * omitted. The task and drive methods also take a sessionId, which is optional in most cases and
 * required in the sub-client drive methods. Many members carry Obsolete messages pointing callers
 * to Enigma.Public.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml;
using Portal.Common;
using Portal.DataModel.Enigma.Requests;
using Portal.DataModel.Enigma.Requests.Xml;
using Portal.DataModel.Enigma.Responses;

namespace Portal.Enigma.Client
{
    /// <summary>
    /// Because it extends IEnigmaXmlClientLegacy, any IEnigmaClient also carries the EncryptXml,
    /// DecryptXml, SignXml and VerifyXmlSignature overloads, so callers can reach them through this
    /// interface without the Xml property.
    /// </summary>
    public interface IEnigmaClient : IEnigmaXmlClientLegacy
    {
        /// <summary>
        /// The Russian message says support for this client in Enigma has ended and names
        /// Enigma.Public as the replacement. The attribute sets no error flag, so existing uses
        /// still compile.
        /// </summary>
        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        IEnigmaCadesClient Cades { get; }

        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        IEnigmaVerificationClient Verification { get; }

        /// <summary>
        /// Pdf is the only sub-client property here without an Obsolete mark. It exposes the PDF
        /// signature checks of IEnigmaPdfClient.
        /// </summary>
        IEnigmaPdfClient Pdf { get; }

        /// <summary>
        /// The Xml sub-client, itself marked obsolete, holds the request-object template and
        /// Enhance operations. The everyday XML overloads live on the inherited legacy interface
        /// instead.
        /// </summary>
        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        IEnigmaXmlClient Xml { get; }

        /// <summary>
        /// This is the task form of encryption, taking an EncryptTaskRequest and returning an
        /// EncryptTaskResponse. Unlike the stream form below, it accepts a sessionId and is not
        /// marked obsolete.
        /// </summary>
        Task<OperationResult<EncryptTaskResponse>> Encrypt(EncryptTaskRequest encryptTaskRequest, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Only this Encrypt overload is obsolete. Both Decrypt overloads, the task form and the
        /// stream form built from a DecryptRequestBase, remain unmarked.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> Encrypt(EncryptRequestBase encryptRequest, TimeSpan? timeout = null);

        Task<OperationResult<DecryptTaskResponse>> Decrypt(DecryptTaskRequest decryptTaskRequest, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<Stream>> Decrypt(DecryptRequestBase decryptRequest, TimeSpan? timeout = null);

        /// <summary>
        /// This is the only member whose result is a task state, a CryptTaskState chosen by the
        /// GetTaskRequest, rather than a response object or a stream.
        /// </summary>
        Task<OperationResult<CryptTaskState>> GetTaskState(GetTaskRequest getTaskRequest, TimeSpan? timeout = null);

        Task<OperationResult<Stream>> Sign(SignRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// isAttached defaults to false unless the caller sets it, and content can be a Stream here
        /// or a byte array in the next overload. All Sign overloads return a Stream inside
        /// OperationResult.
        /// </summary>
        Task<OperationResult<Stream>> Sign(string thumbprint, Stream content, bool isAttached = false, TimeSpan? timeout = null);

        Task<OperationResult<Stream>> Sign(string thumbprint, byte[] content, bool isAttached = false, TimeSpan? timeout = null);

        /// <summary>
        /// Adds an X509IncludeOption, the .NET setting that chooses which certificates of the
        /// signer's chain go into a signature, for example EndCertOnly or WholeChain. The overloads
        /// above take no such setting.
        /// </summary>
        Task<OperationResult<Stream>> Sign(string thumbprint, byte[] content, X509IncludeOption includeOptions, bool isAttached = false, TimeSpan? timeout = null);

        Task<OperationResult<Stream>> Sign(string thumbprint, Stream content, X509IncludeOption includeOptions, bool isAttached = false, TimeSpan? timeout = null);

        /// <summary>
        /// RawSign and RawSignHash return their own response types instead of a Stream. Neither is
        /// marked obsolete, unlike RawVerify below.
        /// </summary>
        Task<OperationResult<RawSignResponse>> RawSign(RawSignRequest request, TimeSpan? timeout = null);

        Task<OperationResult<RawSignHashResponse>> RawSignHash(RawSignHashRequest request, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> RawVerify(RawVerifyRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// The signature comes either from a Stream or from a driveUrl, and only the drive form
        /// takes a sessionId. The envelope, detached-content and drive-verify methods below follow
        /// the same pattern.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetCertificateFromSignatureResponse>> GetCertificateFromSignature(Stream signature, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetCertificateFromSignatureResponse>> GetCertificateFromSignature(string driveUrl, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<CertificatesFromEnvelopedCms[]>> GetCertificateFromEnvelopedCms(Stream envelopedCms, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<CertificatesFromEnvelopedCms[]>> GetCertificateFromEnvelopedCms(string driveUrl, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> GetDetachedContentFromCms(Stream signedCms, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> GetDetachedContentFromDriveCms(string driveUrl, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The attached and detached signature builders each come in byte-array and Stream forms.
        /// CreateAttachedSignature needs both signature and content, while CreateDetachedSignature
        /// takes only the signature.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> CreateAttachedSignature(byte[] signature, byte[] content, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> CreateAttachedSignature(Stream signature, Stream content, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> CreateDetachedSignature(Stream signature, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> CreateDetachedSignature(byte[] signature, TimeSpan? timeout = null);

        /// <summary>
        /// The algorithm is chosen from the OID.HashAlgorithm enum, whose members are GOST_R3411,
        /// GOST_R3411_12_256 and GOST_R3411_12_512. The next overload takes a free string
        /// identifier instead.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ComputeHashResponse>> ComputeHash(
            Stream content,
            OID.HashAlgorithm algorithmType,
            TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ComputeHashResponse>> ComputeHash(
            Stream content,
            string algorithmId,
            TimeSpan? timeout = null);

        /// <summary>
        /// Overloads are selected by request type: VerifySignatureRequest,
        /// VerifySignatureWithStreamsRequest, VerifyAttachedSignatureRequest or
        /// VerifyAttachedSignatureWithStreamRequest. All four return VerifySignatureResponse.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> VerifySignature(VerifySignatureRequest verifySignatureRequest, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> VerifySignature(VerifySignatureWithStreamsRequest verifySignatureRequest, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> VerifySignature(VerifyAttachedSignatureRequest verifySignatureRequest, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> VerifySignature(VerifyAttachedSignatureWithStreamRequest verifySignatureRequest, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<VerifySignatureResponse>> VerifyUsingDriveSignature(VerifySignatureUsingDriveRequest verifySignatureUsingDriveRequest, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// This Obsolete message names Verification.VerifySignature with an
        /// ExtendedVerifySignatureRequest as the replacement, rather than Enigma.Public.
        /// </summary>
        [Obsolete("Use Verification.VerifySignature(ExtendedVerifySignatureRequest ...) instead")]
        Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(byte[] signature, byte[] content, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(Stream signature, Stream content, TimeSpan? timeout = null);

        /// <summary>
        /// The single-argument overloads take one signedContent input instead of the separate
        /// signature and content arguments above.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(byte[] signedContent, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifySignature(Stream signedContent, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureResponse>> ExtendedVerifyUsingDriveSignature(string contentUrl, string signatureUrl, TimeSpan? timeout = null, string sessionId = null);
    }

    /// <summary>
    /// This is the base interface of IEnigmaClient holding the XML operations. Its EncryptXml and
    /// VerifyXmlSignature messages say support is being ended, while the template and
    /// signature-value messages say it has ended.
    /// </summary>
    public interface IEnigmaXmlClientLegacy
    {
        /// <summary>
        /// EncryptXml takes the document as an XmlDocument, a Stream or a raw string, plus a
        /// certificateThumbprint. Each form returns its result as a string.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<string>> EncryptXml(XmlDocument xmlDocument, string certificateThumbprint, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<string>> EncryptXml(Stream xmlStream, string certificateThumbprint, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<string>> EncryptXml(string xmlString, string certificateThumbprint, TimeSpan? timeout = null);

        /// <summary>
        /// The XmlDocument and Stream forms of DecryptXml are current. Only the string form is
        /// obsolete, and its message points back to these two.
        /// </summary>
        Task<OperationResult<string>> DecryptXml(XmlDocument encryptedXml, TimeSpan? timeout = null);

        Task<OperationResult<string>> DecryptXml(Stream encryptedXml, TimeSpan? timeout = null);

        [Obsolete("Use DecryptXml(Stream ...) or DecryptXml(XmlDocument ...) instead")]
        Task<OperationResult<string>> DecryptXml(string encryptedXmlString, TimeSpan? timeout = null);

        /// <summary>
        /// SignXml has a request-object form and positional forms over byte array, Stream,
        /// XmlDocument and string. All of them return the signed result as a string.
        /// </summary>
        Task<OperationResult<string>> SignXml(SignXmlRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// An empty elementUri and CanonicalizationMethod.None are the defaults, so callers need
        /// not name an element or a method.
        /// </summary>
        Task<OperationResult<string>> SignXml(byte[] xmlBytes, string thumbprint, string elementUri = "", CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None, TimeSpan? timeout = null);

        Task<OperationResult<string>> SignXml(
            Stream xmlStream,
            string thumbprint,
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null);

        Task<OperationResult<string>> SignXml(XmlDocument xmlDocument, string thumbprint, string elementUri = "", CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None, TimeSpan? timeout = null);

        /// <summary>
        /// The string form is obsolete and names the Stream, XmlDocument and byte-array forms as
        /// replacements. Its parameters and defaults match theirs.
        /// </summary>
        [Obsolete("Use SignXml(Stream ...) or SignXml(XmlDocument ...) or SignXml(byte[]...) instead")]
        Task<OperationResult<string>> SignXml(string xmlString, string thumbprint, string elementUri = "", CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None, TimeSpan? timeout = null);

        /// <summary>
        /// VerifyXmlSignature accepts an XmlDocument, a Stream, a drive request with an optional
        /// sessionId, or a string. Every form returns VerifyXmlSignatureResponse.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(
            XmlDocument xmlDocument,
            TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(
            Stream xmlStream,
            TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(VerifyXmlSignatureUsingDriveRequest verifyRequest, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Поддержка этого метода в Enigma прекращается, используйте Enigma.Public")]
        Task<OperationResult<VerifyXmlSignatureResponse>> VerifyXmlSignature(string xmlString, TimeSpan? timeout = null);

        /// <summary>
        /// The template methods take the XML as a Stream, with the same elementUri and
        /// canonicalization defaults as SignXml. The Drive variant adds a sessionId and returns its
        /// own response type.
        /// </summary>
        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetXmlTemplateWithDataForSignResponse>> GetXmlTemplateWithDataForSign(
            Stream xml,
            string thumbprint,
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null);

        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetXmlTemplateWithDataForSignDriveResponse>> GetXmlTemplateWithDataForSignDrive(
            Stream xml,
            string thumbprint,
            string elementUri = "",
            CanonicalizationMethod canonicalizationMethod = CanonicalizationMethod.None,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// AddXmlSignatureValue takes a signatureValue string and either the XML as a Stream or an
        /// xmlTemplateUri. Only the URI form takes a sessionId.
        /// </summary>
        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<string>> AddXmlSignatureValue(Stream xml, string signatureValue, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<string>> AddXmlSignatureValue(string xmlTemplateUri, string signatureValue, TimeSpan? timeout = null, string sessionId = null);
    }

    /// <summary>
    /// This is the sub-client returned by IEnigmaClient.Verification. Its three VerifySignature
    /// overloads all return ExtendedVerifySignatureAndCertificatesResponse.
    /// </summary>
    [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
    public interface IEnigmaVerificationClient
    {
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifySignatureRequest request, TimeSpan? timeout = null);

        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifyAttachedSignatureRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Here sessionId is required and comes before timeout, unlike the trailing optional
        /// sessionId used elsewhere, so positional calls must supply it.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<ExtendedVerifySignatureAndCertificatesResponse>> VerifySignature(
            ExtendedVerifySignatureUsingDriveRequest request, string sessionId, TimeSpan? timeout = null);
    }

    /// <summary>
    /// This is the sub-client returned by IEnigmaClient.Xml. Its template methods take an
    /// XmlTemplateForSignRequest instead of the separate Stream, thumbprint and element arguments
    /// of the legacy interface.
    /// </summary>
    [Obsolete("Поддержка этого клиента в Enigma прекращена, используйте Enigma.Public")]
    public interface IEnigmaXmlClient
    {
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetXmlTemplateWithDataForSignResponse>> GetXmlTemplateWithDataForSign(
            XmlTemplateForSignRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// As in the verification client, sessionId is required and placed before the optional
        /// timeout.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<GetXmlTemplateWithDataForSignDriveResponse>> GetXmlTemplateWithDataForSignDrive(
            XmlTemplateForSignRequest request, string sessionId, TimeSpan? timeout = null);

        /// <summary>
        /// Enhance takes an XmlEnhanceRequest and returns a Stream rather than the string results
        /// of the other XML calls.
        /// </summary>
        [Obsolete("Поддержка этого метода в Enigma прекращена, используйте Enigma.Public")]
        Task<OperationResult<Stream>> Enhance(XmlEnhanceRequest request, TimeSpan? timeout = null);
    }

    /// <summary>
    /// Интерфейс чека Pdf.
    /// </summary>
    public interface IEnigmaPdfClient
    {
        /// <summary>
        /// Проверяет все подписи pdf-файла.
        /// </summary>
        /// <param name="clientRequest">Запрос проверки подписей .</param>
        /// <param name="timeout">Таймаут на выполнение запроса.</param>
        Task<OperationResult<PdfVerifyResponse>> VerifyPdfSignatures(PdfVerifyRequest clientRequest,
            TimeSpan? timeout = null);

        /// <summary>
        /// Проверяет все подписи pdf-файла.
        /// </summary>
        /// <param name="clientRequest">Запрос проверки подписей .</param>
        /// <param name="sessionId">Среднесрочная сессия для работы с Drive.</param>
        /// <param name="timeout">Таймаут на выполнение запроса.</param>
        Task<OperationResult<PdfVerifyResponse>> VerifyPdfSignatures(PdfVerifyDriveRequest clientRequest,
            string sessionId, TimeSpan? timeout = null);
    }
}
