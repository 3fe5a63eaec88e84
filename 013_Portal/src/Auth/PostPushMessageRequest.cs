using System;

namespace Portal.Auth
{
    /// <summary>
    /// Starts a push sign-in for a user.
    /// </summary>
    public class PostPushMessageRequest
    {
        /// <summary>
        /// ExternalClientId may be null.
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// Id клиента внешнего сервиса в портале.
        /// </summary>
        public Guid? ExternalClientId { get; set; }
        /// <summary>
        /// Промежуточный токен со статусом успешной аутентификации по одному фактору.
        /// </summary>
        public string PartialFactorToken { get; set; }
    }
}
