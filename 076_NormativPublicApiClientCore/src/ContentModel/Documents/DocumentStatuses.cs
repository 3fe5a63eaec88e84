/*
 * Named document status codes and a map from each code to its display title.
 */
using System.Collections.Generic;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public static class DocumentStatuses
    {
        public const int Actual = 1;
        public const int NotActual = 2;
        public const int Cancelled = 3;
        public const int NotInForce = 4;
        public const int Published = 6;

        /// <summary>
        /// Only the reference is readonly; any caller can still change the dictionary. Its indexer
        /// throws KeyNotFoundException for a code without a title, such as 5.
        /// </summary>
        public static readonly IDictionary<int, string> Statuses = new Dictionary<int, string>
        {
            {Actual, "Действует"},
            {NotActual, "Не действует"},
            {Cancelled, "Отменен"},
            {NotInForce, "Не вступил в силу"},
            {Published, "Опубликован"}
        };
    }
}
