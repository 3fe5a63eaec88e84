/*
 * BatchCreateInviteSyncResponse returns one result per invite created in a batch: its id and, when
 * available, its accept and decline links.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{

    public class BatchCreateInviteSyncResponse
    {
        public List<BatchCreateInviteSyncResponseItem> ResponseItems { get; set; }
    }
    
    #nullable enable
    public class BatchCreateInviteSyncResponseItem
    {
        public Guid InviteId { get; set; }
        
        /// <summary>
        /// Both links are nullable, so an item can hold an id with no links.
        /// </summary>
        public string? AcceptLink { get; set; }
        
        public string? DeclineLink { get; set; }
    }
    #nullable disable
}
