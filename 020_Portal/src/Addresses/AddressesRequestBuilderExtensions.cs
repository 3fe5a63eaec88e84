/*
 * Extension methods that copy request fields into a RequestBuilder query and return the same
 * builder, so calls can be chained. A null request leaves the builder untouched.
 */
using Portal.Common;
using Portal.DataModel;
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.Addresses;

internal static class AddressesRequestBuilderExtensions
{
    public static RequestBuilder SetSuggestByFiasRequest(this RequestBuilder builder, SuggestByFiasRequest request)
    {
        if (request == null)
            return builder;

        if (request.ParentFiasId.HasValue)
            builder.AppendToQuery("parentFiasId", request.ParentFiasId.Value);
        // Prefix is appended every time, unlike the optional fields around it, which are skipped
        // when they have no value.
        builder.AppendToQuery("prefix", request.Prefix);
        if (request.Limit.HasValue)
            builder.AppendToQuery("limit", request.Limit.Value);
        // Levels are packed into one parameter as a bracketed comma list, such as [a,b], instead
        // of repeated parameters.
        if (request.DesiredAoLevels != null && request.DesiredAoLevels.Length > 0)
            builder.AppendToQuery("desiredAoLevels",
                $"[{string.Join(",", request.DesiredAoLevels.Select(l => l.ToString("G")))}]");
        return builder;
    }

    public static RequestBuilder SetVersion(this RequestBuilder builder, RequestWithVersion request)
    {
        if (request == null || !request.Version.HasValue)
            return builder;
        
        return builder.AppendToQuery("version", DateFormatter.FormatDate(request.Version.Value));
    }
}
