/*
 * PatchInviteContextRequest changes an invite's data by setting keys in Updates, removing keys in
 * Deletes and replacing attachments, and can send the invite afterwards.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class PatchInviteContextRequest
    {
        public Guid InviteId { get; set; }
        
        public Dictionary<string, string> Updates { get; set; }
        public List<string> Deletes { get; set; }
        public List<InviteAttachment> AttachmentsUpdates { get; set; }
        public bool SendAfterPatch { get; set; }
    }
}
