/*
 * A path and HTTP method pair used to match ignored routes. FromPath validates its input and
 * reuses the shared StaticFile instance for that exact pair. Empty stands for requests that have
 * no telemetry path.
 */
using System;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class RequestRoute
{
    public static RequestRoute StaticFile { get; } = new("/static_files", "Get");

    public string Path { get; } = "/";
    public string HttpMethod { get; } = "Get";

    public static RequestRoute Empty { get; } = new();

    private RequestRoute()
    {
        //for Empty
    }

    private RequestRoute(string path, string httpMethod) : this()
    {
        Path = path;
        HttpMethod = httpMethod;
    }

    public static RequestRoute FromPath(string path, string httpMethod = "Get")
    {
        ArgumentException.ThrowIfNullOrEmpty(path, nameof(path));
        ArgumentException.ThrowIfNullOrEmpty(httpMethod, nameof(httpMethod));
        // The comparison ignores case, so "/STATIC_FILES" with "GET" also returns the shared
        // StaticFile instance rather than a new one.
        if (string.Equals(StaticFile.Path, path, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(StaticFile.HttpMethod, httpMethod, StringComparison.OrdinalIgnoreCase))
        {
            return StaticFile;
        }

        return new RequestRoute(path, httpMethod);
    }
}
