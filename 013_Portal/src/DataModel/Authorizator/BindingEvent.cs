using Portal.Common;
using System;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Событие привязки/отвязки объекта к/от контейнеру учетной записи.
    /// </summary>
    public class BindingEvent : EventBase
    {
        /// <summary>
        /// Идентификатор учетной записи, в рамках которой была привязка/отвязка.
        /// </summary>
        public Guid AccountId { get; set; }

        /// <summary>
        /// Идентификатор объекта, который был привязан/отвязан.
        /// </summary>
        public Identifier Object { get; set; }

        /// <summary>
        /// Идентификатор контейнера, в котором/от которого был объект был привязан/отвязан.
        /// </summary>
        public Identifier Container { get; set; }
    }
}
