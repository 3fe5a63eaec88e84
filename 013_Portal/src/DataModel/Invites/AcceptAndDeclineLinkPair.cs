/*
 * AcceptAndDeclineLinkPair is an immutable value that pairs the accept and decline links of an
 * invite with the invite's id. Its fields are readonly and exposed only through getters.
 */
using System;

namespace Portal.DataModel.Invites
{
    public struct AcceptAndDeclineLinkPair
    {
        private readonly string acceptLink;
        private readonly string declineLink;
        private readonly Guid inviteId;

        /// <summary>
        /// This constructor does not set inviteId, so InviteId keeps the default value of Guid.
        /// </summary>
        public AcceptAndDeclineLinkPair(string acceptLink, string declineLink)
        {
            this.acceptLink = acceptLink;
            this.declineLink = declineLink;
        }

        /// <summary>
        /// Json.NET uses this internal constructor because of the attribute. It matches the
        /// parameters to the JSON properties by name, so InviteId survives deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        internal AcceptAndDeclineLinkPair(string acceptLink, string declineLink, Guid inviteId)
        {
            this.acceptLink = acceptLink;
            this.declineLink = declineLink;
            this.inviteId = inviteId;
        }

        public string AcceptLink
        {
            get { return acceptLink; }
        }

        public string DeclineLink
        {
            get { return declineLink; }
        }

        public Guid InviteId
        {
            get { return inviteId; }
        }
    }
}
