/*
 * Wires up the token service: binds its settings section and registers the class map, a singleton
 * repository and the singleton service. The map stores tokens in sign_in_tokens, leaves out the
 * computed IsAnonymous and IsGuest, indexes domain with key for lookups and makes ExpirationDate a
 * TTL index.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.SignInTokens;

/// <summary>
/// Reads its settings from the "SignInTokens" section.
/// </summary>
[DependsOn(typeof(MongoDbModule))]
public class SignInTokensModule : Module
{
    public override void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddOptions<SignInTokenSettings>().BindConfiguration(SignInTokenSettings.SectionName);
        dependencies.TryRegisterMongoMap<SignInToken, SignInTokenMap>()
                    .AddSingleton<IExtendedRepository<SignInToken>, ExtendedRepository<SignInToken>>()
                    .AddSingleton<ISignInTokenService, SignInTokenService>();
    }
}

public class SignInTokenMap : MongoClassMap<SignInToken>
{
    public SignInTokenMap()
    {
        ToCollection("sign_in_tokens");
        UnmapMember(x => x.IsAnonymous);
        UnmapMember(x => x.IsGuest);
        IndexModels.Add(new CreateIndexModel<SignInToken>(Builders<SignInToken>.IndexKeys.Ascending(x => x.DomainId).Ascending(x => x.Key)));
        // ExpireAfter of zero lets MongoDB delete each record once its ExpirationDate passes; the
        // deletion pass runs periodically, so GetToken still checks the date itself.
        IndexModels.Add(new CreateIndexModel<SignInToken>(Builders<SignInToken>.IndexKeys.Ascending(x => x.ExpirationDate), new CreateIndexOptions { ExpireAfter = TimeSpan.Zero }));
    }
}
