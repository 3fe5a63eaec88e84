/*
 * Client contract for sender configurations: create, patch, delete and restore by name, a separate
 * permanent delete, and single or searched reads. Each call takes an optional timeout, and all but
 * permanent deletion take an optional session id. Each outcome comes wrapped in an
 * OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Invites.Core;
using Portal.Common;
using Portal.DataModel.Invites;
using Portal.Requisites.Responses;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Invites
{
    public interface ISenderConfigurationsClient
    {
        Task<OperationResult> CreateConfigurationAsync(CreateSenderConfigurationRequest configuration, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> PatchConfigurationAsync(PatchSenderConfigurationRequest configuration, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> RestoreConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeleteConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The only method here without a sessionId parameter.
        /// </summary>
        Task<OperationResult> PermanentlyDeleteConfigurationAsync(string name, TimeSpan? timeout = null);

        Task<OperationResult<SenderConfiguration>> GetConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Returns a SearchResponse page shaped by the request, not one configuration.
        /// </summary>
        Task<OperationResult<SearchResponse<SenderConfiguration>>> GetConfigurationsAsync(GetSenderConfigurationsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
