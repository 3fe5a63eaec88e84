/*
 * Asks the payments API for payment-method recommendations for a cart by posting the request and
 * reading back a typed response.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.PaymentMethodsService.Recommendations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class PaymentMethodsServiceApiClient : PaymentsApiClientBase, IPaymentMethodsServiceApiClient
    {
        /// <summary>
        /// Unlike the other clients here, this one takes an ApiClient and has no defaults for log
        /// or exceptionFunc, though log may still be null.
        /// </summary>
        public PaymentMethodsServiceApiClient(ApiClient networkCommandFactory, ISerializer2 serializer,
                                              [CanBeNull] ILog log, Func<HttpStatusCode, string, Exception> exceptionFunc)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }
        
        public async Task<PaymentsApiResult<RecommendationsByCartResponse>> GetPaymentMethodRecommendationsByCartAsync(RecommendationsByCartRequest request)
        {
            // One POST per call; the first generic argument is the response type and the second is
            // the body type.
            return await SendPostRequestAsync<RecommendationsByCartResponse, RecommendationsByCartRequest>("payments/payment-methods/recommendations/cart", request).ConfigureAwait(false);
        }
    }
}
