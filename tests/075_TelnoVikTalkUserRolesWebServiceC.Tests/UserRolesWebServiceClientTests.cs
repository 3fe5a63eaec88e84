/*
 * Drives the user roles web service client against the node process that the UserRolesStandIn
 * fixture starts once for the class. The constructor builds a provider from the fixture's URL and
 * ApiKey and resolves the client, so every test gets a fresh client but shares the server's state.
 * Because that state outlives each test, each test uses its own domain id from domain-1 to
 * domain-4, which keeps one test's roles and assignments out of another's assertions.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Client.Common;
using TelnoVik.Talk.UserRoles.WebService.Api;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;

namespace TelnoVik.Talk.UserRoles.WebService.Client.Tests;

public class UserRolesWebServiceClientTests : IClassFixture<UserRolesStandIn>
{
    private readonly IUserRolesWebServiceClient _client;

    public UserRolesWebServiceClientTests(UserRolesStandIn standIn)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["UserRolesWebService:Url"] = $"http://127.0.0.1:{standIn.Port}",
            ["UserRolesWebService:ApiKey"] = UserRolesStandIn.ApiKey,
        }).Build();
        var services = new ServiceCollection().AddLogging().AddUserRolesWebServiceClientSettings(configuration, "tests");
        new TalkClientCommonModule().ConfigureDependencies(services);
        new UserRolesWebServiceClientModule().ConfigureDependencies(services);
        _client = services.BuildServiceProvider().GetRequiredService<IUserRolesWebServiceClient>();
    }

    [Fact]
    public async Task A_created_role_is_given_to_a_user_and_is_gone_after_deletion()
    {
        var audit = new ApiAuditLogInfo { ActorId = "admin-1", Timestamp = DateTime.UtcNow };
        // The role is created with a single talk permission. ChangeUserRoles then gives it to
        // user-1, with an empty second list.
        await _client.CreateRole("domain-1", new ApiCreateUserRoleParams
        {
            RoleId = "moderator",
            Title = "Moderator",
            Permissions = [new ApiUserRolePermissionParam { ProductId = "talk", PermissionId = "rooms.manage" }],
            AuditLogInfo = audit
        });
        await _client.ChangeUserRoles("domain-1", "user-1", ["moderator"], [], audit);

        // All reads run before DeleteRole, so the role, member and user-role values checked below
        // reflect the state while the role existed. Only the last GetRole sees the deletion and is
        // expected to return null.
        var userRoles = await _client.GetUserRoles("domain-1", "user-1", ["talk"], includePermissions: true);
        var members = await _client.GetRoleMembers("domain-1", "moderator");
        var role = await _client.GetRole("domain-1", "moderator", includeUsersCount: true);
        await _client.DeleteRole("domain-1", "moderator", audit);
        var deleted = await _client.GetRole("domain-1", "moderator", includeUsersCount: false);

        var userRole = Assert.Single(userRoles);
        Assert.Equal("rooms.manage", Assert.Single(userRole.Permissions!).PermissionId);
        Assert.Equal("user-1", Assert.Single(members).UserId);
        // UsersCount is 1 because includeUsersCount was true and only user-1 holds the role.
        Assert.Equal(1, role.UsersCount);
        Assert.Null(deleted);
    }

    [Fact]
    public async Task A_changed_default_role_is_read_back_by_its_type()
    {
        // The default role is addressed by its type rather than an id. Reading it back yields the
        // fixed role id defaultGuest and exactly the one permission just set.
        await _client.ChangeDefaultRole("domain-2", ApiDefaultUserRoleType.Guest,
            [new ApiPermissionRef { ProductId = "talk", PermissionId = "rooms.join" }], new ApiAuditLogInfo());

        var guest = await _client.GetDefaultRole("domain-2", ApiDefaultUserRoleType.Guest, ["talk"]);

        Assert.Equal("defaultGuest", guest.RoleId);
        Assert.Equal("rooms.join", Assert.Single(guest.Permissions!).PermissionId);
    }

    [Fact]
    public async Task Resource_access_gives_the_role_permissions_and_none_takes_them_away()
    {
        // Resource roles are set per resource type, not per domain: the whiteboard editor role
        // carries edit and view.
        await _client.SetResourceRoles(ApiResourceType.Whiteboard, new ApiResourceRoles(ApiResourceType.Whiteboard,
            new ApiResourceRole("editor", [new ApiResourcePermission("edit"), new ApiResourcePermission("view")])));

        // Access is a map from user id to role id. After granting editor, the user's permissions
        // are expected as edit then view, the order the role declared them.
        await _client.ChangeResourceUsersAccess("domain-3", ApiResourceType.Whiteboard, "board-1",
            new ApiChangeResourceAccessRequest { ResourceUserRoles = new() { ["user-1"] = "editor" } });
        var permissions = await _client.GetUserResourcePermissions("domain-3", ApiResourceType.Whiteboard, "board-1", "user-1");
        var users = await _client.GetResourceUsers("domain-3", ApiResourceType.Whiteboard, "board-1");
        // Setting the role to none takes access away. Afterwards GetUserResourceRole still
        // answers, with a null RoleId.
        await _client.ChangeResourceUsersAccess("domain-3", ApiResourceType.Whiteboard, "board-1",
            new ApiChangeResourceAccessRequest { ResourceUserRoles = new() { ["user-1"] = "none" } });

        Assert.Equal(["edit", "view"], permissions.Permissions.Select(p => p.Id));
        Assert.Equal("editor", Assert.Single(users.Users).ResourceRole.RoleId);
        Assert.Null((await _client.GetUserResourceRole("domain-3", ApiResourceType.Whiteboard, "board-1", "user-1")).RoleId);
    }

    [Fact]
    public async Task Migrating_a_domain_counts_its_user_role_assignments()
    {
        // user-1 receives one role and user-2 receives two, so the expected migration result of 3
        // is the total number of role assignments in domain-4.
        await _client.ChangeUserRoles("domain-4", "user-1", ["admin"], [], new ApiAuditLogInfo());
        await _client.ChangeUserRoles("domain-4", "user-2", ["admin", "defaultGuest"], [], new ApiAuditLogInfo());

        Assert.Equal(3, await _client.MigrateUserRoleAssignments("domain-4"));
    }
}
