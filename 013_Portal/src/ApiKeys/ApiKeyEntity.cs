using System;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Stored API key record. ApiKey and ActualApiKey link a revoked key to the key it was
    /// exchanged for.
    /// </summary>
    public class ApiKeyEntity
    {
        /// <summary>
        /// Guid приоритетного ключа
        /// Для отозванного ключа - Guid, на который произошел обмен
        /// Для активного ключа - тот же, что и в ApiKey
        /// </summary>
        public Guid ApiKey { get; set; }

        /// <summary>
        /// Наименование сервиса
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Наименование команды
        /// </summary>
        public string Team { get; set; }

        /// <summary>
        /// ЭП ответственного сотрудника
        /// </summary>
        public string Responsible { get; set; }

        /// <summary>
        /// Набор требований, которые должен удовлетворять клиент.
        /// </summary>
        public string[] Claims { get; set; }

        /// <summary>
        /// Guid предпочтительного ключа
        /// </summary>
        public Guid? ActualApiKey { get; set; }

        /// <summary>
        /// Дата обмена ключа
        /// </summary>
        public DateTime? ReissuedAt { get; set; }

        /// <summary>
        /// Дата разрешения конфликта ключей
        /// </summary>
        public DateTime? ResolvedAt { get; set; }
    }
}
