using System;

namespace Drive2.Client.Core
{
    /// <summary>
    /// Gives the portal session a request is authorized with; null sends the request without one.
    /// </summary>
    public interface IAuthProvider
    {
        string GetSessionId();
    }

    public class AuthProvider : IAuthProvider
    {
        private readonly Func<string> getSessionId;

        public AuthProvider(Func<string> getSessionId)
        {
            this.getSessionId = getSessionId ?? throw new ArgumentNullException(nameof(getSessionId));
        }

        public string GetSessionId() => getSessionId();
    }
}
