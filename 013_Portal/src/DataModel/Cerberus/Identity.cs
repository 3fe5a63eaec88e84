/*
 * Principal pairs a string Id with a PrincipalType and is normally built through its static
 * factories. These turn Guids into strings and leave Id null for the two whole-category kinds that
 * take no argument. PrincipalInfo carries the same pair plus a display name.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus 
{
    public class Principal
    {
        /// <summary>
        /// JsonConstructor lets Json.NET deserialize through this internal constructor, matching
        /// the id and type parameters to the JSON properties by name.
        /// </summary>
        [JsonConstructor]
        internal Principal(string id, PrincipalType type)
        {
            Id = id;
            Type = type;
        }

        /// <summary>
        /// Guid.ToString() uses the default hyphenated format: 32 hex digits in groups of
        /// 8-4-4-4-12.
        /// </summary>
        public static Principal User(Guid id) => new Principal(id.ToString(), PrincipalType.User);

        public static Principal Application(Guid id) => new Principal(id.ToString(), PrincipalType.Application);

        public static Principal KonturEmployee() => new Principal(null, PrincipalType.KonturEmployee);

        public static Principal UsersGroup(Guid id) => new Principal(id.ToString(), PrincipalType.UsersGroup);

        public static Principal PandoraRole(Guid id) => new Principal(id.ToString(), PrincipalType.PandoraRole);

        public static Principal Partner() => new Principal(null, PrincipalType.Partner);

        public static Principal ServiceCenter(string code) => new Principal(code, PrincipalType.ServiceCenter);

        public static Principal PandoraUser(Guid id) => new Principal(id.ToString(), PrincipalType.PandoraUser);

        public static Principal PandoraApplication(Guid id) => new Principal(id.ToString(), PrincipalType.PandoraApplication);

        public static Principal ServiceCenterEmployee(string id) => new Principal(id, PrincipalType.ServiceCenterEmployee);

        /// <summary>
        /// UserId and ServiceCenterCode are concatenated with no separator between them.
        /// </summary>
        public static Principal ServiceCenterEmployee(ServiceCenterEmployeeId id) => new Principal(id.UserId + id.ServiceCenterCode, PrincipalType.ServiceCenterEmployee);

        public string Id { get; set; }

        public PrincipalType Type { get; set; }
    }

    public class PrincipalInfo
    {
        public PrincipalType Type { get; set; }
        public string Id { get; set; }
		public string FriendlyName { get; set; }
    }
}
