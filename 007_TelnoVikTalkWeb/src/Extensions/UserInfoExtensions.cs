/*
 * Builds an API reference to a user: anonymous users carry only their anonymous id and name, while
 * others carry a user view of the supplied profile with personal info withheld.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Web.Extensions
{
    public static class UserInfoExtensions
    {
        public static TalkUserRef ToTalkUserRef(this UserInfo user, User? profile = null, bool includeAdminView = false)
        {
            return new TalkUserRef
            {
                AnonymousId = user.IsAnonymous ? user.AnonymousId : null,
                AnonymousName = user.IsAnonymous ? user.AnonymousName : null,
                UserInfo = user.IsAnonymous || profile == null ? null : profile.ToTalkUser(false, includeAdminView)
            };
        }
    }
}
