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
        [l.Json.cr("fiasId")]
        public Guid FiasId { get; set; }

        [l.Json.cr("id")]
        public Guid Id { get; set; }

        [l.Json.cr("level")]
        public AddressObjectLevel Level { get; set; }

        [l.Json.cr("name")]
        public string Name { get; set; }

        /// <summary>
        /// Код КЛАДР
        /// </summary>
        [l.Json.cr("code")]
        public string Code { get; set; }

        /// <summary>
        /// Признак действующей записи в ФИАС:
        ///true — действующая запись;
        ///false — недействующая.
        /// </summary>
        [l.Json.cr("actuality")]
        public bool IsActual { get; set; }

        /// <summary>
        /// Use ParentFiasIds instead
        /// </summary>
        [Obsolete("Use ParentFiasIds instead")]
        /// <summary>
        /// ФИАС идентификатор родительского объекта адресации
        /// </summary>
        [l.Json.cr("parentFiasId")]
        public Guid? ParentFiasId { get => parentFiasId ?? ParentFiasIds?.FirstOrDefault(); set => parentFiasId = value; }

        /// <summary>
        /// ФИАС идентификаторы родительских объектов адресации с уровнями ниже 
        /// </summary>
        [l.Json.cr("parentFiasIds")]
        public List<Guid> ParentFiasIds { get; set; }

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
        /// Сокращенное наименование адресного объекта
        /// </summary>
        [l.Json.cr("abbreviation")]
        public string Abbreviation { get; set; }

        /// <summary>
        /// Наименование с сокращением адресного объекта
        /// </summary>
        [l.Json.cr("nameWithAbbreviation")]
        public string NameWithAbbreviation { get; set; }

        /// <summary>
        /// Код ОКТМО бюджета
        /// </summary>
        [l.Json.cr("oktmoBudget")]
        public string OktmoBudget { get; set; }

        /// <summary>
        /// Признак корректности адреса
        /// </summary>
        [l.Json.cr("isCorrect")]
        public bool? IsCorrect { get; set; }

        /// <summary>
        /// Учетная (неофициальная) версия адреса
        /// </summary>
        [l.Json.cr("official")]
        public string Official { get; set; }

        /// <summary>
        /// Timezone info
        /// </summary>
        [l.Json.cr("timezone")]
        public TimezoneInfo TimezoneInfo { get; set; }
    }
}
