using System.Text;
using Drive2.ServiceModel.ExtendedFilter;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура получения количества документов из представления.
    /// </summary>
    public class OnViewCount
    {
        /// <summary>
        /// Фильтр документов в представлении.
        /// </summary>
        [CanBeNull]
        public DriveFilter Filter { get; set; }

        /// <summary>
        /// Extended filter set alongside or instead of Filter; ToString treats either as a filter
        /// being present.
        /// </summary>
        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }

        /// <summary>
        /// Количество пропущенных документов. По-умолчанию — 0.
        /// </summary>
        public int Skip { get; set; } = 0;

        /// <summary>
        /// Необходимое количество возвращаемых документов. По-умолчанию — 2147483647.
        /// </summary>
        public int Take { get; set; } = int.MaxValue;

        /// <summary>
        /// Lists only values that differ from the defaults (Skip 0, Take int.MaxValue); a default
        /// request gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            if (Filter != null || FilterEx != null) builder.Append("; Filter");
            if (Skip != 0) builder.Append($"; {nameof(Skip)}: {Skip}");
            if (Take != int.MaxValue) builder.Append($"; {nameof(Take)}: {Take}");
            return builder.ToString();
        }
    }
}
