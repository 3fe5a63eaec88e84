/*
 * TOTP authentication request whose identifying values are fixed at construction, while the IP
 * address lives in UserRequestContext.
 */
using System;

namespace Portal.Auth
{
    public class AuthByTotpRequest
    {
        /// <summary>
        /// Initialized before either constructor body runs, so the first constructor can write
        /// IpAddress into it directly.
        /// </summary>
        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();
        
        public AuthByTotpRequest(Guid userId, string code, string partialFactorToken, string userIpAddress)
        {
            // Throws ArgumentNullException even for an empty string; userId and partialFactorToken
            // are not checked, so Guid.Empty and null pass.
            if (string.IsNullOrEmpty(code)) throw new ArgumentNullException(nameof(code));
            if (string.IsNullOrEmpty(userIpAddress)) throw new ArgumentNullException(nameof(userIpAddress));

            UserId = userId;
            Code = code;
            PartialFactorToken = partialFactorToken;
            UserRequestContext.IpAddress = userIpAddress;
        }
        /// <summary>
        /// Does not touch UserRequestContext; callers can set the IP through that settable
        /// property.
        /// </summary>
        public AuthByTotpRequest(Guid userId, string code, string partialFactorToken)
        {
            if (string.IsNullOrEmpty(code)) throw new ArgumentNullException(nameof(code));

            UserId = userId;
            Code = code;
            PartialFactorToken = partialFactorToken;
        }

        public Guid UserId { get; }

        public string Code { get; }

        public string PartialFactorToken { get; }
        
        /// <summary>
        /// Reads through the current UserRequestContext, so replacing that object changes the
        /// result, and a null context makes the getter throw.
        /// </summary>
        [Obsolete("Use AuthByTotpRequest.UserRequestContext.IpAddress")]
        public string UserIpAddress { get {return UserRequestContext.IpAddress; } }

        /// <summary>
        /// Если true - после успешной аутентификации второй фактор отключается для клиента.
        /// </summary>
        public bool? RememberSecondFactor { get; set; }
    }
}
