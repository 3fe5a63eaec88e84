using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class SearchRoom
    {
        /// <summary>
        /// Номер квартиры/комнаты в отделении
        /// </summary>
        [Newtonsoft.Json.JsonProperty("flatNumber")]
        public string FlatNumber { get; set; }

        /// <summary>
        /// Сокращение типа квартиры/комнаты в отделении
        /// </summary>
        [Newtonsoft.Json.JsonProperty("flatAbbreviation")]
        public string FlatAbbreviation { get; set; }

        /// <summary>
        /// Тип номера квартиры/комнаты в отделении. Справочник FLATTYPE.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("flatType")]
        public FlatType? FlatType { get; set; }


        /// <summary>
        /// Номер комнаты 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        /// <summary>
        ///  Сокращение типа комнаты
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomAbbreviation")]
        public string RoomAbbreviation { get; set; }

        /// <summary>
        /// Тип комнаты. Справочник ROOMTYPE.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("roomType")]
        public RoomType? RoomType { get; set; }
    }
}
