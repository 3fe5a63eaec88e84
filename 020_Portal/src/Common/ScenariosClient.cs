/*
 * Runs multi-step operations that combine the certificates and requisites clients. Registering a
 * login certificate is followed by appending its thumbprint to a user field. The append step reads
 * the user's requisites, builds the new semicolon-joined value and patches it conditioned on the
 * "auxiliary/version" value it read. When the patch is rejected by that version filter, the
 * read-modify-patch cycle is repeated until it succeeds, fails for another reason or the time
 * budget runs out.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Kontur.Rest.Filter;
using Portal.Certificates;
using Portal.Common;
using Portal.Requisites;
using Vostok.Commons.Time;

namespace Portal.Common
{
    public class ScenariosClient : IScenariosClient
    {
        private readonly ClientSettings settings;
        private readonly IRequisitesClient requisitesClient;
        private readonly ICertificatesClient certificatesClient;

        public ScenariosClient(ClientSettings settings, IRequisitesClient requisitesClient, ICertificatesClient certificatesClient)
        {
            this.settings = settings;
            this.requisitesClient = requisitesClient;
            this.certificatesClient = certificatesClient;
        }

        /// <summary>
        /// Registers the certificate, then links it to the user; if registration fails its result
        /// is returned and the user is not touched.
        /// </summary>
        public async Task<OperationResult> RegisterLoginCertAsync(X509Certificate2 cert, Guid userId, TimeSpan? timeout = null)
        {
            var registerResult = await certificatesClient.RegisterAsync(cert, timeout).ConfigureAwait(false);
            return registerResult.IsSuccessful()
                    ? await AppendToUserFieldAsync(
                                                   new AppendToUserFieldRequest(userId, "base/certificates-login", cert.Thumbprint),
                                                   timeout
                                                  )
                                     .ConfigureAwait(false)
                    : registerResult;
        }

        public async Task<OperationResult> AppendToUserFieldAsync(AppendToUserFieldRequest request, TimeSpan? timeout = null)
        {
            // The default budget is twice DefaultTimeout; it is checked only before each attempt,
            // so an attempt that starts in time can finish after the budget.
            var budget = TimeBudget.StartNew(timeout ?? TimeSpanArithmetics.Multiply(settings.DefaultTimeout, 2));
            while (!budget.HasExpired)
            {
                // The read gets no timeout from the budget, so it uses the client defaults.
                var getResult = await requisitesClient.Users.GetAsync(request.UserId, false, false).ConfigureAwait(false);
                if (!getResult.IsSuccessful()) return getResult;
                var oldRequisites = getResult.Response.Requisites;
                // The existing field value is kept and the new value appended to it.
                var value = NewFieldValue(oldRequisites.GetValueOrNull(request.FieldName), request.Value);
                var version = oldRequisites.GetValueOrNull("auxiliary/version");
                // Without a version the patch cannot be conditioned, so the method stops with a
                // 453 error and does not retry.
                if (version == null) return VersionNotFoundError;
                var patchRequest = PatchRequest(request.UserId, request.FieldName, value, version);
                var result = await requisitesClient.Users.PatchAsync(patchRequest).ConfigureAwait(false);
                // Success and any error other than RejectedByFilter end the loop. A
                // RejectedByFilter error is read as a concurrent change to the version, so the
                // loop re-reads and tries again.
                if (result.IsSuccessful() || result.ServiceErrorStatus != ErrorStatus.RejectedByFilter)
                {
                    return result;
                }
            }
            // Reached only if every attempt was rejected by the version filter until the budget
            // expired.
            return TimeExpiredError;
        }

        /// <summary>
        /// Reported as a 408 with UnknownError status.
        /// </summary>
        private static PatchResult TimeExpiredError => PatchResult.CreateServiceError(408, ErrorStatus.UnknownError, new List<string> { "Available time has expired." });

        private static PatchResult VersionNotFoundError => PatchResult.CreateServiceError(453, ErrorStatus.UnknownError, new List<string> { "В реквизитах пользователя отсутствует версия." });

        /// <summary>
        /// Joins with a semicolon: null or "" with "T2" gives "T2", and "T1" with "T2" gives
        /// "T1;T2".
        /// </summary>
        private static string NewFieldValue(string oldValue, string valueToAppend) => string.IsNullOrEmpty(oldValue) ? valueToAppend : $"{oldValue};{valueToAppend}";

        /// <summary>
        /// The patch holds only the one field, and the ComparisonFilter makes it apply only while
        /// "auxiliary/version" still equals the version that was read.
        /// </summary>
        private static PatchUserRequest PatchRequest(Guid userId, string fieldName, string newValue, string version) => new PatchUserRequest(
                                                                                                                                            userId,
                                                                                                                                            new PatchContent(new Requisites.Requisites(new Dictionary<string, string>{ { fieldName, newValue }}), null),
                                                                                                                                            new ComparisonFilter("auxiliary/version", version));
    }
}
