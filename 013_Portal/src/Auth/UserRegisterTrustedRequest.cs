/*
 * Immutable trusted registration request that stores its constructor arguments unchecked, so login
 * may be null, and serializes itself through the shared Common.JsonSerializer.Instance.
 */
using System;

namespace Portal.Auth
{
    public class UserRegisterTrustedRequest
    {
        /// <param name="login">Логин или номер телефона</param>
        public UserRegisterTrustedRequest(string login, string password = null, Requisites.Requisites requisites = null, string ipAddress = null, Guid? userId = null)
        {
            Login = login;
            Password = password;
            Requisites = requisites;
            IpAddress = ipAddress;
            UserId = userId;
        }

        /// <summary>
        /// Логин или номер телефона
        /// </summary>
        public string Login { get; }

        public string Password { get; }

        public Requisites.Requisites Requisites { get; }

        public string IpAddress { get; }

        public Guid? UserId { get; }

        /// <summary>
        /// Unlike ToJson in the other registration requests, this one has no TESTING branch, so
        /// every build uses the shared instance.
        /// </summary>
        public string ToJson()
        {
            return Common.JsonSerializer.Instance.Serialize(this);
        }
    }
}
