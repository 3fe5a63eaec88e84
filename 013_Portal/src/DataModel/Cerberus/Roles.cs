/*
 * Role models share BaseRole, whose JSON goes through RolesJsonConverter, and RoleTypeInfo, whose
 * Type is written as an enum name. Each concrete role fixes Type by override. Role reports List,
 * and the obsolete RestrictionRole, whose use is a compile error, reports Restriction and adds an
 * expression. Both compare by exact runtime type and field values, and both hash with the same
 * multiply-by-397 XOR chain.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
    [JsonConverter(typeof(RolesJsonConverter))]
    public abstract class BaseRole : RoleTypeInfo, IEntity
    {
        private const string KeyDelimeter = "/";

        public string Name { get; set; }

        public string Service { get; set; }

        public string Description { get; set; }

        protected BaseRole()
        {
        }
    }

    [Obsolete("Данная функциональность скоро перестанет поддерживаться в сервисе. Используйте роли Pandora или портальные группы пользователей", true)]
    public class RestrictionRole : BaseRole
    {
        public RestrictionRole()
        {
        }

        public RestrictionRole(RestrictionRole role)
        {
            Name = role.Name;
            Service = role.Service;
            Description = role.Description;
            RestrictionExpression = role.RestrictionExpression;
        }

        public string RestrictionExpression { get; set; }

        public override RolesType Type => RolesType.Restriction;

        public override string ToString()
        {
            return "Service:" + Service + ", Name:" + Name + ", Type:" + Type + " Description:" + Description +
                   ", RestrictionExpression: " + RestrictionExpression;
        }

        /// <summary>
        /// Name, Service and Description compare ordinally and case-sensitively; only
        /// RestrictionExpression ignores case, using invariant culture rules.
        /// </summary>
        private bool Equals(RestrictionRole other)
        {
            return other.Type == Type && string.Equals(Name, other.Name) && string.Equals(Service, other.Service) &&
                   string.Equals(Description, other.Description) && string.Equals(RestrictionExpression, other.RestrictionExpression, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a
            // RestrictionRole with the same fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((RestrictionRole)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing. Each null
            // field contributes 0, so with all strings null the result is just Type.GetHashCode().
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Service != null ? Service.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RestrictionExpression != null ? RestrictionExpression.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                return hashCode;
            }
        }
    }

    public class Role : BaseRole
    {
        private const string KeyDelimeter = "/";

        public Role()
        {
        }

        /// <summary>
        /// Copies the three string fields; Type needs no copy because the override fixes it.
        /// </summary>
        public Role(Role role)
        {
            Name = role.Name;
            Service = role.Service;
            Description = role.Description;
        }

        /// <summary>
        /// Overrides only the getter, so assigning Type through the inherited setter changes a
        /// backing field this getter never reads; a Role always reports List.
        /// </summary>
        public override RolesType Type => RolesType.List;

        public override string ToString()
        {
            return $"Service:{Service}, Type:{Type}, Name:{Name}, Description:{Description}";
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Service != null ? Service.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Type is checked first, then all three strings compare ordinally and case-sensitively.
        /// </summary>
        private bool Equals(Role other)
        {
            return other.Type == Type && string.Equals(Name, other.Name) && string.Equals(Service, other.Service) && string.Equals(Description, other.Description);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so a Role never equals an instance of a class
            // derived from Role.
            if (obj.GetType() != GetType()) return false;
            return Equals((Role)obj);
        }
    }

    public class RolesNamesList
    {
        public IList<string> Roles { get; set; }
    }

    /// <summary>
    /// Type is virtual so each role class can fix it, and Json.NET writes it as the enum member
    /// name.
    /// </summary>
    public class RoleTypeInfo
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public virtual RolesType Type { get; set; }
    }
}
