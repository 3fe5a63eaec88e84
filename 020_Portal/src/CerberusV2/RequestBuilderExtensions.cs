/*
 * Extension methods on RequestBuilder that turn common request fields into Cerberus query
 * parameters, so the request factories share one naming scheme. Each one returns the same builder,
 * which lets calls be chained. Principal types and boolean flags are lower-cased as text before
 * appending. List parameters are skipped when null or empty and de-duplicated otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Portal.ClientEx.Common.ClusterClient;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Object = Portal.DataModel.CerberusV2.Object;
using IPaginationRequest = Portal.DataModel.CerberusV2.IPaginationRequest;

namespace Portal.CerberusV2
{
    internal static class RequestBuilderExtensions
    {
        /// <summary>
        /// A null principal leaves the builder untouched; otherwise principal-type is added before
        /// principal-id.
        /// </summary>
        public static RequestBuilder AppendPrincipal(this RequestBuilder builder, Principal principal)
        {
            return principal == null
                ? builder
                : builder
                    .AppendPrincipalType(principal.Type)
                    .AppendToQuery("principal-id", principal.Id);
        }

        public static RequestBuilder AppendService(this RequestBuilder builder, IServiceNameRequest request) => builder.AppendToQuery("service", request.Service);
        
        public static RequestBuilder AppendCerberusTarget(this RequestBuilder builder, ICerberusTargetRequest request)
        {
            builder.AppendToQuery("cerberus-target-type", request.CerberusTarget.Type);

            // Only object targets are supported. The target is cast to CerberusObjectId to
            // read its id, and any other type throws. Note that the target type has already been
            // appended to the query before the throw.
            var cerberusTargetId = request.CerberusTarget.Type switch
            {
                CerberusTargetType.Object => ((CerberusObjectId)request.CerberusTarget).Id.ToString(),
                _ => throw new ArgumentOutOfRangeException($"Unsupported request with cerberus target type {request.CerberusTarget.Type}")
            };
            
            // Reached only for object targets, so the id appended here is always the object id as
            // text.
            builder.AppendToQuery("cerberus-target-id", cerberusTargetId);
            return builder;
        }

        [Obsolete("Используйте перегрузку AppendExternalTarget с IExternalTargetRequest новой версии")]
        public static RequestBuilder AppendExternalTarget(this RequestBuilder builder, IExternalTargetRequest request) => builder.AppendToQuery("external-target-type", request.ExternalTargetType);
        public static RequestBuilder AppendExternalTarget(this RequestBuilder builder, Portal.DataModel.CerberusV2_2.Requests.Integrations.IExternalTargetRequest request) => builder.AppendToQuery("external-target-type", request.ExternalTargetType);

        public static RequestBuilder AppendRole(this RequestBuilder builder, string role) => builder.AppendToQuery("role", role);

        /// <summary>
        /// take is appended before skip, and both values are passed through unchanged.
        /// </summary>
        public static RequestBuilder AppendPagination(this RequestBuilder builder, IPaginationRequest request)
        {
            builder.AppendToQuery("take", request.Take);
            builder.AppendToQuery("skip", request.Skip);
            return builder;
        }
        
        /// <summary>
        /// A null type passes null to AppendToQuery; otherwise the enum member name is lower-cased.
        /// </summary>
        public static RequestBuilder AppendPrincipalType(this RequestBuilder builder, PrincipalType? type)
            => builder.AppendToQuery("principal-type", type?.ToString().ToLowerInvariant());
        
        /// <summary>
        /// bool.ToString gives True or False, so the query gets true or false.
        /// </summary>
        public static RequestBuilder AppendIgnoreDeletedPrincipals(this RequestBuilder builder, bool ignoreDeletedPrincipals)
            => builder.AppendToQuery("ignore-deleted-principals", ignoreDeletedPrincipals.ToString().ToLowerInvariant());

        /// <summary>
        /// types?.Count &gt; 0 is false for both null and empty lists, so nothing is appended then;
        /// two equal entries are sent as one principal-type value.
        /// </summary>
        public static RequestBuilder AppendPrincipalTypes(this RequestBuilder builder, List<PrincipalType> types)
        {
            if (types?.Count > 0) builder.AppendToQueryMany("principal-type", types.Distinct());
            return builder;
        }

        /// <summary>
        /// Follows the same null, empty and duplicate handling as AppendPrincipalTypes.
        /// </summary>
        public static RequestBuilder AppendPrincipalTypeRestrictions(this RequestBuilder builder, List<ServicePrincipalTypeRestrictions> restrictions)
        {
            if (restrictions?.Count > 0) builder.AppendToQueryMany("principal-type-restrictions", restrictions.Distinct());
            return builder;
        }

        public static RequestBuilder AppendObject(this RequestBuilder builder, Object @object)
        {
            return builder.AppendToQuery("object", @object.ToString());
        }

        /// <summary>
        /// The dates are handed to AppendToQuery as DateTime values, so it decides their text
        /// format.
        /// </summary>
        public static RequestBuilder AppendDateInterval(this RequestBuilder builder, DateTime from, DateTime to)
        {
            builder.AppendToQuery("start-date", from);
            builder.AppendToQuery("end-date", to);
            return builder;
        }
    }
}
