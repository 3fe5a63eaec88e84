/*
 * Wraps a public List of LastLogonInfo entries, null unless assigned.
 */
using System.Collections.Generic;

namespace Portal.Auth
{
    public class GetLastLogonInfoResponse
    {
        public List<LastLogonInfo> UsersLogonInfo;
    }
}
