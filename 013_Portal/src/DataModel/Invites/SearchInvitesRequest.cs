/*
 * SearchInvitesRequest filters invites with an IFilter, pages them with Skip and Take (100 by
 * default), and can sort them and narrow them to one sender configuration.
 */
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.DataModel.Invites
{
    public class SearchInvitesRequest
    {
        public IFilter Filter { get; set; }
        public int Take { get; set; } = 100;
        public int Skip { get; set; } = 0;
        public string SortBy { get; set; }
        public string SenderConfigurationName { get; set; }

        /// <summary>
        /// Written by name through StringEnumConverter; null leaves the sort direction unset.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public SortDirection? SortDirection { get; set; }
    }
}
