/*
 * Asks the payment methods service for payment method recommendations for a cart; the request must
 * not be null.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.PaymentMethodsService.Recommendations;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public interface IPaymentMethodsServiceApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<RecommendationsByCartResponse>> GetPaymentMethodRecommendationsByCartAsync([NotNull] RecommendationsByCartRequest request);
    }
}
