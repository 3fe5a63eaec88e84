using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class VerifiableRoom
    {
        /// <summary>
        /// Номер квартиры/комнаты в отделении
        /// </summary>
        [l.Json.cr("flatNumber")]
        public string FlatNumber { get; set; }

        /// <summary>
        /// Сокращение типа квартиры/комнаты в отделении
        /// </summary>
        [l.Json.cr("flatAbbreviation")]
        public string FlatAbbreviation { get; set; }

        /// <summary>
        /// Тип номера квартиры/комнаты в отделении. Справочник FLATTYPE.
        /// </summary>
        [l.Json.cr("flatType")]
        public FlatType? FlatType { get; set; }


        /// <summary>
        /// Номер комнаты 
        /// </summary>
        [l.Json.cr("roomNumber")]
        public string RoomNumber { get; set; }

        /// <summary>
        ///  Сокращение типа комнаты
        /// </summary>
        [l.Json.cr("roomAbbreviation")]
        public string RoomAbbreviation { get; set; }

        /// <summary>
        /// Тип комнаты. Справочник ROOMTYPE.
        /// </summary>
        [l.Json.cr("roomType")]
        public RoomType? RoomType { get; set; }
    }
}
