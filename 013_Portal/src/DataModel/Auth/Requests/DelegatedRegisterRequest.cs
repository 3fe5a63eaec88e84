/*
 * Registration data for a login: password, requisites, an optional user id and an optional link
 * lifetime.
 */
using System;

namespace Portal.DataModel.Auth.Requests
{
    public class DelegatedRegisterRequest
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public Portal.Requisites.Requisites Requisites { get; set; }

        public Guid? UserId { get; set; }

        /// <summary>
        /// Backing field for LinkTTL; the property reads and writes it without checks.
        /// </summary>
        private TimeSpan? _linkTTL;

        public TimeSpan? LinkTTL
        {
            get => _linkTTL;
            set => _linkTTL = value;
        }
    }
}
