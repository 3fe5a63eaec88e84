/*
 * Passes a request to rename an anonymous participant, identified by domain and token key,
 * straight to the sign-in token service and awaits it.
 */
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.WebSockets;

public class SignInTokenHandler : IAnonymousTokenHandler
{
    public SignInTokenHandler(ISignInTokenService signInTokens)
    {
        _signInTokens = signInTokens;
    }

    public async Task ChangeAnonymousName(string domainId, string tokenKey, string newName)
    {
        await _signInTokens.ChangeAnonymousName(domainId, tokenKey, newName);
    }

    private readonly ISignInTokenService _signInTokens;
}
