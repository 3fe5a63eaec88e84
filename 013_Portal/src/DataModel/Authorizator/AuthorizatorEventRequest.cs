using Portal.Common;
using System.Collections.Generic;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Параметры запроса к потоку событий Authorizator.
    /// </summary>
    public class AuthorizatorEventRequest
    {
        /// <summary>
        /// Позиция, с которой следует прочитать поток событий.
        /// </summary>
        public long? Offset { get; set; }

        /// <summary>
        /// Количество событий, которые следует прочитать.
        /// </summary>
        public int? Take { get; set; }

        /// <summary>
        /// Признак того, что необходимо прочитать события с конца потока. При установленном флаге <see cref="Take" /> игнорируется.
        /// </summary>
        public bool? ReadFromEnd { get; set; }

        /// <summary>
        /// Типы событий. Если null, то все события.
        /// </summary>
        public IList<EventType> Types { get; set; }
    }
}
