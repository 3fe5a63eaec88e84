/*
 * Describes a principal by its type, id and display name.
 */
using Newtonsoft.Json;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.CerberusV2
{
    public class PrincipalInfo
    {
        /// <summary>
        /// UnknownOnFailEnumConverter receives PrincipalType.Unknown as its constructor argument.
        /// </summary>
        [JsonConverter(typeof(UnknownOnFailEnumConverter<PrincipalType>), PrincipalType.Unknown)]
        public PrincipalType Type { get; set; }

        public string Id { get; set; }

        public string FriendlyName { get; set; }
    }
}
