using System;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Partial update to OpenIdSettings. Every member is nullable, so null can mean "leave
    /// unchanged", while a value set on a matching property of OpenIdSettings replaces it.
    /// </summary>
    public class OpenIdSettingsPatch
    {
        /// <summary>
        /// Наименование клиента. Отображается на странице авторизации.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// URI приложения. Отображается на странице авторизации.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// Режим работы ключа. При закрытом режиме доступно ограниченное количество клиентов.
        /// </summary>
        public ApiMode? ApiMode { get; set; }

        /// <summary>
        /// Какие типы клиентов поддерживает ВС. Значения из списка ClientModes.
        /// </summary>
        public string[] ClientModes { get; set; }

        /// <summary>
        /// Дополнительные параметры при перенаправлении на портал для авторизации.
        /// </summary>
        public string LoginParams { get; set; }

        /// <summary>
        /// URI перенаправления для авторизации через облачную EP.
        /// </summary>
        public string[] RedirectUris { get; set; }

        /// <summary>
        /// URI перенаправления для выхода из системы.
        /// </summary>
        public string[] LogoutRedirectUris { get; set; }

        /// <summary>
        /// Признак необходимости использовать refresh_token повторно при каждом вызове.
        /// </summary>
        public bool? ReuseRefreshToken { get; set; }

        /// <summary>
        /// Признак установки сессионной кук только для текущего конечного домена, заменяющей настройку domain_hint.
        /// </summary>
        public bool? UseStrictAuthentication { get; set; }

        /// <summary>
        /// Признак генерации в облаке строкового токена JWT вместо Reference token.
        /// </summary>
        public bool? UseJwtAccessToken { get; set; }

        /// <summary>
        /// Показывать ли страницу подтверждения доступа к сервису.
        /// </summary>
        public bool? ShowUserConsent { get; set; }

        /// <summary>
        /// Использовать PKCE для запросов авторизации.
        /// </summary>
        public bool? RequirePkce { get; set; }

        /// <summary>
        /// Период жизни refresh_token c обновлением срока действия (скользящее окно) (в секундах).
        /// </summary>
        public TimeSpan? RefreshTokenSlidingLifeTime { get; set; }

        /// <summary>
        /// Период жизни id_token (в секундах).
        /// </summary>
        public TimeSpan? IdTokenLifeTime { get; set; }
    }
}
