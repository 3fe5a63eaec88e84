/*
 * Auth-mode constraint returned with an object check. It holds allowed operations per object, read
 * from a flat name-to-array map, plus the violations found. Its Type is always AuthMode.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Portal.DataModel.Cerberus.Utilities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    [PublicAPI]
    public class AuthObjectsConstraints : AuthModeConstraints, IObjectsConstraints
    {
        [JsonConverter(typeof(ObjectOperationsDictionaryConverter))]
        public IDictionary<string, ObjectOperations> Objects { get; set; }

        public AuthConstraintsViolations Violations { get; set; }

        public ConstraintType Type => ConstraintType.AuthMode;
    }
}
