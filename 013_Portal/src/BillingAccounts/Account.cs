using System;
using System.Collections.Generic;

namespace Portal.BillingAccounts
{
    /// <summary>
    /// A billing account: its id and its requisites by field name.
    /// </summary>
    public class Account
    {
        public Guid Id { get; set; }

        public Dictionary<string, string> Requisites { get; set; }
    }

    /// <summary>
    /// Accounts returned by a batch get.
    /// </summary>
    public class BatchGetResponse
    {
        public IList<Account> Items { get; set; }
    }

    /// <summary>
    /// An account as the v2.1 API returns it: a list of fields.
    /// </summary>
    public class AccountResponse : List<Field>
    {
    }

    /// <summary>
    /// Property validation policies a write may skip.
    /// </summary>
    public enum PropsPolicyType
    {
        Required,
        Format,
        Unique
    }
}
