/*
 * Writes the event and snapshot request objects of several domains into query parameters on a
 * RequestBuilder. Each events overload appends paging fields (offset, take, read-from-end) and a
 * types filter, and some add domain-specific fields. List values are rendered as one
 * parenthesized, comma-separated group, and null or empty lists become null. Every method returns
 * the builder so that calls can be chained.
 */
using System.Collections.Generic;
using System.Linq;
using Portal.BillingAccounts;
using Portal.Certificates;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Authorizator;
using Portal.DataModel.Permissions;
using Portal.Requisites;

namespace Portal.ClientEx.Events
{
    internal static class EventsRequestBuilderExtensions
    {
        public static RequestBuilder SetEventsRequest(this RequestBuilder builder, BillingAccountsEventRequest request)
        {
            // Billing accounts is the only domain that sends a scope parameter.
            return builder
                .AppendToQuery("scope", request.Scope)
                .AppendToQuery("take", request.Take)
                .AppendToQuery("offset", request.Offset)
                .AppendToQuery("read-from-end", request.ReadFromEnd)
                .AppendToQuery("types", request.Types.ToCommaSeparatedGroup());
        }

        public static RequestBuilder SetEventsRequest(this RequestBuilder requestBuilder, PermissionsEventRequest permissionsEventRequest)
        {
            return requestBuilder
                .AppendToQuery("offset", permissionsEventRequest.Offset)
                .AppendToQuery("take", permissionsEventRequest.Take)
                .AppendToQuery("read-from-end", permissionsEventRequest.ReadFromEnd)
                .AppendToQuery("types", permissionsEventRequest.Types.ToCommaSeparatedGroup());
        }

        public static RequestBuilder SetEventsRequest(this RequestBuilder requestBuilder, Portal.Certificates.EventsRequest certificatesEventsRequest)
        {
            return requestBuilder
                .AppendToQuery("offset", certificatesEventsRequest.Offset)
                .AppendToQuery("take", certificatesEventsRequest.Take)
                .AppendToQuery("read-from-end", certificatesEventsRequest.ReadFromEnd)
                .AppendToQuery("types", certificatesEventsRequest.Types.ToCommaSeparatedGroup());
        }

        /// <summary>
        /// Requisites events also send field and change filters, and a Filter parameter spelled
        /// with a capital F. A null Filter is passed on as null.
        /// </summary>
        public static RequestBuilder SetEventsRequest(this RequestBuilder requestBuilder, Portal.Requisites.EventsRequest eventsRequest)
        {
            return requestBuilder
                .AppendToQuery("offset", eventsRequest.Offset)
                .AppendToQuery("take", eventsRequest.Take)
                .AppendToQuery("read-from-end", eventsRequest.ReadFromEnd)
                .AppendToQuery("fields", eventsRequest.Fields.ToCommaSeparatedGroup())
                .AppendToQuery("changed", eventsRequest.Changed.ToCommaSeparatedGroup())
                .AppendToQuery("Filter", eventsRequest.Filter?.ToString())
                .AppendToQuery("types", eventsRequest.Types.ToCommaSeparatedGroup());
        }

        public static RequestBuilder SetEventsRequest(this RequestBuilder requestBuilder, AuthorizatorEventRequest authorizatorEventRequest)
        {
            return requestBuilder
                .AppendToQuery("offset", authorizatorEventRequest.Offset)
                .AppendToQuery("take", authorizatorEventRequest.Take)
                .AppendToQuery("read-from-end", authorizatorEventRequest.ReadFromEnd)
                .AppendToQuery("types", authorizatorEventRequest.Types.ToCommaSeparatedGroup());
        }

        /// <summary>
        /// Snapshots send only an offset and the list of requisites, with no take, direction or
        /// types.
        /// </summary>
        public static RequestBuilder SetSnapshotRequest(this RequestBuilder requestBuilder, SnapshotRequest request)
        {
            return requestBuilder
                .AppendToQuery("offset", request.Offset)
                .AppendToQuery("requisites", request.Requisites.ToCommaSeparatedGroup());
        }

        private static string ToCommaSeparatedGroup(this IEnumerable<string> values)
        {
            // For example, ["a","b"] gives "(a,b)", and both an empty list and null give null.
            // Values are joined as they are, with nothing escaped.
            return values != null && values.Any() ? $"({string.Join(",", values)})" : null;
        }

        private static string ToCommaSeparatedGroup(this IEnumerable<EventType> eventTypes)
        {
            // Event types are written by their enum names, so two types X and Y give "(X,Y)". A
            // null collection short-circuits the whole chain and returns null.
            return eventTypes?.Select(x => x.ToString()).ToCommaSeparatedGroup();
        }
    }
}
