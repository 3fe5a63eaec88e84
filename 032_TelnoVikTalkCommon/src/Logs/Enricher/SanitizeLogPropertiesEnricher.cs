/*
 * A Serilog enricher that rewrites RequestPath so that the first segment after a known route
 * prefix is replaced by a placeholder such as <recordingKey>. A path whose first segment is one of
 * that route's listed action names is left untouched.
 */
using System;

using Serilog.Core;
using Serilog.Events;

namespace TelnoVik.Talk.Common.Logs.Enricher
{
    public class SanitizeLogPropertiesEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            if (!logEvent.Properties.TryGetValue("RequestPath", out var requestPathValue))
            {
                return;
            }

            var requestPath = requestPathValue.ToString();

            // "v2" is kept here so that "/api/recordings/v2/..." falls to the next rule, which
            // masks the segment after v2.
            Sanitize(logEvent, requestPath, "/api/recordings", "recordingKey", ["create", "start", "stop", "pause", "resume", "limits", "start-local", "stop-local", "v2"]);
            Sanitize(logEvent, requestPath, "/api/recordings/v2", "recordingKey");
            Sanitize(logEvent, requestPath, "/api/broadcastingTasks", "sessionToken", ["canLoadArtifacts", "readyArtifacts", "errorArtifacts"]);
            Sanitize(logEvent, requestPath, "/recording-blob", "recordingKey", ["bulk"]);
            Sanitize(logEvent, requestPath, "/api/file", "fileKey");
        }

        private static void Sanitize(LogEvent logEvent, string requestPath, string requestPathPrefix, string valueName, string[] keepSegments = null)
        {
            // The rendered string value is wrapped in quotes, so the prefix starts with one and
            // the remaining text ends with one.
            var prefix = $"\"{requestPathPrefix}/";
            if (!requestPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var remaining = requestPath.Substring(prefix.Length);
            var slashIndex = remaining.IndexOf('/');

            if (keepSegments != null)
            {
                var firstSegment = slashIndex == -1 ? remaining.Substring(0, remaining.Length - 1) : remaining.Substring(0, slashIndex);
                if (Array.Exists(keepSegments, s => string.Equals(s, firstSegment, StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }
            }

            // Example: "/api/file/abc/download" leaves "abc/download" plus the closing quote, so
            // slashIndex is 3 and the suffix is "/download", giving
            // "/api/file/<fileKey>/download". With no slash, the suffix is null.
            var suffix = slashIndex != -1 ? remaining.Substring(slashIndex, requestPath.Length - prefix.Length - slashIndex - 1) : null;
            logEvent.AddOrUpdateProperty(new LogEventProperty("RequestPath", new ScalarValue($"{requestPathPrefix}/<{valueName}>{suffix}")));
        }
    }
}
