/*
 * Declares four permission ids for domain-level and general federation read and write access. Each
 * id is registered with PermissionDescriptionMap under the product id "talk", and the returned
 * description is kept in a static field.
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Federations.Permissions
{
    public static class Permission
    {
        public const string DomainFederationsWritePermissionId = "domain.federations.write";
        /// <summary>
        /// Registration runs when the class's static fields are initialized. Reading only a const
        /// id does not trigger it, because const values are compiled into the calling code.
        /// </summary>
        public static readonly PermissionDescription DomainFederationsWrite = PermissionDescriptionMap.AddPermission(DomainFederationsWritePermissionId, productId: "talk");
        public const string DomainFederationsReadPermissionId = "domain.federations.read";
        public static readonly PermissionDescription DomainFederationsRead = PermissionDescriptionMap.AddPermission(DomainFederationsReadPermissionId, productId: "talk");
        public const string FederationsReadPermissionId = "federations.read";
        public static readonly PermissionDescription FederationsRead = PermissionDescriptionMap.AddPermission(FederationsReadPermissionId, productId: "talk");
        public const string FederationsWritePermissionId = "federations.write";
        public static readonly PermissionDescription FederationsWrite = PermissionDescriptionMap.AddPermission(FederationsWritePermissionId, productId: "talk");
    }
}
