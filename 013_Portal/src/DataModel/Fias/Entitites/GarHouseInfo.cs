using System;
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class GarHouseInfo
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
        /// Номер дома
        /// </summary>
        [l.Json.cr("houseNum")]
        public string HouseNum { get; set; }

        /// <summary>
        /// Тип дома
        /// </summary>
        [l.Json.cr("HouseType")]
        public GarHouseType? houseType { get; set; }

        /// <summary>
        /// Номер дополнения 1
        /// </summary>
        [l.Json.cr("addNum1")]
        public string AddNum1 { get; set; }

        /// <summary>
        /// Тип дополнения 1
        /// </summary> 
        [l.Json.cr("addType1")]
        public GarHouseAddType? AddType1 { get; set; }

        /// <summary>
        ///  Номер дополнения 2
        /// </summary>
        [l.Json.cr("addNum2")]
        public string AddNum2 { get; set; }

        /// <summary>
        ///  Тип дополнения 2
        /// </summary>
        [l.Json.cr("addType2")]
        public GarHouseAddType? AddType2 { get; set; }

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
        ///  Наименование с сокращением адресного объекта
        /// </summary>
        [l.Json.cr("nameWithAbbreviation")]
        public string NameWithAbbreviation { get; set; }

        /// <summary>
        /// Сокращенное наименование дома
        /// </summary>
        [l.Json.cr("houseAbbreviation")]
        public string HouseAbbreviation { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 1
        /// </summary>
        [l.Json.cr("addAbbreviation1")]
        public string AddAbbreviation1 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 2
        /// </summary>
        [l.Json.cr("addAbbreviation2")]
        public string AddAbbreviation2 { get; set; }

        /// <summary>
        /// Признак корректности адреса
        /// </summary>
        [l.Json.cr("isCorrect")]
        public bool? IsCorrect { get; set; }

        /// <summary>
        /// Дата удаления записи из реестра
        /// </summary>
        [l.Json.cr("removeReestrDate")]
        public DateTime? RemoveReestrDate { get; set; }

        /// <summary>
        /// Код ОКТМО бюджета
        /// </summary>
        [l.Json.cr("oktmoBudget")]
        public string OktmoBudget { get; set; }

        [l.Json.cr("cadastralNumber")]
        public string CadastralNumber { get; set; }
    }
}
