/*
 * Tests resource access against MongoDB and the user roles web service.
 * TestBoardAccessRequestService and TestBoardAccessService are minimal whiteboard implementations
 * of the request and access services. CreateServices registers them beside the regular modules so
 * that IResourceServiceProvider hands them out for ResourceType.Whiteboard. One test walks an
 * access request from creation through granting a role to deletion, another expects null for a
 * user with no role, and a theory checks how link scopes compare.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Client.Common;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Resources.Access.Extensions;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Resources.Access.Services;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.UserRoles.WebService.Client;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Client.Tests;

namespace TelnoVik.Talk.Resources.Access.Tests;

/// <summary>
/// Whiteboard request service whose requests expire after 30 days; it stores them through the
/// injected repository.
/// </summary>
public class TestBoardAccessRequestService(IExtendedRepository<ResourceAccessRequest> requests) : ResourceAccessRequestService(requests)
{
    public override ResourceType ResourceType => ResourceType.Whiteboard;
    protected override TimeSpan AccessRequestExpiration => TimeSpan.FromDays(30);
}

public record TestBoard : Resource;

/// <summary>
/// Whiteboard access service that reports a link access scope of None for every resource.
/// </summary>
public class TestBoardAccessService(IUserRolesWebServiceClient client) : ResourceAccessService(client)
{
    public override ResourceType ResourceType => ResourceType.Whiteboard;
    protected override Task<ResourceLinkAccess> GetResourceLinkAccess(string domainId, string resourceKey) =>
        Task.FromResult(new ResourceLinkAccess(ResourceLinkAccessScope.None));
}

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL, and node for the user roles stand-in.
/// </summary>
public class ResourceAccessTests(UserRolesStandIn standIn) : IClassFixture<UserRolesStandIn>
{
    [Fact]
    public async Task Access_request_is_created_and_approved()
    {
        var provider = CreateServices();
        // Defines the whiteboard roles on the user roles service first: an editor role with an
        // edit permission. The later ChangeResourceAccess call refers to that role by its id.
        await provider.GetRequiredService<IUserRolesWebServiceClient>().SetResourceRoles(ApiResourceType.Whiteboard,
            new ApiResourceRoles(ApiResourceType.Whiteboard, new ApiResourceRole("editor", [new ApiResourcePermission("edit")])));
        var resources = provider.GetRequiredService<IResourceServiceProvider>();
        var requests = resources.GetResourceService<IResourceAccessRequestService>(ResourceType.Whiteboard);
        var access = resources.GetResourceService<IResourceAccessService>(ResourceType.Whiteboard);

        // TryAddAccessRequest returns true for a new request, and the single stored request is
        // then read back by its RequestId.
        Assert.True(await requests.TryAddAccessRequest("domain", "board", "user-2"));
        var request = Assert.Single(await requests.GetAccessRequests("domain", "board"));
        Assert.Equal("user-2", (await requests.GetAccessRequest(request.RequestId))!.RequesterUserId);

        // Grants user-2 the editor role; the second ResourceAccess argument is passed as null.
        await access.ChangeResourceAccess("domain", "board", new ResourceAccess(new ResourceUserAccesses([new ResourceUserAccess("user-2", "editor")]), null!));
        // Removes the request as a separate step after access is granted; the final assertion
        // expects no request left for user-2.
        await requests.DeleteAccessRequests("domain", "board", ["user-2"]);

        Assert.Equal("editor", Assert.Single(await access.GetResourceUserAccesses("domain", "board")).RoleId);
        Assert.False(await requests.HasAccessRequests("domain", "board", ["user-2"]));
    }

    [Fact]
    public async Task A_user_without_a_role_on_the_resource_has_no_role()
    {
        var access = CreateServices().GetRequiredService<IResourceServiceProvider>().GetResourceService<IResourceAccessService>(ResourceType.Whiteboard);

        // This key never had users assigned, and GetUserResourceRole returns null for it rather
        // than throwing.
        Assert.Null(await access.GetUserResourceRole("domain", new TestBoard { Key = "board-without-users" }, "user-3"));
    }

    /// <summary>
    /// Builds a fresh container on every call, each with its own database, so tests never see one
    /// another's records.
    /// </summary>
    private ServiceProvider CreateServices()
    {
        // MONGO_URL overrides the local default, and directConnection talks to that one server
        // without replica set discovery. A GUID in N format is 32 hex digits, and its first 8 make
        // the database name unique per call.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_resources_access_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        // Points the user roles client at the port of the process that the class fixture started,
        // using the fixture's api key.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["UserRolesWebService:Url"] = $"http://127.0.0.1:{standIn.Port}",
            ["UserRolesWebService:ApiKey"] = UserRolesStandIn.ApiKey,
        }).Build();
        var services = new ServiceCollection().AddLogging().AddUserRolesWebServiceClientSettings(configuration, "tests");
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new TalkClientCommonModule().ConfigureDependencies(services);
        new UserRolesWebServiceClientModule().ConfigureDependencies(services);
        new ResourcesAccessModule().ConfigureDependencies(services);
        // Registered after ResourcesAccessModule as the whiteboard implementations that
        // GetResourceService looks up by ResourceType.
        services.AddSingleton<IResourceAccessRequestService, TestBoardAccessRequestService>();
        services.AddSingleton<IResourceAccessService, TestBoardAccessService>();
        return services.BuildServiceProvider();
    }

    [Theory]
    [InlineData(ResourceLinkAccessScope.None, ResourceLinkAccessScope.Domain, true, false)]
    [InlineData(ResourceLinkAccessScope.Domain, ResourceLinkAccessScope.Global, true, false)]
    [InlineData(ResourceLinkAccessScope.Global, ResourceLinkAccessScope.Domain, false, true)]
    [InlineData(ResourceLinkAccessScope.Domain, ResourceLinkAccessScope.None, false, true)]
    public void Link_scope_change_is_wider_or_narrower(ResourceLinkAccessScope from, ResourceLinkAccessScope to, bool wider, bool narrower)
    {
        // `to` is the receiver and `from` the argument. The rows order the scopes None, Domain,
        // Global, so for example Global to Domain is narrower and not wider.
        Assert.Equal(wider, new ResourceLinkAccess(to).ScopeWiderThan(new ResourceLinkAccess(from)));
        Assert.Equal(narrower, new ResourceLinkAccess(to).ScopeNarrowerThan(new ResourceLinkAccess(from)));
    }
}
