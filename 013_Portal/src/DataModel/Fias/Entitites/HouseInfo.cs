using System;

namespace Portal.DataModel.Fias.Entitites
{
    public class HouseInfo
    {
        [l.Json.cr("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// ФИАС идентификатор дома
        /// </summary>
        [l.Json.cr("fiasId")]
        public Guid FiasId { get; set; }

        /// <summary>
        /// ФИАС GUID родительского объекта адресации
        /// </summary>
        [l.Json.cr("parentFiasId")]
        public Guid ParentFiasId { get; set; }

        /// <summary>
        /// Код статуса владения. Справочник STRSTAT.
        /// </summary>
        [l.Json.cr("estateStatus")]
        public EstateStatus EstateStatus { get; set; }

        /// <summary>
        /// Код статуса строения. Справочник ESTSTAT.
        /// </summary>
        [l.Json.cr("structureStatus")]
        public StructureStatus StructureStatus { get; set; }

        /// <summary>
        ///  Номер дома
        /// </summary>
        [l.Json.cr("number")]
        public string Number { get; set; }

        /// <summary>
        /// Почтовый индекс
        /// </summary>
        [l.Json.cr("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Код ОКАТО
        /// </summary>
        [l.Json.cr("okato")]
        public string Okato { get; set; }

        /// <summary>
        /// Код ОКТМО
        /// </summary>
        [l.Json.cr("oktmo")]
        public string Oktmo { get; set; }

        /// <summary>
        /// Код ИФНС ФЛ
        /// </summary>
        [l.Json.cr("")]
        public string Ifnsfl { get; set; }

        /// <summary>
        /// Код ИФНС ЮЛ
        /// </summary>
        [l.Json.cr("ifnsul")]
        public string Ifnsul { get; set; }

        /// <summary>
        /// Номер корпуса 
        /// </summary>
        [l.Json.cr("buildingNumber")]
        public string BuildingNumber { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        [l.Json.cr("structureNumber")]
        public string StructureNumber { get; set; }
    }
}
