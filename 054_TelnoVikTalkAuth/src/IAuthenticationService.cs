/*
 * Defines three ways to turn a kiosk key, kiosk token or gadget token within a domain into the
 * kiosk's user, with null meaning failure.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Auth
{
    public interface IAuthenticationService
    {
        Task<User?> AuthenticateKioskByKey(UserDomain domain, string kioskKey);
        
        Task<User?> AuthenticateKioskByToken(UserDomain domain, string kioskToken);
        
        Task<User?> AuthenticateKioskGadgetByToken(UserDomain domain, string kioskGadgetToken);
    }
}
