/*
 * Pairs a Sid with PatchContent for requisites; the constructor stores both unchecked, and both
 * stay settable afterwards.
 */
using Portal.Requisites;

namespace Portal.Auth
{
    public class PatchSessionRequisitesRequest
    {
        public PatchSessionRequisitesRequest(string sid, PatchContent content)
        {
            Sid = sid;
            Content = content;
        }
        public string Sid { get; set; }
        public PatchContent Content { get; set; }
    }
}
