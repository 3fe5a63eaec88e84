using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Патч для изменения сервиса и времени жизни документа.
    /// </summary>
    public class Patch
    {
        /// <summary>
        /// Поля, которые нужно удалить. Имена полей должны быть указаны точно так же, как они указаны в документе,
        /// включая регистр. При удалении несуществующих полей, они игнорируются.
        /// Удаление служебных полей Drive игнорируется. Если одно поле указано и в UpdatedFields, и в DeletedFields,
        /// то поле будет удалено.
        /// Если отправленный patch не приводит к фактическому обновлению документа в базе, то документ не будет событием
        /// в зеркалах и клиенты не будут перезапросам его.
        /// </summary>
        [CanBeNull]
        public IReadOnlyList<string> DeletedFields { get; set; }

        /// <summary>
        /// Флаг смены времени истечения. Если True, то значение из NewExpiryTime установится новым PhysicalExpirationTime.
        /// В противном случае новое поле будет проигнорированно.
        /// </summary>
        public bool ExpiryTimeChanged { get; set; }

        /// <summary>
        /// Новое значение PhysicalExpirationTime.
        /// </summary>
        [CanBeNull]
        public DateTime? NewExpiryTime { get; set; }

        /// <summary>
        /// Обновленные поля документа. Не обновленные поля остаются неизменными. Если одно поле указано и в UpdatedFields, и в DeletedFields,
        /// то поле будет удалено.
        /// Если отправленный patch не приводит к фактическому обновлению документа в базе, то документ не будет событием
        /// в зеркалах и клиенты не будут перезапросам его.
        /// </summary>
        [CanBeNull]
        public IReadOnlyDictionary<string, DriveDocumentValue> UpdatedFields { get; set; }

        /// <summary>
        /// Optional content change carried with the patch; null leaves it out.
        /// </summary>
        [CanBeNull]
        public ContentAction Content { get; set; }
    }
}
