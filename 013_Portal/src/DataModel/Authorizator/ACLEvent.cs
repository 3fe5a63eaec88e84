using Portal.Common;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Событие, связанное с правами (<see cref="Permission" />).
    /// </summary>
    public class ACLEvent : EventBase
    {
        /// <summary>
        /// Уровень доступа.
        /// </summary>
        public AuthorizatorAccessLevel AccessLevel { get; set; }

        /// <summary>
        /// Идентификатор объекта, к которому у субъекта получен/удален доступ.
        /// </summary>
        public Identifier Object { get; set; }

        /// <summary>
        /// Идентификатор субъекта, которому получен/удален доступ к объекту.
        /// </summary>
        public Identifier Subject { get; set; }
    }
}
