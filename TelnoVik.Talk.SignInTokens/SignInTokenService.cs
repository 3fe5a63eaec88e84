/*
 * Issues and checks signed session tokens backed by stored SignInToken records. Issue fills
 * missing ids, stamps creation and expiry, stores the record and returns the signed string.
 * GetToken checks format, signature and expiry from the string alone, and only then looks up the
 * record by domain and key, rejecting it if its stored expiry has passed. Both rely on Sign with
 * the configured secret.
 */
using System.Security.Cryptography;
using System.Text;
using Backyard.Data;
using Microsoft.Extensions.Options;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.SignInTokens;

/// <summary>
/// A token reads "key.expiry.signature": the signature is HMAC-SHA256 over domain, key and expiry
/// (unix seconds), so a token is checked before the database is asked and works only in its domain.
/// </summary>
internal class SignInTokenService(IExtendedRepository<SignInToken> tokens, IOptions<SignInTokenSettings> settings) : ISignInTokenService
{
    public async Task<SignInToken?> GetToken(string domainId, string token)
    {
        var parts = token.Split('.');
        if (parts.Length != 3 || !long.TryParse(parts[1], out var expiry))
            return null;
        var expected = Sign(domainId, parts[0], expiry);
        // Compared in fixed time so the time taken does not show how much of the signature
        // matched; a token from another domain yields a different expected signature and fails
        // here.
        if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(parts[2])))
            return null;
        if (DateTimeOffset.FromUnixTimeSeconds(expiry) <= DateTimeOffset.UtcNow)
            return null;

        var key = parts[0];
        var stored = await tokens.GetAll().FirstOrDefaultAsync(t => t.DomainId == domainId && t.Key == key);
        return stored == null || stored.ExpirationDate <= DateTime.UtcNow ? null : stored;
    }

    public async Task<string> Issue(SignInToken signInToken)
    {
        // Caller-set Id and Key are kept; only null ones are generated.
        signInToken.Id ??= IdGenerator.Generate(16);
        signInToken.Key ??= IdGenerator.Generate(32);
        signInToken.CreateDate = DateTime.UtcNow;
        // Whole seconds, so the stored date and the signed expiry agree.
        var expiry = DateTimeOffset.UtcNow.Add(settings.Value.Lifetime).ToUnixTimeSeconds();
        signInToken.ExpirationDate = DateTimeOffset.FromUnixTimeSeconds(expiry).UtcDateTime;
        await tokens.AddAsync(signInToken);
        return $"{signInToken.Key}.{expiry}.{Sign(signInToken.DomainId, signInToken.Key, expiry)}";
    }

    /// <summary>
    /// Only sessions with anonymous info are renamed; an unknown key changes nothing.
    /// </summary>
    public async Task ChangeAnonymousName(string domainId, string tokenKey, string newName) =>
        await tokens.TryUpdateMany(t => t.DomainId == domainId && t.Key == tokenKey && t.AnonymousInfo != null,
                                   Builders<SignInToken>.Update.Set(t => t.AnonymousInfo!.Name, newName));

    private string Sign(string domainId, string key, long expiry)
    {
        var secret = settings.Value.Secret;
        if (string.IsNullOrEmpty(secret))
            throw new InvalidOperationException($"Не задан {SignInTokenSettings.SectionName}:{nameof(SignInTokenSettings.Secret)}");
        var mac = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes($"{domainId}\n{key}\n{expiry}"));
        // Base64url without padding, so the signature holds no dot and the token string splits
        // into exactly three parts.
        return Convert.ToBase64String(mac).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
