using Portal.BillingAccounts;
using System.Collections.Generic;

namespace Portal.DataModel.BillingAccounts.Responses
{
    /// <summary>
    /// Дополнительная информация (список прежних значений) об изменениях для события BillingAccountDetailsChanged
    /// </summary>
    public class BillingAccountsDetailedEvent : BillingAccountsEvent
    {
        /// <summary>
        /// Список прежних значений
        /// </summary>
        public IDictionary<string, string> PreviosChanges { get; set; }
    }
}
