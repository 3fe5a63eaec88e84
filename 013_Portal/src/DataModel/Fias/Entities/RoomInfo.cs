/*
 * Maps a room or flat record from camel-case JSON keys. It holds the record's ids, numbers, type
 * codes and names, cadastral number, live status and a nullable removal date.
 */
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Entities
{
    public class RoomInfo
    {
        [JsonProperty("flatNumber")]
        public string FlatNumber { get; set; }

        /// <summary>
        /// Тип квартиры/помещения
        /// </summary>
        [JsonProperty("flatType")]
        public int FlatType { get; set; }

        [JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        /// <summary>
        /// Nullable, so a missing or null flatFiasId stays null, while the non-nullable Guid ids
        /// default to Guid.Empty when their keys are missing.
        /// </summary>
        [JsonProperty("flatFiasId")]
        public Guid? FlatFiasId { get; set; }

        [JsonProperty("parentFiasId")]
        public Guid ParentFiasId { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("liveStatus")]
        public LiveStatus LiveStatus { get; set; }

        /// <summary>
        /// Room number and room type arrive as plain strings, separate from the enum value in
        /// roomTypeName.
        /// </summary>
        [JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        [JsonProperty("roomType")]
        public string RoomType { get; set; }

        [JsonProperty("cadastralNumber")]
        public string CadastralNumber { get; set; }

        [JsonProperty("flatAbbreviation")]
        public string FlatAbbreviation { get; set; }

        [JsonProperty("roomAbbreviation")]
        public string RoomAbbreviation { get; set; }

        /// <summary>
        /// Полное наименование помещения/квартиры
        /// </summary>
        [JsonProperty("nameWithAbbreviation")]
        public string NameWithAbbreviation { get; set; }

        /// <summary>
        /// Тип квартиры/помещения
        /// </summary>
        [JsonProperty("flatTypeName")]
        public FlatType FlatTypeName { get; set; }

        /// <summary>
        /// Nullable enum, so an absent or null roomTypeName stays null, whereas FlatTypeName falls
        /// back to the enum's default value when absent.
        /// </summary>
        [JsonProperty("roomTypeName")]
        public RoomType? RoomTypeName { get; set; }

        [JsonProperty("removeReestrDate")]
        public DateTime? RemoveReestrDate { get; set; }
    }
}
