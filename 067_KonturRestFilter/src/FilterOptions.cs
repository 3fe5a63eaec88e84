using System;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    /// <summary>
    /// Задает опции фильтра
    /// </summary>
    [PublicAPI, Flags]
    public enum FilterOptions
    {
        /// <summary>
        /// Режим по умолчанию
        /// </summary>
        Default = 0,

        /// <summary>
        /// Если установлен, то тип поля не будет сконвертирован при парсинге
        /// </summary>
        NotResolveFieldValueType = 1 << 0,
        /// <summary>
        /// Корректно обрабатываются экранированные кавычки и фигурные скобки 
        /// </summary>
        SupportBracesAndEscapedQuotes = 1 << 1,
        /// <summary>
        /// Имена полей приводятся к нижнему регистру при парсинге
        /// </summary>
        IgnoreFieldNameCase = 1 << 2
    }
}
