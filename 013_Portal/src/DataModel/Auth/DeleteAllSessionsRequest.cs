/*
 * Options for deleting a user's sessions: by default no auth modes, no exception for the current
 * session, and no excluded types.
 */
using Portal.Auth;
using System.Collections.Generic;

namespace Portal.DataModel.Auth
{
    public class DeleteAllSessionsRequest
    {
        public AuthModes AuthModes { get; set; } = AuthModes.None;

        public bool ExceptMe { get; set; } = false;

        public string SessionId { get; set; }

        public IList<string> ExcludeTypes { get; set; } = null;
    }
}
