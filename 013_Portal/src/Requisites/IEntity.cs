using System;
using Portal.Requisites;

namespace Portal.Requisites
{
    /// <summary>
    /// Обертка над РСкоды
    /// </summary>
    public interface IEntity : IRequisitesEntity
    {
        /// <summary>
        /// Уникальный ключ сущности (сервис)
        /// </summary>
        Guid Id { get; }
    }
}
