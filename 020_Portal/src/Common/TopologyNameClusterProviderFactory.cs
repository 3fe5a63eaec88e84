/*
 * Maps a service type to the name of its cluster topology. Each call wraps that name, together
 * with the caller's log, in a new TopologyNameClusterProvider.
 */
using System;
using System.Collections.Generic;
using Portal;
using Portal.ClientEx.Common.ClusterClient;
using Vostok.Logging.Abstractions;

namespace Portal.Common
{
    internal static class TopologyNameClusterProviderFactory
    {
        /// <summary>
        /// serviceType must be one of the keys in TopologyNames; for example, ServiceType.Fias
        /// resolves to "topology/fias".
        /// </summary>
        public static ITopologyNameClusterProvider DefaultFor(ServiceType serviceType, ILog log)
        {
            // Types missing from TopologyNames throw NotSupportedException; EnigmaPublic, for
            // instance, is absent.
            if (!TopologyNames.TryGetValue(serviceType, out var serviceName))
            {
                throw new NotSupportedException($"{serviceType} is not supported.");
            }

            // A new provider is built on every call, and this class caches nothing.
            return new TopologyNameClusterProvider(serviceName, log);
        }

        /// <summary>
        /// ЭТО ДОЛЖНО БЫТЬ СИНХРОНИЗИРОВАНО С настройкой топологий на сервере
        /// и быть актуальным
        /// Находится тут, т.к. используется в нескольких местах
        /// </summary>
        static readonly IDictionary<ServiceType, string> TopologyNames = new Dictionary<ServiceType, string>
        {
            {ServiceType.Requisites, "topology/portal.requisites.service"},
            {ServiceType.Certificates, "topology/api.portal.certificates"},
            {ServiceType.BillingAccounts, "topology/billing.accounts"},
            {ServiceType.Auth, "topology/api.auth"},
            {ServiceType.Authorizator, "topology/api.portal.authorizator"},
            {ServiceType.Permissions, "topology/permissions"},
            {ServiceType.Addresses, "topology/api.addresses"},
            {ServiceType.Fias, "topology/fias"},
            {ServiceType.ApiKeyResolver, "topology/api.keys"},
            {ServiceType.Predictor, "topology/predictor"},
            {ServiceType.Events, "topology/api.news"},
            {ServiceType.Sessions, "topology/api.sessions"},
            {ServiceType.Cerberus, "topology/api.cerberus"},
            {ServiceType.Invites, "topology/api.invites"},
            {ServiceType.Enigma, "topology/api.enigma"},
            {ServiceType.Heracles, "topology/api.heracles"},
            {ServiceType.EnigmaProxy, "topology/api.enigma.proxy"},
        };
    }
}
