using System;

namespace Portal.Auth
{
    /// <summary>
    /// Links an external service user id to a portal user by phone or UserId.
    /// </summary>
    public class RegisterExternalServiceIdRequest
    {
        /// <summary>
        /// This is a field rather than a property and is internal, so callers outside the assembly
        /// cannot set it.
        /// </summary>
        internal string ServiceName;

        /// <summary>
        /// ID пользователя во внешней системе.
        /// </summary>
        public string ServiceUserId { get; set; }

        /// <summary>
        /// Номер телефона пользователя.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// ID пользователя в Портале.
        /// </summary>
        public Guid? UserId { get; set; }
    }
}
