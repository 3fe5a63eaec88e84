/*
 * Helpers that fetch certificates as X509Certificate2 objects by asking GetFieldsAsync or
 * BatchGetFieldsAsync for only the base64 "raw_data" field and decoding it. Failures are passed
 * through as service errors carrying the original code, status and messages.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.Certificates
{
    public static class ICertificatesClientExtensions
    {
        public static async Task<OperationResult<X509Certificate2>> GetAsync(this ICertificatesClient client, string thumbprint)
        {
            // Only raw_data is requested; no timeout or session id is passed, so the client
            // defaults apply.
            var req = new GetRequest { Fields = new[] { "raw_data" }.ToList(), Thumbprint = thumbprint };
            var res = await client.GetFieldsAsync(req).ConfigureAwait(false);
            // On success the code falls back to 200 when missing. On failure a missing code or
            // status becomes 0 and the enum default. A missing raw_data key or bad base64 throws,
            // and the exception is not caught.
            return res.IsSuccessful() 
                    ? OperationResult<X509Certificate2>.CreateSuccessful(res.ServiceResponseCode ?? 200, new X509Certificate2(Convert.FromBase64String(res.Response["raw_data"]))) 
                    : OperationResult<X509Certificate2>.CreateServiceError(res.ServiceResponseCode ?? default, res.ServiceErrorStatus ?? default, res.ServiceErrorMessages);
        }

        public static async Task<OperationResult<X509Certificate2[]>> BatchGetAsync(this ICertificatesClient client, string[] thumbprints)
        {
            var req = new BatchGetRequest { Fields = new[] { "raw_data" }.ToList(), Thumbprints = thumbprints };
            var res = await client.BatchGetFieldsAsync(req).ConfigureAwait(false);
            // Certificates come back in the order of the response list, and each entry must hold a
            // raw_data value.
            return res.IsSuccessful()
                    ? OperationResult<X509Certificate2[]>.CreateSuccessful(res.ServiceResponseCode ?? 200, res.Response.Select(d => new X509Certificate2(Convert.FromBase64String(d["raw_data"]))).ToArray())
                    : OperationResult<X509Certificate2[]>.CreateServiceError(res.ServiceResponseCode ?? default, res.ServiceErrorStatus ?? default, res.ServiceErrorMessages);
        }
    }
}
