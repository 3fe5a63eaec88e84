/*
 * Obsolete value type naming either a whole service or one role inside it; a null or empty role
 * name means the whole service. Equality and hashing use both names, compared ordinally and
 * case-sensitively.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
    [Obsolete("Use ConstraintsV2 client. Role constraints was removed.")]
    public class ServiceArea
    {
        public ServiceArea(string serviceName, string roleName = null)
        {
            // Null or "" throws ArgumentException, with the parameter name as its message.
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentException("serviceName");

            ServiceName = serviceName;
            RoleName = roleName;
        }

        public string ServiceName { get; }

        public string RoleName { get; }

        [JsonIgnore]
        public bool IsWholeService => string.IsNullOrEmpty(RoleName);

        /// <summary>
        /// ServiceArea("billing") gives "Whole billing service"; ServiceArea("billing", "admin")
        /// gives "Role admin in service billing".
        /// </summary>
        public override string ToString() => IsWholeService
            ? $"Whole {ServiceName} service"
            : $"Role {RoleName} in service {ServiceName}";

        public override bool Equals(object obj)
        {
            var @object = obj as ServiceArea;
            // A null RoleName and an "" RoleName both mean the whole service, but they do not
            // compare equal here.
            return @object != null && ServiceName == @object.ServiceName && RoleName == @object.RoleName;
        }

        public override int GetHashCode()
        {
            int hashCode = -361844259;
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(ServiceName);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(RoleName);
            return hashCode;
        }
    }
}
