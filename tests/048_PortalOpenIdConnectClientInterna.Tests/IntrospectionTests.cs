/*
 * Tests request building and response parsing in the internal OpenID Connect client. The
 * introspection test runs a one-shot HttpListener on a free loopback port and records the path,
 * Authorization header and body of the single request it receives. It answers with fixed JSON. The
 * other two tests only inspect the form body that RequestFactory builds.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Portal.OpenIdConnect.Client.Internal;
using Portal.OpenIdConnect.Client.Internal.Factories;
using Vostok.Logging.Abstractions;

namespace PortalOpenIdConnectClientInternal.Tests;

public class IntrospectionTests
{
    [Fact]
    public async Task Introspects_a_token_at_the_identity_service_and_splits_its_scope()
    {
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        string path = null, authorization = null, body = null;
        // Serves exactly one request; awaiting serve after SendAsync makes the recorded values
        // visible before the assertions run.
        var serve = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            path = context.Request.Url!.AbsolutePath;
            authorization = context.Request.Headers["Authorization"];
            body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            // The scope value holds two names separated by two spaces, and the parse must yield
            // exactly two scope claims with no empty one.
            var reply = Encoding.UTF8.GetBytes("{\"active\":true,\"sub\":\"u1\",\"scope\":\"profile  email\"}");
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(reply);
            context.Response.Close();
        });

        var client = ClusterClientFactory.GetClusterClient(new SilentLog(), new Uri($"http://127.0.0.1:{port}/"));
        var request = new RequestFactory(new ClientCredentials { ClientId = "app", ClientSecret = "s3cret" })
            .IntrospectionRequest(new IntrospectionRequest { Token = "tok en" });
        var result = await client.SendAsync(request, timeout: TimeSpan.FromSeconds(10));
        await serve;

        Assert.Equal("/connect/introspect", path);
        // The client id and secret are joined with a colon, UTF-8 encoded, then Base64 encoded
        // into a Basic header.
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("app:s3cret")), authorization);
        // The space inside the token is form-encoded as %20.
        Assert.Equal("token=tok%20en", body);
        var response = new ResponseBuilder().BuildResponse<IntrospectionResponse>(result.Response.Content);
        Assert.Equal(new[] { "active=true", "sub=u1", "scope=profile", "scope=email" },
            response.Claims.Select(c => $"{c.Type}={c.Value}"));
    }

    [Fact]
    public void Token_exchange_with_an_empty_access_token_sends_the_refresh_token()
    {
        // An empty access token makes the factory send the refresh token as the subject token,
        // with the refresh token type.
        var request = new RequestFactory(new ClientCredentials { ClientId = "app", ClientSecret = "s3cret" })
            .TokenExchangeRequest(new TokenExchangeRequest { AccessToken = "", RefreshToken = "rt" });

        var body = request.Content!.ToString();
        Assert.Contains("subject_token_type=urn%3Aietf%3Aparams%3Aoauth%3Atoken-type%3Arefresh_token", body);
        Assert.Contains("subject_token=rt", body);
    }

    [Fact]
    public void Factory_without_credentials_uses_the_request_credentials()
    {
        // The factory has no credentials of its own, so client_id and client_secret from each
        // request lead the form body.
        var factory = new RequestFactory();

        var exchange = factory.TokenExchangeRequest(new TokenExchangeRequest { ClientId = "app", ClientSecret = "s3cret", AccessToken = "at" });
        var revocation = factory.RevocationTokenRequest(new RevocationTokenRequest { ClientId = "app", ClientSecret = "s3cret", Token = "at" });

        Assert.StartsWith("client_id=app&client_secret=s3cret&", exchange.Content!.ToString());
        Assert.StartsWith("client_id=app&client_secret=s3cret&", revocation.Content!.ToString());
    }

    /// <summary>
    /// Port 0 lets the OS pick a free loopback port, and the listener is stopped so that
    /// HttpListener can bind that port.
    /// </summary>
    private static int FreePort()
    {
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        return port;
    }
}
