/*
 * Manual cheque result: the transaction research record plus Warnings, which the constructor sets
 * to an empty array so readers need no null check.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class ManualChequeResultApi
    {
        public ManualChequeResultApi()
        {
            Warnings = new string[0];
        }

        public FiscalizationTransactionResearchApi FiscalizationTransactionResearch { get; set; }
        public string[] Warnings { get; set; }
    }
}
