/*
 * Tests permission lookups against live MongoDB, cache and user roles services. Each test builds
 * its own provider through CreateServices, which gives MongoDB a freshly named database and the
 * cache a unique key prefix, and aims the user roles client at the port of the node process that
 * the UserRolesStandIn class fixture starts once for the class. The kiosk theory resolves
 * IActorPermissionsService and checks one permission for a registered user actor whose user type
 * varies. The fact resolves IUserRolesService and compares a domain's default role with the
 * predefined role of the same type.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using MongoDB.Driver;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Extensions;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.Permissions.Services;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Client.Tests;

namespace TelnoVik.Talk.Permissions.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017 or MONGO_URL, redis on 127.0.0.1:6379, and node for the user
/// roles stand-in.
/// </summary>
public class ActorPermissionsServiceTests(UserRolesStandIn standIn) : IClassFixture<UserRolesStandIn>
{
    /// <summary>
    /// Each row pairs a user type with the expected answer: a kiosk user is expected to hold the
    /// kiosk gadget read permission, and a plain user is not.
    /// </summary>
    [Theory]
    [InlineData(UserType.Kiosk, true)]
    [InlineData(UserType.User, false)]
    public async Task Kiosk_user_gets_the_permissions_of_the_predefined_kiosk_role(UserType userType, bool expected)
    {
        var permissions = CreateServices().GetRequiredService<IActorPermissionsService>();
        // The domain id ends in eight hex characters of a new Guid, so runs that share the one
        // user roles process per class do not collide on the same domain.
        var domain = new UserDomain { Id = "domain-" + Guid.NewGuid().ToString("N")[..8], Title = "Test", ProductIds = ["talk"] };
        var user = new User { Id = Guid.NewGuid().ToString("N"), DomainId = domain.Id, Key = "key", Login = "login", Type = userType };

        // The actor's third constructor argument is passed as null, and the permission list holds
        // only the permission under test.
        var granted = await permissions.HasActorPermissions(new RegisteredUserActor(domain, user, null), "talk", [Permission.KioskGadgetReadPermissionId]);

        Assert.Equal(expected, granted);
    }

    [Fact]
    public async Task Domain_default_role_holds_the_permissions_of_the_predefined_one()
    {
        const DefaultUserRoleType type = DefaultUserRoleType.User;
        var roles = CreateServices().GetRequiredService<IUserRolesService>();
        // The domain enables an extra feature, yet its default role is still expected to match the
        // predefined role exactly. Assert.Equal on the two id sequences compares them element by
        // element, so order matters too.
        var domain = new UserDomain { Id = "domain-" + Guid.NewGuid().ToString("N")[..8], Title = "Test", ProductIds = ["talk"], Features = { Enabled = [FeatureType.RecordingsExternalUpload] } };

        var role = await roles.GetDomainDefaultRole(domain, type);

        var predefined = DefaultRoles.GetRoleByType(type);
        Assert.Equal(predefined.RoleId, role.RoleId);
        Assert.Equal(predefined.Permissions.Select(p => p.PermissionRef.PermissionId), role.Permissions.Select(p => p.PermissionRef.PermissionId));
    }

    private ServiceProvider CreateServices()
    {
        // MONGO_URL overrides the local default. The random database suffix gives every provider
        // an empty database of its own.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_permissions_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        // Environment variables are added after the in-memory settings, so a variable with the
        // same key overrides them.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Cache:KeyPrefix"] = $"permissions-test-{Guid.NewGuid():N}:",
            ["UserRolesWebService:Url"] = $"http://127.0.0.1:{standIn.Port}",
            ["UserRolesWebService:ApiKey"] = UserRolesStandIn.ApiKey,
        }).AddEnvironmentVariables().Build();
        var services = new ServiceCollection().AddLogging();
        // The module manager registers the permissions module first. The extension calls then add
        // the Mongo context, user roles client settings, cache and permission settings to the same
        // collection.
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<PermissionsModule>();
        services.AddMongoDbContext(configuration)
                .AddUserRolesWebServiceClientSettings(configuration, "tests")
                .AddCacheConfiguration(configuration, new HostingEnvironment { ApplicationName = "tests", EnvironmentName = Environments.Development })
                .AddPermissionSettings(configuration);
        return services.BuildServiceProvider();
    }
}
