/*
 * Models a permission action as either a single named operation or a named group of operations.
 * Every JSON read of an Action goes through PermissionActionJsonConverter, which picks the
 * subclass.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [JsonConverter(typeof(PermissionActionJsonConverter))]
    public abstract class Action
    {
    }

    public class OperationAction : Action
    {
        internal OperationAction(string operation) { Operation = operation; }

        public string Operation { get; }
    }

    public class OperationsGroupAction : Action
    {
        internal OperationsGroupAction(string operationsGroup) { OperationsGroup = operationsGroup; }

        public string OperationsGroup { get; }
    }
}
