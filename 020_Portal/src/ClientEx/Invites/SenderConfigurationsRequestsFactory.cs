/*
 * Builds requests for the sender configuration endpoints, each addressed by configuration name
 * under InvitesPaths. Create uses PUT and patch uses POST on the same concrete path, GET reads
 * that path and DELETE removes it. Restore and permanent delete POST to their own subpaths. The
 * session id is optional and defaults to null; PermanentlyDeleteConfiguration has no session
 * parameter and always passes null.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Invites;

namespace Portal.ClientEx.Invites
{
    internal class SenderConfigurationsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public SenderConfigurationsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }


        public Vostok.Clusterclient.Core.Model.Request CreateConfiguration(CreateSenderConfigurationRequest request, string sessionId = null)
        {
            // The name from request.Name forms the path, and the whole request is also the body,
            // so the name appears in both.
            return builderFactory
                .CreateRequestBuilderWithSessionId("PUT", InvitesPaths.ConcreteConfiguration(request.Name), sessionId)
                .SetBody(request)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request PatchConfiguration(PatchSenderConfigurationRequest request, string sessionId = null)
        {
            // Patching uses POST rather than PATCH, on the same path as creation.
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", InvitesPaths.ConcreteConfiguration(request.Name), sessionId)
                .SetBody(request)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request GetConfiguration(string name, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.ConcreteConfiguration(name), sessionId)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request RestoreConfiguration(string name, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", InvitesPaths.RestoreConfiguration(name), sessionId)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request DeleteConfiguration(string name, string sessionId = null)
        {
            // DELETE on the configuration path. This is separate from the delete-permanently POST
            // below, which has its own subpath.
            return builderFactory
                .CreateRequestBuilderWithSessionId("DELETE", InvitesPaths.ConcreteConfiguration(name), sessionId)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request PermanentlyDeleteConfiguration(string name)
        {
            // The only method here without a session parameter; null is passed directly.
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", InvitesPaths.PermanentlyDeleteConfiguration(name), null)
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request GetConfigurations(GetSenderConfigurationsRequest request, string sessionId = null)
        {
            // Skip, take and ignore-deleted are always appended from the request, with no checks
            // for defaults.
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.Configurations, sessionId)
                .AppendToQuery("skip", request.Skip)
                .AppendToQuery("take", request.Take)
                .AppendToQuery("ignore-deleted", request.IgnoreDeletedConfigurations)
                .Build();
        }

    }
}
