/*
 * Holds the UserIds sequence, tagged with BodyField; a null or empty sequence is not rejected
 * here.
 */
using System;
using System.Collections.Generic;
using Portal.Client.Base.Attributes;

namespace Portal.Auth
{
    public class GetLastLogonInfoRequest
    {
        [BodyField]
        public IEnumerable<Guid> UserIds { get; set; }
    }
}
