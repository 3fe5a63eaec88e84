/*
 * Appends the shared verification query parameters to a request: the verification time when it is
 * set, and the certificate validation level always.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.DataModel.Enigma.Requests;

namespace Portal.Enigma.Client.Internal;

internal static class EnigmaRequestsBuilderExtensions
{
    private const string CertificateValidationLevelQueryName = "certificateValidationLevel";
    private const string VerificationTimeQueryName = "VerificationTime";

    public static RequestBuilder AddBaseVerificationParams(this RequestBuilder builder, VerifySignatureRequestBase request)
    {
        // The "O" format is round-trip ISO 8601, with fractional seconds and the offset or Z when
        // known.
        if (request.VerificationTime.HasValue)
            builder = builder.AppendToQuery(VerificationTimeQueryName, request.VerificationTime.Value.ToString("O"));

        // Appended unconditionally, whatever value the request holds.
        return builder.AppendToQuery(CertificateValidationLevelQueryName, request.CertificateValidationLevel);
    }
}
