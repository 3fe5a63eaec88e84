using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk
{
    /// <summary>
    /// Сервис для работы с группами киосков
    /// </summary>
    public interface IKioskGroupService
    {
        /// <summary>
        /// Создать группу киосков
        /// </summary>
        /// <param name="domain">Домен</param>
        /// <param name="title">Название группы</param>
        /// <param name="parentKey">Идентификатор родительской группы. Если не задан, то будет помещена в корневую группу</param>
        /// <param name="position">Позиция в группе
        /// <para>
        /// <value>null или 0</value> - в начало
        /// </para>
        /// <para>
        /// <value>больше 0</value> - в позицию
        /// </para>
        /// </param>
        Task<KioskGroup> Create(UserDomain domain, string title, string? parentKey, int? position);

        /// <summary>
        /// Получить все группы
        /// </summary>
        /// <param name="domainId">Идентификатор домена</param>
        /// <returns>Список всех групп</returns>
        Task<IReadOnlyCollection<KioskGroup>> Find(string domainId);

        /// <summary>
        /// Обновить группу киосков
        /// </summary>
        /// <param name="domain">Домен</param>
        /// <param name="groupKey">Уникальный идентификатор группы киосков</param>
        /// <param name="title">Название группы</param>
        /// <param name="parentKey">Идентификатор родительской группы. Если не задан, то будет помещена в корневую группу</param>
        /// <param name="position">Позиция в группе
        /// <para>
        /// <value>null или 0</value> - в начало
        /// </para>
        /// <para>
        /// <value>больше 0</value> - в позицию
        /// </para>
        /// </param>
        Task<KioskGroup> Update(UserDomain domain, string groupKey, string title, string? parentKey, int? position);

        /// <summary>
        /// Removes the group identified by groupKey within the domain.
        /// </summary>
        Task Remove(UserDomain domain, string groupKey);

        /// <summary>
        /// Формирование показа группы киосков пример: "Главная группа/Дочерняя1/Дочерняя1.1"
        /// </summary>
        /// <param name="domainId">Идентификатор домена</param>
        /// <param name="groupKeys">Идентификаторы групп киосков для нахождения полных путей</param>
        /// <returns>Словарь групп киосков с ключом группы и полным путем</returns>
        Task<IDictionary<string, string>> GetPathsToGroupsByGroupKeys(string domainId, IEnumerable<string> groupKeys);
    }
}
