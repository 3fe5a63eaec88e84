/*
 * Tests several Portal client pieces in memory: a stream that joins two streams, response mappers
 * for certificate sign-in and Enigma raw content, the Enigma proxy's bypass rule, and how the
 * login-and-password provider handles a failed session refresh. Nested helpers supply a stream
 * that yields one byte per read and has no length, a clock the test can move, and a dispatch proxy
 * that answers as the auth client. None of the tests waits on a real service.
 */
using System.Reflection;
using System.Text;
using Portal.Auth;
using Portal.ClientEx.Alwiss;
using Portal.ClientEx.Auth.Mappers;
using Portal.ClientEx.Common.Authentication;
using Portal.ClientEx.Common.Extensions;
using Portal.ClientEx.Enigma.Proxy;
using Portal.Common;
using Portal.Enigma.Client;
using Portal.Requisites;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Logging.Abstractions;

namespace Portal.Tests;

#pragma warning disable CS0618
public class ClientExTests
{
    [Fact]
    public void Stream_union_reads_every_byte_of_network_like_sources()
    {
        // Each read of the first source returns at most one byte and Length throws, so the union
        // has to keep reading through short reads and can't rely on a length. With [1, 2, 3] that
        // takes three reads before it moves on to [4, 5].
        var union = new StreamUnion(new NetworkLikeStream([1, 2, 3]), new MemoryStream([4, 5]));
        var target = new MemoryStream();

        union.CopyTo(target);

        Assert.Equal([1, 2, 3, 4, 5], target.ToArray());
    }

    [Fact]
    public async Task Stream_union_reads_every_byte_of_network_like_sources_async()
    {
        // This is the async path of the same case. The helper overrides both ReadAsync overloads,
        // so the one-byte limit holds whichever overload CopyToAsync uses.
        var union = new StreamUnion(new NetworkLikeStream([1, 2, 3]), new MemoryStream([4]));
        var target = new MemoryStream();

        await union.CopyToAsync(target);

        Assert.Equal([1, 2, 3, 4], target.ToArray());
    }

    [Fact]
    public void Cert_error_without_body_maps_to_a_service_error_with_its_code()
    {
        // A 503 with no body at all: both mappers must still produce a ServiceError that carries
        // the raw code, instead of failing on missing content.
        var registered = RegisterByCertResponseMapper.Instance.Map(new Response(ResponseCode.ServiceUnavailable));
        var authenticated = AuthByCertResponseMapper.Instance.Map(new Response(ResponseCode.ServiceUnavailable));

        Assert.Equal((OperationStatus.ServiceError, 503), (registered.Status, registered.ServiceResponseCode));
        Assert.Equal((OperationStatus.ServiceError, 503), (authenticated.Status, authenticated.ServiceResponseCode));
    }

    [Fact]
    public void Cert_sign_in_error_code_with_no_status_maps_to_unknown_error()
    {
        // The body is valid JSON whose code, 999, the test expects to match no known error status,
        // so the mapper must fall back to UnknownError.
        var body = new Content(Encoding.UTF8.GetBytes("{\"code\":999,\"message\":\"no\"}"));

        var result = AuthByCertResponseMapper.Instance.Map(new Response(ResponseCode.BadRequest, body));

        Assert.Equal(ErrorStatus.UnknownError, result.ServiceErrorStatus);
    }

    [Fact]
    public void Enigma_server_error_with_a_body_maps_to_an_unknown_service_error()
    {
        // The body "failed" is not JSON. The mapper must still report the 500 as a service error
        // with UnknownError.
        var result = EnigmaRawContentResponseMapper.Instance.Map(new Response(ResponseCode.InternalServerError, new Content(Encoding.UTF8.GetBytes("failed"))));

        Assert.Equal((OperationStatus.ServiceError, 500, ErrorStatus.UnknownError), (result.Status, result.ServiceResponseCode, result.ServiceErrorStatus));
    }

    [Fact]
    public void Proxy_with_target_hosts_proxies_paths_on_those_hosts()
    {
        // Only paths on the target host, including ones with a query string, go through the proxy
        // and are not bypassed. Any other host is bypassed.
        var proxy = new EnigmaProxy(null, new FixedClusterProvider(new Uri("http://127.0.0.1:1/")), [new Uri("https://enigma.example/")]);

        Assert.False(proxy.IsBypassed(new Uri("https://enigma.example/v1/encrypt?x=1")));
        Assert.True(proxy.IsBypassed(new Uri("https://other.example/v1/encrypt")));
    }

    [Fact]
    public void Failed_session_refresh_gives_no_session_instead_of_throwing()
    {
        // One factory instance fills both factory parameters of the provider.
        var factory = new MinimalClusterClientFactory();
        var provider = new LoginAndPasswordAuthenticationProvider(new PortalCredentials("key", Guid.NewGuid().ToString(), "pw"), new SilentLog(), factory, factory);
        var clock = new Clock();
        provider.TimeService = clock;
        // The proxy answers AuthByPassAsync2 with session "sid-1" and throws for any other method.
        // So the first GetSessionId signs in, and any later refresh call fails.
        provider.AuthClient = FailingRefreshAuthClient.Create();

        Assert.Equal("sid-1", provider.GetSessionId());
        // Moving the clock an hour ahead makes the provider call the auth client again. That call
        // throws, and the provider must return null rather than let the exception escape.
        clock.Now = clock.Now.AddHours(1);

        Assert.Null(provider.GetSessionId());
    }

    /// <summary>
    /// Behaves like a network stream: it can't seek, has no length, and each read returns at most
    /// one byte whatever count is asked for.
    /// </summary>
    private sealed class NetworkLikeStream(byte[] bytes) : MemoryStream(bytes)
    {
        public override bool CanSeek => false;

        public override long Length => throw new NotSupportedException();

        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
            base.ReadAsync(buffer, offset, Math.Min(count, 1), cancellationToken);

        public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) =>
            base.ReadAsync(buffer[..Math.Min(buffer.Length, 1)], cancellationToken);
    }

    /// <summary>
    /// Now is a public field, so a test can move time forward and every call to GetCurrentUtcTime
    /// sees the change.
    /// </summary>
    private sealed class Clock : ITimeService
    {
        public DateTime Now = DateTime.UtcNow;

        public DateTime GetCurrentUtcTime() => Now;
    }

    public class FailingRefreshAuthClient : DispatchProxy
    {
        public static IAuthClient Create() => Create<IAuthClient, FailingRefreshAuthClient>();

        /// <summary>
        /// Dispatches on the method name. Sign-in by password succeeds, and every other member
        /// throws, which plays the part of a failed refresh.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name switch
        {
            nameof(IAuthClient.AuthByPassAsync2) => Task.FromResult(OperationResult<SessionResponse>.CreateSuccessful(200, new SessionResponse { Sid = "sid-1" })),
            _ => throw new InvalidOperationException("refresh failed")
        };
    }
}
