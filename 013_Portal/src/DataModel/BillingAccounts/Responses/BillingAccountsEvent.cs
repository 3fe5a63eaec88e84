/*
 * An account event: the EventBase data plus the account id and its changed fields by name.
 */
using System;
using System.Collections.Generic;
using Portal.Common;

namespace Portal.DataModel.BillingAccounts.Responses
{
    public class BillingAccountsEvent : EventBase
    {
        public Guid AccountId { get; set; }

        public IDictionary<string, string> Changes { get; set; }
    }
}
