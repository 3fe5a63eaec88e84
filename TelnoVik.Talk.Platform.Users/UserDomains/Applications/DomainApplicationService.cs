/*
 * Looks up domain API keys and personal access tokens by the secret a client presents, and records
 * when each was last used. API keys go through an in-memory cache keyed by a SHA-256 hash of the
 * token. Personal access tokens are matched in the database against TokenHash, using the same hex
 * SHA-256 hash.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Options;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Applications;

internal class DomainApplicationService(IExtendedRepository<DomainApplication> applications, ITalkInMemoryCache cache, IOptions<DomainApplicationSettings> settings)
    : IDomainApplicationService
{
    public async Task<DomainApplication?> FindByToken(string domainId, string token)
    {
        // The key holds the domain id and a hex hash of the token, so the raw token never appears
        // in a cache key and the same token in two domains gets two entries.
        var key = $"domain-applications:{domainId}:{Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)))}";
        var cached = await cache.TryGet<DomainApplication>(key);
        if (cached.HasValue)
            return cached.Value;
        var application = await applications.GetAll().FirstOrDefaultAsync(a => a.DomainId == domainId && a.Token == token);
        // Only found keys are cached, so a miss queries the database again each time.
        if (application != null)
            await cache.Set(key, application, settings.Value.CacheExpiration);
        return application;
    }

    public async Task UpdateLastActivityDate(DomainApplication application)
    {
        // The passed object is changed in memory as well as in the store, with the same UtcNow
        // value.
        application.LastActivityDate = DateTime.UtcNow;
        await applications.TryUpdateMany(Builders<DomainApplication>.Filter.Where(a => a.Id == application.Id),
                                         Builders<DomainApplication>.Update.Set(a => a.LastActivityDate, application.LastActivityDate));
    }
}

internal class PersonalAccessTokenService(IExtendedRepository<PersonalAccessToken> tokens) : IPersonalAccessTokenService
{
    public async Task<PersonalAccessToken?> FindByToken(string domainId, string token)
    {
        var hash = HashToken(token);
        return await tokens.GetAll().FirstOrDefaultAsync(t => t.DomainId == domainId && t.TokenHash == hash);
    }

    public async Task UpdateLastActivityDate(PersonalAccessToken token)
    {
        token.LastActivityDate = DateTime.UtcNow;
        await tokens.TryUpdateMany(Builders<PersonalAccessToken>.Filter.Where(t => t.Id == token.Id),
                                   Builders<PersonalAccessToken>.Update.Set(t => t.LastActivityDate, token.LastActivityDate));
    }

    internal static string HashToken(string token) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)));
}
