/*
 * Declares the read side of authorizator events: two queries that take the same
 * AuthorizatorEventRequest and return an OperationResult wrapping an EventsResponse typed as
 * ACLEvent or as BindingEvent.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Authorizator;

namespace Portal.Authorizator
{
    public interface IAuthorizatorEventsClient
    {
        /// <summary>
        /// Получить ACL-события.
        /// </summary>
        Task<OperationResult<EventsResponse<ACLEvent>>> GetACLEventsAsync(AuthorizatorEventRequest request, TimeSpan? timeout = null, string sessionId = null);
        /// <summary>
        /// Получить события привязки объектов.
        /// </summary>
        Task<OperationResult<EventsResponse<BindingEvent>>> GetBindingEventsAsync(AuthorizatorEventRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
