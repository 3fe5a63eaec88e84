using System;

namespace Portal.DataModel.Fias.Entitites
{
    public class HouseInfo
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// ФИАС идентификатор дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        /// <summary>
        /// ФИАС GUID родительского объекта адресации
        /// </summary>
        [Newtonsoft.Json.JsonProperty("parentFiasId")]
        public Guid ParentFiasId { get; set; }

        /// <summary>
        /// Код статуса владения. Справочник STRSTAT.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("estateStatus")]
        public EstateStatus EstateStatus { get; set; }

        /// <summary>
        /// Код статуса строения. Справочник ESTSTAT.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("structureStatus")]
        public StructureStatus StructureStatus { get; set; }

        /// <summary>
        ///  Номер дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Почтовый индекс
        /// </summary>
        [Newtonsoft.Json.JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Код ОКАТО
        /// </summary>
        [Newtonsoft.Json.JsonProperty("okato")]
        public string Okato { get; set; }

        /// <summary>
        /// Код ОКТМО
        /// </summary>
        [Newtonsoft.Json.JsonProperty("oktmo")]
        public string Oktmo { get; set; }

        /// <summary>
        /// Код ИФНС ФЛ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ifnsfl")]
        public string Ifnsfl { get; set; }

        /// <summary>
        /// Код ИФНС ЮЛ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ifnsul")]
        public string Ifnsul { get; set; }

        /// <summary>
        /// Номер корпуса 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("buildingNumber")]
        public string BuildingNumber { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        [Newtonsoft.Json.JsonProperty("structureNumber")]
        public string StructureNumber { get; set; }
    }
}
