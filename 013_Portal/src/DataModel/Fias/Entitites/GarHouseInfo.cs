using System;
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class GarHouseInfo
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
        /// Номер дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("houseNum")]
        public string HouseNum { get; set; }

        /// <summary>
        /// Тип дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("HouseType")]
        public GarHouseType? houseType { get; set; }

        /// <summary>
        /// Номер дополнения 1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addNum1")]
        public string AddNum1 { get; set; }

        /// <summary>
        /// Тип дополнения 1
        /// </summary> 
        [Newtonsoft.Json.JsonProperty("addType1")]
        public GarHouseAddType? AddType1 { get; set; }

        /// <summary>
        ///  Номер дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addNum2")]
        public string AddNum2 { get; set; }

        /// <summary>
        ///  Тип дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addType2")]
        public GarHouseAddType? AddType2 { get; set; }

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
        ///  Наименование с сокращением адресного объекта
        /// </summary>
        [Newtonsoft.Json.JsonProperty("nameWithAbbreviation")]
        public string NameWithAbbreviation { get; set; }

        /// <summary>
        /// Сокращенное наименование дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("houseAbbreviation")]
        public string HouseAbbreviation { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addAbbreviation1")]
        public string AddAbbreviation1 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addAbbreviation2")]
        public string AddAbbreviation2 { get; set; }

        /// <summary>
        /// Признак корректности адреса
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isCorrect")]
        public bool? IsCorrect { get; set; }

        /// <summary>
        /// Дата удаления записи из реестра
        /// </summary>
        [Newtonsoft.Json.JsonProperty("removeReestrDate")]
        public DateTime? RemoveReestrDate { get; set; }

        /// <summary>
        /// Код ОКТМО бюджета
        /// </summary>
        [Newtonsoft.Json.JsonProperty("oktmoBudget")]
        public string OktmoBudget { get; set; }

        [Newtonsoft.Json.JsonProperty("cadastralNumber")]
        public string CadastralNumber { get; set; }
    }
}
