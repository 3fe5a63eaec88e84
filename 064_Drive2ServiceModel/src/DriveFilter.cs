using System;
using System.Linq;
using Kontur.Rest.Filter;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Фильтр по документам и папкам. Набор полей строится по иерархии, начиная с <see cref="ReservedFields"/> для всех документов.
    /// Для типов папок и документов мета-информации добавляются стандартные поля других реализаций Drive2, 
    /// затем — пользовательские. В одном фильтре можно использовать поля разных типов папок.
    /// Пользовательские поля с небезопасными именами для СУБД эскейпятся, поэтому обращения по ним к сервису и поля в
    /// ответах будут с теми же именами (после декодирования).
    /// Пример безопасных имен: [
    /// a,
    /// a.b,
    /// документ.внутренний.поле
    /// ]
    /// Пример небезопасных имен: [
    /// поле.с.точкой.,
    /// .,
    /// ,
    /// Поле3Уровень.Лорем_3 ₽ Ипсум ¶,
    /// 1полеСТочкой1Внутри.4поле.5поле.6поле
    /// ]
    /// Фильтр не зависит от регистра, значит обращение будет успешным даже если поля имеют разные имена в разных регистрах.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(FilterJsonConverter))]
    public class DriveFilter
    {
        /// <summary>
        /// One shared parser for all parsing; field names are matched ignoring case, which is why
        /// the filter is case-insensitive.
        /// </summary>
        private static readonly FilterParser FilterParser = new FilterParser(
            FilterRestrictions.DenyUniformNumericFieldNamesWithDigitTruncate,
            FilterOptions.IgnoreFieldNameCase,
            FilterSupportedTypes.All);

        /// <summary>
        /// Начать построение правила фильтрации по полю "_createdAt".
        /// </summary>
        public static IByDateTimeFitlerBuilder ByCreatedAt() => new FilterBuilder("_createdAt");

        /// <summary>
        /// Начать построение правила фильтрации по полю "_updatedAt".
        /// </summary>
        public static IByDateTimeFitlerBuilder ByUpdatedAt() => new FilterBuilder("_updatedAt");

        /// <summary>
        /// Начать построение правила фильтрации по полю "_path".
        /// </summary>
        public static IByStringFilterBuilder ByPath() => new FilterBuilder("_path");

        /// <summary>
        /// Начать построение правила фильтрации по полю "_depth".
        /// </summary>
        public static IByIntFilterBuilder ByDepth() => new FilterBuilder("_depth");

        /// <summary>
        /// Начать построение правила фильтрации по пользовательскому полю индексируемого документа.
        /// </summary>
        /// <param name="fieldName">Имя фильтруемого поля.</param>
        /// <exception cref="ArgumentException"><paramref name="fieldName"/> начинается с '_' — попытка фильтрации по служебному полю.</exception>
        public static FilterBuilder ByCustomField(string fieldName)
        {
            // Names starting with '_' are reserved for service fields such as "_path"; those have
            // their own typed builders.
            if (fieldName.StartsWith("_"))
                throw new ArgumentException("Custom field name cannot starts with reserved field prefix", nameof(fieldName));
            return new FilterBuilder(fieldName);
        }

        /// <summary>
        /// Начать построение правила фильтрации по пользовательскому полю-списку индексируемого документа.
        /// </summary>
        /// <param name="fieldName">Имя фильтруемого поля.</param>
        /// <exception cref="ArgumentException"><paramref name="fieldName"/> начинается с '_' — попытка фильтрации по служебному полю.</exception>
        public static IListFilterBuilder ByCustomListField(string fieldName)
        {
            // Same reserved-prefix rule as ByCustomField, applied to list fields.
            if (fieldName.StartsWith("_"))
                throw new ArgumentException("Custom field name cannot starts with reserved field prefix", nameof(fieldName));
            return new FilterBuilder(fieldName);
        }

        /// <summary>
        /// Throws FormatException on bad input; FilterJsonConverter turns that into
        /// ValidationException.
        /// </summary>
        internal static DriveFilter Parse(string filter) => new DriveFilter(FilterParser.Parse(filter));

        private DriveFilter(IFilter filter)
        {
            Filter = filter;
        }

        internal IFilter Filter { get; }

        /// <summary>
        /// Сделать логический оператор И между текущим фильтром и передаваемым параметром.
        /// </summary>
        /// <param name="driveFilter">Фильтр по документам и папкам.</param>
        public DriveFilter And(DriveFilter driveFilter)
        {
            // Builds a new node over both filters; neither operand is changed, so filters can be
            // reused in several combinations.
            return new DriveFilter(new LogicalFilter(LogicalOperator.And,
                new[] {Filter, driveFilter.Filter}));
        }

        /// <summary>
        /// Сделать логический оператор ИЛИ между текущим фильтром и передаваемым параметром.
        /// </summary>
        /// <param name="driveFilter">Фильтр по документам и папкам.</param>
        public DriveFilter Or(DriveFilter driveFilter)
        {
            return new DriveFilter(new LogicalFilter(LogicalOperator.Or,
                new[] {Filter, driveFilter.Filter}));
        }

        /// <summary>
        /// Field names are escaped on output, so names unsafe for the store survive a round trip
        /// through Parse.
        /// </summary>
        public override string ToString() => Filter.SerializeToString(FilterFieldFormatMode.EscapeFieldName);

        /// <summary>
        /// One builder implements all typed interfaces; the static entry points return a narrower
        /// interface to limit the allowed comparisons per reserved field.
        /// </summary>
        public class FilterBuilder : IByDateTimeFitlerBuilder, IByStringFilterBuilder, IByIntFilterBuilder,
            IListFilterBuilder
        {
            private readonly string fieldName;

            internal FilterBuilder(string fieldName)
            {
                this.fieldName = fieldName;
            }

            /// <summary>
            /// Равенство.
            /// </summary>
            public DriveFilter Equal(int filterValue) =>
                SetFilterProperties(ComparisonOperator.Equal, filterValue);

            public DriveFilter Equal(long filterValue) =>
                SetFilterProperties(ComparisonOperator.Equal, filterValue);

            public DriveFilter Equal(Guid filterValue) => SetFilterProperties(ComparisonOperator.Equal, filterValue);

            public DriveFilter Equal(string filterValue) =>
                SetFilterProperties(ComparisonOperator.Equal, filterValue);

            public DriveFilter Equal(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.Equal, filterValue);

            public DriveFilter Equal(bool filterValue) =>
                SetFilterProperties(ComparisonOperator.Equal, filterValue);

            /// <summary>
            /// Неравенство.
            /// </summary>
            public DriveFilter NotEqual(int filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            public DriveFilter NotEqual(long filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            public DriveFilter NotEqual(Guid filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            public DriveFilter NotEqual(string filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            public DriveFilter NotEqual(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            public DriveFilter NotEqual(bool filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqual, filterValue);

            /// <summary>
            /// Больше.
            /// </summary>
            public DriveFilter More(int filterValue) =>
                SetFilterProperties(ComparisonOperator.Greater, filterValue);

            public DriveFilter More(long filterValue) =>
                SetFilterProperties(ComparisonOperator.Greater, filterValue);

            public DriveFilter More(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.Greater, filterValue);


            /// <summary>
            /// Больше либо равно.
            /// </summary>
            public DriveFilter MoreOrEqual(int filterValue) =>
                SetFilterProperties(ComparisonOperator.GreaterOrEqual, filterValue);

            public DriveFilter MoreOrEqual(long filterValue) =>
                SetFilterProperties(ComparisonOperator.GreaterOrEqual, filterValue);

            public DriveFilter MoreOrEqual(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.GreaterOrEqual, filterValue);

            /// <summary>
            /// Меньше.
            /// </summary>
            public DriveFilter Less(int filterValue) =>
                SetFilterProperties(ComparisonOperator.Less, filterValue);

            public DriveFilter Less(long filterValue) =>
                SetFilterProperties(ComparisonOperator.Less, filterValue);

            public DriveFilter Less(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.Less, filterValue);

            /// <summary>
            /// Меньше либо равно.
            /// </summary>
            public DriveFilter LessOrEqual(int filterValue) =>
                SetFilterProperties(ComparisonOperator.LessOrEqual, filterValue);

            public DriveFilter LessOrEqual(long filterValue) =>
                SetFilterProperties(ComparisonOperator.LessOrEqual, filterValue);

            public DriveFilter LessOrEqual(DateTime filterValue) =>
                SetFilterProperties(ComparisonOperator.LessOrEqual, filterValue);

            /// <summary>
            /// Начинается со строки, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCasePrefix(string filterValue) =>
                SetFilterProperties(ComparisonOperator.PrefixIgnoreCase, filterValue);

            /// <summary>
            /// Не начинается со строки, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCaseNotPrefix(string filterValue) =>
                SetFilterProperties(ComparisonOperator.NotPrefixIgnoreCase, filterValue);

            /// <summary>
            /// Совпадает со строкой, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCaseEqual(string filterValue) => 
                SetFilterProperties(ComparisonOperator.EqualIgnoreCase, filterValue);

            /// <summary>
            /// Не совпадает со строкой, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCaseNotEqual(string filterValue) =>
                SetFilterProperties(ComparisonOperator.NotEqualIgnoreCase, filterValue);

            /// <summary>
            /// Содержит подстроку, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCaseSubstring(string filterValue) =>
                SetFilterProperties(ComparisonOperator.SubstringIgnoreCase, filterValue);

            /// <summary>
            /// Не содержит подстроку, регистр игнорируется.
            /// </summary>
            public DriveFilter IgnoreCaseNotSubstring(string filterValue) => 
                SetFilterProperties(ComparisonOperator.NotSubstringIgnoreCase, filterValue);

            /// <summary>
            /// Every overload funnels here; typed arguments are converted to DriveDocumentValue
            /// implicitly, and its Value goes into the comparison.
            /// </summary>
            private DriveFilter SetFilterProperties(ComparisonOperator @operator, DriveDocumentValue value) =>
                new DriveFilter(new ComparisonFilter(
                    new FilterField(fieldName, value.Value, FilterSupportedTypes.All), @operator));

            /// <summary>
            /// Explicit implementation: list operators are reachable only through
            /// IListFilterBuilder, so ByCustomField callers don't see them.
            /// </summary>
            DriveFilter IListFilterBuilder.ContainsInList(string filterValue) => SetFilterProperties(
                ComparisonOperator.ListContains, filterValue);

            DriveFilter IListFilterBuilder.NotContainsInList(string filterValue) => SetFilterProperties(
                ComparisonOperator.ListNotContains, filterValue);
        }

        public interface IByDateTimeFitlerBuilder
        {
            DriveFilter Equal(DateTime filterValue);
            DriveFilter NotEqual(DateTime filterValue);
            DriveFilter Less(DateTime filterValue);
            DriveFilter LessOrEqual(DateTime filterValue);
            DriveFilter More(DateTime filterValue);
            DriveFilter MoreOrEqual(DateTime filterValue);
        }

        public interface IByIntFilterBuilder
        {
            DriveFilter Equal(int filterValue);
            DriveFilter NotEqual(int filterValue);
            DriveFilter Less(int filterValue);
            DriveFilter LessOrEqual(int filterValue);
            DriveFilter More(int filterValue);
            DriveFilter MoreOrEqual(int filterValue);
        }

        public interface IByStringFilterBuilder
        {
            DriveFilter Equal(string filterValue);
            DriveFilter NotEqual(string filterValue);
            DriveFilter IgnoreCasePrefix(string filterValue);
            DriveFilter IgnoreCaseNotPrefix(string filterValue);
            DriveFilter IgnoreCaseSubstring(string filterValue);
            DriveFilter IgnoreCaseNotSubstring(string filterValue);
            DriveFilter IgnoreCaseEqual(string filterValue);
            DriveFilter IgnoreCaseNotEqual(string filterValue);
        }

        public interface IListFilterBuilder
        {
            DriveFilter ContainsInList(string filterValue);
            DriveFilter NotContainsInList(string filterValue);
        }
    }
}
