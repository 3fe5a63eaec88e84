using System.Collections.Generic;

namespace Portal.BillingAccounts
{
    public class NewsRequestBase
    {
        public long? Offset { get; set; }
        public bool? ReadFromEnd { get; set; }
        public int? MaxCount { get; set; }
    }

    public class NewsRequest : NewsRequestBase
    {
        public string Scope { get; set; }
    }

    /// <summary>
    /// A page of account events from Offset; Scope and Types narrow them.
    /// </summary>
    public class BillingAccountsEventRequest
    {
        public string Scope { get; set; }
        public long? Offset { get; set; }
        public int? Take { get; set; }
        public bool? ReadFromEnd { get; set; }
        public List<string> Types { get; set; }
    }
}
