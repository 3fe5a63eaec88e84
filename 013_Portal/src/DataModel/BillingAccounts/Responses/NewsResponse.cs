/*
 * Carries a batch of account ids and the LastOffset that goes with them.
 */
using System;

namespace Portal.DataModel.BillingAccounts.Responses
{
    public class NewsResponse
    {
        public Guid[] AccountIds { get; set; }
        public long LastOffset { get; set; }
    }
}
