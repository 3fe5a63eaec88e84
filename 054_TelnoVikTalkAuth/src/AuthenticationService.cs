/*
 * Resolves a kiosk key, kiosk token or kiosk gadget token within a user domain to the kiosk's user
 * account, or null when authentication fails. Each public method first checks that kiosk mode is
 * enabled for the domain, then asks the in-memory cache for the result under a credential-based
 * key. On a miss it loads the kiosk daemon, reaching it through the gadget for gadget tokens, and
 * MapToKioskUser applies the domain and user checks.
 */
using System;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Auth
{
    public class AuthenticationService : IAuthenticationService
    {
        public AuthenticationService(IUsersService users, ITalkInMemoryCache cache, IKioskDaemonService kioskDaemons, IKioskGadgetService kioskGadgets)
        {
            this.users = users;
            this.cache = cache;
            this.kioskDaemons = kioskDaemons;
            this.kioskGadgets = kioskGadgets;
        }

        public async Task<User?> AuthenticateKioskByKey(UserDomain domain, string kioskKey)
        {
            // Checked before the cache, so a domain with kiosk mode turned off is refused even
            // while entries stored while it was enabled remain.
            if (!FeatureIdentifier.IsEnabledInDomain(FeatureType.KioskMode, domain))
                return null;
            
            var cacheKey = GetKioskKeyCacheKey(domain.Id, kioskKey);
            // The lambda loads and validates the kiosk, and its result is stored with
            // KioskCacheTTL as its lifetime.
            return await cache.GetOrCreate(cacheKey, async _ =>
            {
                var kiosk = await kioskDaemons.GetByKey(domain.Id, kioskKey);
                return await MapToKioskUser(domain, kiosk);
            }, KioskCacheTTL);
        }

        public async Task<User?> AuthenticateKioskByToken(UserDomain domain, string kioskToken)
        {
            if (!FeatureIdentifier.IsEnabledInDomain(FeatureType.KioskMode, domain))
                return null;
            
            // Unlike key lookups, the token is used exactly as given, so tokens differing only in
            // case get separate entries.
            var cacheKey = $"{domain.Id}:{kioskToken}:kioskToken";
            return await cache.GetOrCreate(cacheKey, async _ =>
            {
                var kiosk = await kioskDaemons.GetByToken(domain.Id, kioskToken);
                return await MapToKioskUser(domain, kiosk);
            }, KioskCacheTTL);
        }

        public async Task<User?> AuthenticateKioskGadgetByToken(UserDomain domain, string kioskGadgetToken)
        {
            if (!FeatureIdentifier.IsEnabledInDomain(FeatureType.KioskMode, domain))
                return null;
            
            var cacheKey = $"{kioskGadgetToken}:kioskGadgetToken";
            return await cache.GetOrCreate(cacheKey, async entry =>
            {
                var kioskGadget = await kioskGadgets.GetByToken(domain.Id, kioskGadgetToken);
                // The gadget must belong to the requesting domain. Its KioskId then leads to the
                // kiosk daemon, whose domain MapToKioskUser checks again.
                if (kioskGadget is null || kioskGadget.DomainId != domain.Id)
                    return null;
                
                var kiosk = await kioskDaemons.GetById(domain.Id, kioskGadget.KioskId);
                return await MapToKioskUser(domain, kiosk);
            }, KioskCacheTTL);
        }

        private string GetKioskKeyCacheKey(string domainId, string kioskKey)
        {
            // Lower-casing lets keys that differ only in case share one entry, e.g. "AbC" becomes
            // "{domainId}:abc:kioskkey".
            return $"{domainId}:" + $"{kioskKey}:kioskKey".ToLower();
        }

        /// <summary>
        /// Returns the user only when the daemon exists, belongs to the domain, names a non-empty
        /// user id, and that user is active with type Kiosk.
        /// </summary>
        private async Task<User?> MapToKioskUser(UserDomain domain, KioskDaemon? kioskDaemon)
        {
            if (kioskDaemon is null || kioskDaemon.DomainId != domain.Id || string.IsNullOrEmpty(kioskDaemon.UserId))
                return null;

            var user = await users.GetById(kioskDaemon.UserId);
            if (user.Inactive() || user.Type != UserType.Kiosk)
                return null;

            return user;
        }

        private readonly IUsersService     users;
        private readonly ITalkInMemoryCache        cache;
        private readonly IKioskDaemonService       kioskDaemons;
        private readonly IKioskGadgetService       kioskGadgets;
        /// <summary>
        /// One minute bounds how long a cached result is reused before the lookup runs again.
        /// </summary>
        private static readonly TimeSpan KioskCacheTTL = TimeSpan.FromMinutes(1);
    }
}
