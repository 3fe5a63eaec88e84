using System;
using System.Collections.Generic;
using System.Linq;
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class AddressObject
    {
        /// <summary>
        /// Use ParentFiasIds instead
        /// </summary>
        [Obsolete("Use ParentFiasIds instead")]
        private Guid? parentFiasId;

        /// <summary>
        /// ФИАС идентификатор
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        public Guid Id { get; set; }

        [Newtonsoft.Json.JsonProperty("level")]
        public AddressObjectLevel Level { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Код КЛАДР
        /// </summary>
        [Newtonsoft.Json.JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Признак действующей записи в ФИАС:
        ///true — действующая запись;
        ///false — недействующая.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("actuality")]
        public bool IsActual { get; set; }

        /// <summary>
        /// Use ParentFiasIds instead
        /// </summary>
        [Obsolete("Use ParentFiasIds instead")]
        /// <summary>
        /// ФИАС идентификатор родительского объекта адресации
        /// </summary>
        [Newtonsoft.Json.JsonProperty("parentFiasId")]
        public Guid? ParentFiasId { get => parentFiasId ?? ParentFiasIds?.FirstOrDefault(); set => parentFiasId = value; }

        /// <summary>
        /// ФИАС идентификаторы родительских объектов адресации с уровнями ниже 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("parentFiasIds")]
        public List<Guid> ParentFiasIds { get; set; }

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
        /// Сокращенное наименование адресного объекта
        /// </summary>
        [Newtonsoft.Json.JsonProperty("abbreviation")]
        public string Abbreviation { get; set; }

        /// <summary>
        /// Наименование с сокращением адресного объекта
        /// </summary>
        [Newtonsoft.Json.JsonProperty("nameWithAbbreviation")]
        public string NameWithAbbreviation { get; set; }

        /// <summary>
        /// Код ОКТМО бюджета
        /// </summary>
        [Newtonsoft.Json.JsonProperty("oktmoBudget")]
        public string OktmoBudget { get; set; }

        /// <summary>
        /// Признак корректности адреса
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isCorrect")]
        public bool? IsCorrect { get; set; }

        /// <summary>
        /// Учетная (неофициальная) версия адреса
        /// </summary>
        [Newtonsoft.Json.JsonProperty("official")]
        public string Official { get; set; }

        /// <summary>
        /// Timezone info
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timezone")]
        public TimezoneInfo TimezoneInfo { get; set; }
    }
}
