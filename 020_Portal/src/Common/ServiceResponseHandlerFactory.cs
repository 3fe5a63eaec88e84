/*
 * Looks up the response handler for a service type in a fixed static table. Most services use
 * DefaultServiceResponseHandler. Permissions, BillingAccounts, Auth, Sessions, Predictor, Enigma
 * and EnigmaPublic use specialized handlers.
 */
using System;
using System.Collections.Generic;
using Portal;
using Portal.Auth;
using Portal.BillingAccounts;
using Portal.ClientEx.Permissions;
using Portal.Enigma.Client;

namespace Portal.Common
{
    internal static class ServiceResponseHandlerFactory
    {
        /// <summary>
        /// The table is built once per process, and HandlerFor hands the same instance to every
        /// caller for a given service type. Auth and Sessions hold separate instances of the same
        /// handler class.
        /// </summary>
        private static readonly Dictionary<ServiceType, IServiceResponseHandler> handlers
            = new Dictionary<ServiceType, IServiceResponseHandler>
            {
                { ServiceType.Addresses, new DefaultServiceResponseHandler() },
                { ServiceType.Fias, new DefaultServiceResponseHandler() },
                { ServiceType.Requisites, new DefaultServiceResponseHandler() },
                { ServiceType.Certificates, new DefaultServiceResponseHandler() },
                { ServiceType.Authorizator, new DefaultServiceResponseHandler() },
                { ServiceType.Permissions, new PermissionsServiceResponseHandler() },
                { ServiceType.BillingAccounts, new AccountsServiceResponseHandler() },
                { ServiceType.Auth, new AuthServiceResponseHandler() },
                { ServiceType.Predictor, new PredictorServiceResponseHandler() },
                { ServiceType.ApiKeyResolver, new DefaultServiceResponseHandler() },
                { ServiceType.Events, new DefaultServiceResponseHandler() },
                { ServiceType.Sessions, new AuthServiceResponseHandler() },
                { ServiceType.Cerberus, new DefaultServiceResponseHandler() },
                { ServiceType.Enigma, new EnigmaResponseHandler() },
                { ServiceType.EnigmaPublic, new EnigmaResponseHandler() },
                { ServiceType.Invites, new DefaultServiceResponseHandler() },
                { ServiceType.Heracles, new DefaultServiceResponseHandler() },
            };

        public static IServiceResponseHandler HandlerFor(ServiceType serviceType)
        {
            // Any type not in the table, such as EnigmaProxy, throws NotSupportedException instead
            // of getting a default handler.
            if (!handlers.TryGetValue(serviceType, out var serviceHandler))
            {
                throw new NotSupportedException($"{serviceType} is not supported.");
            }
            return serviceHandler;
        }
    }
}
