/*
 * Supplies relative request paths for the Enigma API, none with a leading slash. Most operations
 * use fixed v1.3 paths. Eighteen operations, exposed as properties, switch on useDirectEnigma
 * between the v1.3 paths in Enigma and the v1.0 legacy paths in EnigmaPublic. The flag is set once
 * at construction.
 */
namespace Portal.Enigma.Client.Internal;

internal class EnigmaClientPaths
{
    /// <summary>
    /// Version segment for every fixed path and for the Enigma set.
    /// </summary>
    private const string API_VERSION = "v1.3";
    /// <summary>
    /// Version segment used only by the EnigmaPublic set, whose paths also carry a legacy segment.
    /// </summary>
    private const string API_VERSION_PUBLIC = "v1.0";
    /// <summary>
    /// Defaults to false, so a parameterless instance sends every switchable operation to the
    /// legacy public paths.
    /// </summary>
    private readonly bool useDirectEnigma;

    public EnigmaClientPaths(bool useDirectEnigma = false)
    {
        this.useDirectEnigma = useDirectEnigma;
    }

    /// <summary>
    /// Fixed paths: these readonly fields are built per instance from constants and ignore
    /// useDirectEnigma.
    /// </summary>
    public readonly string Decrypt = $"enigma/{API_VERSION}/decrypt";
    public readonly string DecryptEnqueue = $"enigma/{API_VERSION}/decrypt/enqueue";
    public readonly string EncryptEnqueue = $"enigma/{API_VERSION}/encrypt/enqueue";
    public readonly string Tasks = $"enigma/{API_VERSION}/tasks";
    public readonly string Sign = $"enigma/{API_VERSION}/sign";
    public readonly string RawSign = $"enigma/{API_VERSION}/rawsign";
    public readonly string RawSignHash = $"enigma/{API_VERSION}/rawsign/hash";
    /// <summary>
    /// Example: with the default flag Encrypt is "enigma/v1.0/legacy/encrypt/content", and with
    /// useDirectEnigma true it is "enigma/v1.3/encrypt".
    /// </summary>
    public string Encrypt => useDirectEnigma ? Enigma.Encrypt : EnigmaPublic.Encrypt;
    public string RawVerify => useDirectEnigma ? Enigma.RawVerify : EnigmaPublic.RawVerify;
    public readonly string XmlEncrypt = $"enigma/{API_VERSION}/xml/encrypt";
    public readonly string XmlDecrypt = $"enigma/{API_VERSION}/xml/decrypt";
    public readonly string XmlSign = $"enigma/{API_VERSION}/xml/sign";
    /// <summary>
    /// This path stays on v1.3 even when the flag sends XmlSignatureVerify to the legacy path, so
    /// the content and drive variants can target different API versions.
    /// </summary>
    public readonly string XmlSignatureVerifyDrive = $"enigma/{API_VERSION}/xml/signature/verify/drive";
    public readonly string XmlAddSignatureValue = $"enigma/{API_VERSION}/xml/signature/addsignaturevalue/content";
    /// <summary>
    /// In this pair the content variant ends in "/content" and the drive variant has no suffix, the
    /// same pattern as the VerifySignature pair.
    /// </summary>
    public readonly string XmlAddSignatureValueDrive = $"enigma/{API_VERSION}/xml/signature/addsignaturevalue";
    public readonly string VerifySignature = $"enigma/{API_VERSION}/verifysignature/content";
    public readonly string VerifySignatureDrive = $"enigma/{API_VERSION}/verifysignature";

    /// <summary>
    /// Certificate and content extraction paths: each has a content and a drive variant, except
    /// attach and remove, which have content variants only.
    /// </summary>
    public string GetCertFromSignature => useDirectEnigma ? Enigma.GetCertFromSignature : EnigmaPublic.GetCertFromSignature;
    public string GetCertFromSignatureDrive => useDirectEnigma ? Enigma.GetCertFromSignatureDrive : EnigmaPublic.GetCertFromSignatureDrive;
    public string GetCertFromEnvelopedCms => useDirectEnigma ? Enigma.GetCertFromEnvelopedCms : EnigmaPublic.GetCertFromEnvelopedCms;
    public string GetCertFromEnvelopedCmsDrive => useDirectEnigma ? Enigma.GetCertFromEnvelopedCmsDrive : EnigmaPublic.GetCertFromEnvelopedCmsDrive;
    public string GetContentFromSignature => useDirectEnigma ? Enigma.GetContentFromSignature : EnigmaPublic.GetContentFromSignature;
    public string GetContentFromSignatureDrive => useDirectEnigma ? Enigma.GetContentFromSignatureDrive : EnigmaPublic.GetContentFromSignatureDrive;
    public string AttachContentToSignature => useDirectEnigma ? Enigma.AttachContentToSignature : EnigmaPublic.AttachContentToSignature;
    public string RemoveContentFromSignature => useDirectEnigma ? Enigma.RemoveContentFromSignature : EnigmaPublic.RemoveContentFromSignature;

    /// <summary>
    /// Hashing and verification paths: each Drive variant resolves to its own path in both sets.
    /// </summary>
    public string Hash => useDirectEnigma ? Enigma.Hash : EnigmaPublic.Hash;
    public string CadesVerify => useDirectEnigma ? Enigma.CadesVerify : EnigmaPublic.CadesVerify;
    public string CadesVerifyHashes => useDirectEnigma ? Enigma.CadesVerifyHashes : EnigmaPublic.CadesVerifyHashes;
    public string CadesVerifyDrive => useDirectEnigma ? Enigma.CadesVerifyDrive : EnigmaPublic.CadesVerifyDrive;
    public string CadesEnhance => useDirectEnigma ? Enigma.CadesEnhance : EnigmaPublic.CadesEnhance;
    public string ExtendedVerify => useDirectEnigma ? Enigma.ExtendedVerify : EnigmaPublic.ExtendedVerify;
    public string ExtendedVerifyDrive => useDirectEnigma ? Enigma.ExtendedVerifyDrive : EnigmaPublic.ExtendedVerifyDrive;
    public string XmlSignatureVerify => useDirectEnigma ? Enigma.XmlSignatureVerify : EnigmaPublic.XmlSignatureVerify;

    /// <summary>
    /// Fixed PDF and XML signature paths, whose drive variants end in "/drive".
    /// </summary>
    public readonly string PdfSignatureVerify = $"enigma/{API_VERSION}/pdf/signature/verify";
    public readonly string PdfSignatureVerifyDrive = $"enigma/{API_VERSION}/pdf/signature/verify/drive";
    public readonly string XmlSignatureTemplate = $"enigma/{API_VERSION}/xml/signature/template";
    public readonly string XmlSignatureTemplateDrive = $"enigma/{API_VERSION}/xml/signature/template/drive";
    public readonly string XmlSignatureEnhance = $"enigma/{API_VERSION}/xml/signature/enhance";

    /// <summary>
    /// Direct v1.3 paths. For the certificate, detached-content and extended-verify operations,
    /// content variants end in "/content" and drive variants drop it, while the cades pair adds
    /// "/drive" instead.
    /// </summary>
    private static class Enigma
    {
        /// <summary>
        /// These can be const only because API_VERSION is a const string; a constant interpolated
        /// string needs every hole to be a constant string.
        /// </summary>
        public const string Encrypt = $"enigma/{API_VERSION}/encrypt";
        public const string RawVerify = $"enigma/{API_VERSION}/rawverify";
        /// <summary>
        /// The direct path uses the singular "getcertificatefromsignature", while the public path
        /// uses "getcertificatesfromsignature".
        /// </summary>
        public const string GetCertFromSignature = $"enigma/{API_VERSION}/getcertificatefromsignature/content";
        public const string GetCertFromSignatureDrive = $"enigma/{API_VERSION}/getcertificatefromsignature";
        public const string GetCertFromEnvelopedCms = $"enigma/{API_VERSION}/getcertificatesfromenvelopedcms/content";
        public const string GetCertFromEnvelopedCmsDrive = $"enigma/{API_VERSION}/getcertificatesfromenvelopedcms";
        public const string GetContentFromSignature = $"enigma/{API_VERSION}/getdetachedcontentfromcms/content";
        public const string GetContentFromSignatureDrive = $"enigma/{API_VERSION}/getdetachedcontentfromcms";
        public const string AttachContentToSignature = $"enigma/{API_VERSION}/signature/attach/content";
        public const string RemoveContentFromSignature = $"enigma/{API_VERSION}/signature/detach/content";
        public const string Hash = $"enigma/{API_VERSION}/hash";
        public const string CadesVerify = $"enigma/{API_VERSION}/cades/verify";
        /// <summary>
        /// Hash-based verification has no drive variant in either set.
        /// </summary>
        public const string CadesVerifyHashes = $"enigma/{API_VERSION}/cades/verify/hashes";
        public const string CadesVerifyDrive = $"enigma/{API_VERSION}/cades/verify/drive";
        public const string CadesEnhance = $"enigma/{API_VERSION}/cades/enhance";
        public const string ExtendedVerify = $"enigma/{API_VERSION}/verifysignature/extended/content";
        public const string ExtendedVerifyDrive = $"enigma/{API_VERSION}/verifysignature/extended";
        public const string XmlSignatureVerify = $"enigma/{API_VERSION}/xml/signature/verify";
    }

    /// <summary>
    /// Legacy public v1.0 paths, grouped under signature and cms-operations segments. Every
    /// operation that has both variants ends them in "/content" and "/drive".
    /// </summary>
    private static class EnigmaPublic
    {
        /// <summary>
        /// Unlike the direct Encrypt path, this one carries an explicit "/content" suffix.
        /// </summary>
        public const string Encrypt = $"enigma/{API_VERSION_PUBLIC}/legacy/encrypt/content";
        public const string RawVerify = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/raw-verify/content";
        public const string GetCertFromSignature = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcertificatesfromsignature/content";
        public const string GetCertFromSignatureDrive = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcertificatesfromsignature/drive";
        public const string GetCertFromEnvelopedCms = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcertificatesfromenvelopedcms/content";
        public const string GetCertFromEnvelopedCmsDrive = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcertificatesfromenvelopedcms/drive";
        public const string GetContentFromSignature = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcontentfromsignature/content";
        public const string GetContentFromSignatureDrive = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/getcontentfromsignature/drive";
        public const string AttachContentToSignature = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/attachcontenttosignature/content";
        public const string RemoveContentFromSignature = $"enigma/{API_VERSION_PUBLIC}/legacy/cms-operations/removecontentfromsignature/content";
        /// <summary>
        /// Hash has no content or drive suffix in either set.
        /// </summary>
        public const string Hash = $"enigma/{API_VERSION_PUBLIC}/legacy/hash";
        public const string CadesVerify = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/cades-verify/content";
        public const string CadesVerifyHashes = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/cades-verify/hashes";
        public const string CadesVerifyDrive = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/cades-verify/drive";
        public const string CadesEnhance = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/enhance/content";
        public const string ExtendedVerify = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/extended-verify/content";
        public const string ExtendedVerifyDrive = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/extended-verify/drive";
        /// <summary>
        /// The XML verify operation is named xades-verify here and xml/signature/verify in the
        /// direct set.
        /// </summary>
        public const string XmlSignatureVerify = $"enigma/{API_VERSION_PUBLIC}/legacy/signature/xades-verify/content";
    }
}
