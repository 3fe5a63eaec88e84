/*
 * Adds an optional version query parameter to request builders.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;

namespace Portal.ClientEx.Fias
{
    internal static class FiasRequestBuilderFactoryExtensions
    {
        public static RequestBuilder SetVersion(this RequestBuilder builder, System.DateTime? version)
        {
            // A null version leaves the builder unchanged; otherwise the date is appended,
            // formatted by DateFormatter.
            return !version.HasValue
                ? builder
                : builder.AppendToQuery("version", DateFormatter.FormatDate(version.Value));
        }
    }
}
