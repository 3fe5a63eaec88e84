using System.Collections.Generic;
using Drive2.ServiceModel.ExtendedFilter;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Описание представления, которое является одним из способов группировки документов.
    /// </summary>
    public class View
    {
        /// <summary>
        /// Создание объекта представления folder'а.
        /// </summary>
        /// <param name="name">Название представления.</param>
        /// <param name="path">Путь к папке, в которой создается представление.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="name"/> равен <c>null</c> или <see cref="string.Empty"/>
        /// <para/><paramref name="path"/> равен <c>null</c>.
        /// </exception>
        public View(string name, DocumentPath path)
        {
            // An empty name is rejected the same as null.
            if (string.IsNullOrEmpty(name))
                throw new System.ArgumentNullException(nameof(name));
            Name = name;
            Path = path ?? throw new System.ArgumentNullException(nameof(path));
        }

        public string Name { get; }
        public DocumentPath Path { get; }

        [CanBeNull]
        public DriveFilter Filter { get; set; }

        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }

        /// <summary>
        /// Список полей документа, которые будут возвращены в ответ по запросу. По-умолчанию будут отданы все поля.
        /// Поддерживаются только поля документов.
        /// </summary>
        [CanBeNull]
        public IReadOnlyList<string> Projections { get; set; }

        /// <summary>
        /// Optional indexes for the view; null means none given.
        /// </summary>
        [CanBeNull]
        public IReadOnlyList<Index> Indices { get; set; }
    }
}
