using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    public partial class PaymentMethodsServiceApiClientFactory
    {
        /// <summary>
        /// Private constructor, so instances are created only inside this class; each client it
        /// builds gets null for its last two arguments.
        /// </summary>
        private PaymentMethodsServiceApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new PaymentMethodsServiceApiClient(f, s, null, null))
        {
            this.serializer = serializer;
        }
    }
}
