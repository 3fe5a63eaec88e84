// Stand-in for SpeechCore.Api's public client factory: a facade interface served over HTTP.
// A call of IName.Method(a, b) is POST {replica}/Name/Method with the JSON body {"a": .., "b": ..};
// a 2xx answer's JSON body is the result.
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.Common.Auth;

namespace SpeechCore.Api.SpeechCore.Api.Public.Client;

public static class ServiceFacadeFactory
{
    /// <summary>
    /// The auth factory is called on every request.
    /// </summary>
    public static T CreateWithoutTracing<T>(Func<AuthInfo> authFactory, ClientSettings settings)
        where T : class
    {
        var proxy = DispatchProxy.Create<T, FacadeProxy>();
        var facade = (FacadeProxy)(object)proxy;
        facade.AuthFactory = authFactory;
        facade.Settings = settings;
        facade.FacadeName = typeof(T).Name.StartsWith('I') ? typeof(T).Name[1..] : typeof(T).Name;
        return proxy;
    }
}

public class FacadeProxy : DispatchProxy
{
    private static readonly HttpClient Http = new() {Timeout = Timeout.InfiniteTimeSpan};
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web) {Converters = {new JsonStringEnumConverter()}};
    private static readonly MethodInfo ReadResultMethod = typeof(FacadeProxy).GetMethod(nameof(ReadResultAsync), BindingFlags.NonPublic | BindingFlags.Static)!;

    internal Func<AuthInfo> AuthFactory = null!;
    internal ClientSettings Settings = null!;
    internal string FacadeName = null!;

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        var body = method!.GetParameters().Select((p, i) => (p.Name!, args![i])).ToDictionary(p => p.Item1, p => p.Item2);
        var call = SendAsync(method.Name, body);
        if (method.ReturnType == typeof(Task))
            return call;
        if (method.ReturnType.IsGenericType && method.ReturnType.GetGenericTypeDefinition() == typeof(Task<>))
            return ReadResultMethod.MakeGenericMethod(method.ReturnType.GetGenericArguments()[0]).Invoke(null, [call]);
        throw new NotSupportedException($"{FacadeName}.{method.Name} does not return a Task");
    }

    private static async Task<T> ReadResultAsync<T>(Task<string> call)
    {
        return JsonSerializer.Deserialize<T>(await call, JsonOptions)!;
    }

    private async Task<string> SendAsync(string methodName, Dictionary<string, object?> body)
    {
        using var timeout = new CancellationTokenSource(Settings.Timeout);
        var replicas = Settings.Topology.GetReplicas();
        if (replicas.Count == 0)
            throw new HttpRequestException($"No replicas for {FacadeName}");

        for (var i = 0;; i++)
        {
            var last = i == replicas.Count - 1 || !Settings.TryNextReplica;
            var auth = AuthFactory();
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(replicas[i], $"{FacadeName}/{methodName}"));
            request.Content = JsonContent.Create(body, options: JsonOptions);
            if (auth.ApiKey != null)
                request.Headers.Add("X-Api-Key", auth.ApiKey);
            if (auth.SessionId != null)
                request.Headers.Add("X-Session-Id", auth.SessionId);
            try
            {
                using var response = await Http.SendAsync(request, timeout.Token);
                if ((int)response.StatusCode >= 500 && !last)
                    continue;
                var content = await response.Content.ReadAsStringAsync(timeout.Token);
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"{FacadeName}.{methodName} answered {(int)response.StatusCode}: {content}", null, response.StatusCode);
                return content;
            }
            catch (HttpRequestException e) when (e.StatusCode == null && !last)
            {
            }
        }
    }
}
