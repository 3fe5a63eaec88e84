using JetBrains.Annotations;

namespace Portal.Common
{
    /// <summary>
    /// Полная информация, нужная пользователю пакета для идентификации и авторизации.
    /// </summary>
    public class PortalCredentials
    {
        /// <summary>
        /// Holds the values as given; the rule that at least a key or a login pair is present is
        /// not checked here.
        /// </summary>
        public PortalCredentials([NotNull] string apiKey, string login = null, string password = null)
        {
            ApiKey = apiKey;
            Login = login;
            Password = password;
        }

        /// <summary>
        /// Хотя бы логин и пароль или хотя бы ApiKey должны быть указаны.
        /// Также логин и пароль имеют более высокий приоритет, чем ApiKey: сначала происходит попытка авторизации по логину и паролю.
        /// ApiKey используется, как только пользователь вышел из портала (перестал быть авторизованным).
        /// </summary>
        [NotNull]
        public string ApiKey { get; }

        /// <summary>
        /// Хотя бы логин и пароль или хотя бы ApiKey должны быть указаны.
        /// Также логин и пароль имеют более высокий приоритет, чем ApiKey: сначала происходит попытка авторизации по логину и паролю.
        /// ApiKey используется, как только пользователь вышел из портала (перестал быть авторизованным).
        /// </summary>
        public string Login { get; }

        /// <summary>
        /// Хотя бы логин и пароль или хотя бы ApiKey должны быть указаны.
        /// Также логин и пароль имеют более высокий приоритет, чем ApiKey: сначала происходит попытка авторизации по логину и паролю.
        /// ApiKey используется, как только пользователь вышел из портала (перестал быть авторизованным).
        /// </summary>
        public string Password { get; }
    }
}
