using System.Collections.Generic;
using System.Text;
using Drive2.ServiceModel.ExtendedFilter;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура получения документов из представления.
    /// </summary>
    public class OnViewSearch
    {
        /// <summary>
        /// Фильтр документов в представлении.
        /// </summary>
        [CanBeNull]
        public DriveFilter Filter { get; set; }

        /// <summary>
        /// Extended filter; ToString reports a filter if either this or Filter is set.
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
        /// Only non-default values appear; each starts with "; ". For example, Skip 20 and Take 50
        /// give "; Skip: 20; Take: 50".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            if (Filter != null || FilterEx != null) builder.Append("; Filter");
            if (Projections != null && Projections.Count > 0) builder.Append($"; {nameof(Projections)} count: {Projections.Count}");
            if (SortOn != null) builder.Append($"; {nameof(SortOn)}: {SortOn}");
            if (SortOrder != SortOrder.Ascending) builder.Append($"; {nameof(SortOrder)}: {SortOrder}");
            if (Skip != 0) builder.Append($"; {nameof(Skip)}: {Skip}");
            if (Take != 100) builder.Append($"; {nameof(Take)}: {Take}");
            return builder.ToString();
        }
    }
}
