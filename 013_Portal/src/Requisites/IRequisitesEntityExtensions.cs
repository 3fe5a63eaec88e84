using System;
using System.Collections.Generic;

namespace Portal.Requisites
{
    /// <summary>
    /// Методы-расширения для IRequisiteEntity (общие методы)
    /// </summary>
    public static class IRequisitesEntityExtensions
    {
        /// <summary>
        /// Both ';' and ' ' split lists, so "a;b c" gives three items.
        /// </summary>
        private static readonly char[] ListSeparators = { ';', ' ' };

        /// <summary>
        /// Возвращает сервис, создавший сущность, или NULL
        /// </summary>
        public static string GetCreatedByService(this IRequisitesEntity entity)
        {
            // Throws if entity.Requisites is null; none of these helpers check for it.
            return entity.Requisites.GetValueOrNull(AuxiliaryRequisites.CreatedByService);
        }

        /// <summary>
        /// Получает создателя пользователя. На случай, если он не был создан сервисом. В этом случае, он есть Guid в целевой строке(userId).
        /// </summary>
        public static Guid? GetCreatedByUser(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetGuidOrNull(AuxiliaryRequisites.CreatedByUser);
        }

        /// <summary>
        /// Возвращает дату создания сущности
        /// </summary>
        public static DateTime? GetCreatedAt(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetDateTimeOrNull(AuxiliaryRequisites.CreatedAt);
        }

        public static int? GetVersion(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetIntOrNull(AuxiliaryRequisites.Version);
        }

        /// <summary>
        /// Возвращает идентификаторы групп, в которые входит сущность, из реквизита auxiliary/groups.
        /// </summary>
        public static IEnumerable<Guid> GetGroups(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetGuidSequence(AuxiliaryRequisites.Groups, ListSeparators);
        }

        public static Guid? GetOwnedByUser(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetGuidOrNull(AuxiliaryRequisites.OwnedByUser);
        }

        #region Alias

        /// <summary>
        /// Была ли сущность объединена с другой и является являлась ложной
        /// </summary>
        internal static bool IsAlias(this IRequisitesEntity entity)
        {
            // An entity counts as an alias whenever merged-to holds any non-empty value.
            return entity.Requisites.HasNotEmptyValue(AuxiliaryRequisites.MergedTo);
        }

        /// <summary>
        /// Возвращает Id сущности, с которой объединена текущая сущность.
        /// </summary>
        internal static Guid GetAliasTarget(this IRequisitesEntity entity)
        {
            // Call this only after IsAlias returns true, because it reads merged-to as a required
            // Guid.
            return entity.Requisites.GetGuidValue(AuxiliaryRequisites.MergedTo);
        }

        #endregion

        #region DeleteMerge

        /// <summary>
        /// Была ли сущность удалена
        /// </summary>
        internal static bool IsDeleted(this IRequisitesEntity entity)
        {
            // The emptiness check comes first so that a missing or empty is-deleted flag reads as
            // false and is not parsed.
            return entity.Requisites.HasNotEmptyValue(AuxiliaryRequisites.IsDeleted) && entity.Requisites.GetBooleanValue(AuxiliaryRequisites.IsDeleted);
        }

        /// <summary>
        /// Возвращает идентификаторы сущностей, с которыми соединяется
        /// удаляемая сущность
        /// </summary>
        internal static IEnumerable<Guid> GetMergedEntities(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetGuidSequence(AuxiliaryRequisites.MergedEntities, ListSeparators);
        }

        /// <summary>
        /// Возвращает идентификатор реинкарнации
        /// </summary>
        internal static Guid GetIncarnation(this IRequisitesEntity entity)
        {
            // Reads incarnation as a required value, unlike the nullable getters above.
            return entity.Requisites.GetGuidValue(AuxiliaryRequisites.Incarnation);
        }

        /// <summary>
        /// Возвращает идентификаторы предыдущих реивкарнаций
        /// </summary>
        internal static IEnumerable<Guid> GetMergedIncarnations(this IRequisitesEntity entity)
        {
            return entity.Requisites.GetGuidSequence(AuxiliaryRequisites.MergedIncarnations, ListSeparators);
        }
        #endregion DeleteMerge
    }
}
