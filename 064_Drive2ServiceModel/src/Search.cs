using System.Collections.Generic;
using System.Text;
using Drive2.ServiceModel.ExtendedFilter;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура получения данных.
    /// </summary>
    public class Search
    {
        /// <summary>
        /// Path is marked NotNull, yet no null check is made here.
        /// </summary>
        public Search([NotNull] DocumentPath path)
        {
            Path = path;
        }

        /// <summary>
        /// Путь, в котором выполняет поиск searcher. Регистр пути не учитывается.
        /// </summary>
        [NotNull]
        public DocumentPath Path { get; internal set; }

        /// <summary>
        /// Фильтр документов в папке.
        /// </summary>
        [CanBeNull]
        public DriveFilter Filter { get; set; }

        /// <summary>
        /// Extended filter; either this or Filter makes ToString print "; Filter".
        /// </summary>
        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }

        /// <summary>
        /// Список полей документа, которые будут возвращены в ответ по запросу. По-умолчанию будут отданы все поля.
        /// Поддерживаются только поля документов.
        /// </summary>
        [CanBeNull]
        public IReadOnlyList<string> Projections { get; set; }

        /// <summary>
        /// Поле на основании которого производится сортировка возвращаемого списка
        /// </summary>
        [CanBeNull]
        public string SortOn { get; set; }

        /// <summary>
        /// Порядок сортировки возвращаемого списка. По-умолчанию — Ascending (по возрастанию).
        /// </summary>
        public SortOrder SortOrder { get; set; } = SortOrder.Ascending;


        /// <summary>
        /// Количество пропущенных документов. По-умолчанию — 0.
        /// </summary>
        public int Skip { get; set; } = 0;

        /// <summary>
        /// Необходимое количество возвращаемых документов. По-умолчанию — 100.
        /// </summary>
        public int Take { get; set; } = 100;

        /// <summary>
        /// Path always comes first, then only non-default settings. For example, Take 10 on path
        /// "a/b" gives "Path: a/b; Take: 10".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder($"{nameof(Path)}: {Path}");
            if(Filter != null || FilterEx != null) builder.Append("; Filter");
            if (Projections != null && Projections.Count > 0) builder.Append($"; {nameof(Projections)} count: {Projections.Count}");
            if (SortOn != null) builder.Append($"; {nameof(SortOn)}: {SortOn}");
            if (SortOrder != SortOrder.Ascending) builder.Append($"; {nameof(SortOrder)}: {SortOrder}");
            if (Skip != 0) builder.Append($"; {nameof(Skip)}: {Skip}");
            if (Take != 100) builder.Append($"; {nameof(Take)}: {Take}");
            return builder.ToString();
        }
    }
}
