using System;
using Newtonsoft.Json;
using AddressObjectLevel = Portal.DataModel.Fias.Entitites.AddressObjectLevel;

namespace Portal.Addresses
{
    /// <summary>
    /// Structured address with one optional item per hierarchy level. JSON names match the property
    /// names exactly.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Регион
        /// </summary>
        [JsonProperty("Region")]
        public AddressItem Region { get; set; }

        /// <summary>
        /// Автономный округ
        /// </summary>
        [JsonProperty("AutonomousCounty")]
        public AddressItem AutonomousCounty { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [JsonProperty("District")]
        public AddressItem District { get; set; }

        /// <summary>
        /// Городской округ (муниципальный округ)
        /// </summary>
        [JsonProperty("UrbanSettlement")]
        public AddressItem UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [JsonProperty("City")]
        public AddressItem City { get; set; }

        /// <summary>
        /// Внутригородской район
        /// </summary>
        [JsonProperty("IntracityArea")]
        public AddressItem IntracityArea { get; set; }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        [JsonProperty("Settlement")]
        public AddressItem Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        [JsonProperty("PlanningStructure")]
        public AddressItem PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [JsonProperty("Street")]
        public AddressItem Street { get; set; }

        /// <summary>
        /// Земельный участок
        /// </summary>
        [JsonProperty("Stead")]
        public AddressItem Stead { get; set; }

        /// <summary>
        /// Внеулично-дорожная сеть
        /// </summary>
        [JsonProperty("ExtraArea")]
        public AddressItem ExtraArea { get; set; }

        /// <summary>
        /// Дорожная сеть внеулично-дорожной сети
        /// </summary>
        [JsonProperty("ExtraAreaStreet")]
        public AddressItem ExtraAreaStreet { get; set; }

        /// <summary>
        /// The JSON name is "HouseRange", but the value is a HouseInfo, not a HouseRange.
        /// </summary>
        [JsonProperty("HouseRange")]
        public Portal.DataModel.Addresses.Entities.HouseInfo HouseRange { get; set; }

        [JsonProperty("House")]
        public string House { get; set; }

        [JsonProperty("RoomInfo")]
        public AddressItem RoomInfo { get; set; }

        /// <summary>
        /// House and Room are plain strings, kept next to their detailed item objects.
        /// </summary>
        [JsonProperty("Room")]
        public string Room { get; set; }

        [JsonProperty("Index")]
        public string Index { get; set; }

        [JsonProperty("Okato")] 
        public string Okato { get; set; }

        [JsonProperty("Oktmo")]
        public string Oktmo { get; set; }
    }

    /// <summary>
    /// One address element. It links to registry ids, to neighbours on the same level, and to its
    /// validity period.
    /// </summary>
    public class AddressItem
    {
        /// <summary>
        /// Код записи кладра
        /// </summary>
        [JsonProperty("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Сокращение
        /// </summary>
        [JsonProperty("Abbreviation")]
        public string Abbreviation { get; set; }

        /// <summary>
        /// Развертка ABBREV
        /// </summary>
        [JsonProperty("AbbreviationExpansion")]
        public string AbbreviationExpansion { get; set; }

        /// <summary>
        /// FIAS-код
        /// </summary>
        [JsonProperty("FiasGuid")]
        public Guid? FiasGuid { get; set; }

        /// <summary>
        /// Состояние
        /// </summary>
        [JsonProperty("State")]
        public RelevanceState State { get; set; }

        /// <summary>
        /// Код записи кладра
        /// </summary>
        [JsonProperty("Id")]
        public Guid? Id { get; set; }

        /// <summary>
        /// Код записи кладра родителя
        /// </summary>
        [JsonProperty("ParentFiasId")]
        public Guid? ParentFiasId { get; set; }

        /// <summary>
        /// Начальная дата действия записи
        /// </summary>
        [JsonProperty("StartDate")]
        public DateTime? StartDate;

        /// <summary>
        /// Конечная дата действия записи
        /// </summary>
        [JsonProperty("EndDate")]
        public DateTime? EndDate;

        /// <summary>
        /// Уровень
        /// </summary>
        [JsonProperty("Level")]
        public AddressObjectLevel Level { get; set; }

        /// <summary>
        /// Код записи кладра последующего адресного объекта на том же уровне иерархии
        /// </summary>
        [JsonProperty("NextId")]
        public Guid? NextId { get; set; }

        /// <summary>
        /// Код записи кладра предшествующего адресного объекта на том же уровне иерархии
        /// </summary>
        [JsonProperty("PreviousId")]
        public Guid? PreviousId { get; set; }

        /// <summary>
        /// ОКАТО
        /// </summary>
        [JsonProperty("Okato")]
        public string Okato { get; set; }

        /// <summary>
        /// ОКТМО
        /// </summary>
        [JsonProperty("Oktmo")]
        public string Oktmo { get; set; }

        /// <summary>
        /// Индекс
        /// </summary>
        [JsonProperty("Index")]
        public string Index { get; set; }
    }

    /// <summary>
    /// One parse candidate with its segments. Likelihood ranks the candidates.
    /// </summary>
    public class Candidate
    {
        /// <summary>
        /// Запрошенный адрес
        /// </summary>
        [JsonProperty("Address")]
        public Address Address { get; set; }

        /// <summary>
        /// Список сегментов исходной строки
        /// </summary>
        [JsonProperty("Description")]
        public Segment[] Description { get; set; }

        /// <summary>
        /// Коэффициент точности нового адреса
        /// </summary>
        [JsonProperty("Likelihood")]
        public double Likelihood { get; set; }
    }

    /// <summary>
    /// Country record. Code is a three-letter ISO 3166-1 code.
    /// </summary>
    public class Country
    {
        /// <summary>
        /// Краткое наименование
        /// </summary>
        [JsonProperty("ShortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// Полное наименование
        /// </summary>
        [JsonProperty("FullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Код ISO 3166-1 alpha-3
        /// </summary>
        [JsonProperty("Code")]
        public string Code { get; set; }
    }

    /// <summary>
    /// A span of the input string, from Position for Length characters, recognised as one address
    /// level.
    /// </summary>
    public class Segment
    {
        /// <summary>
        /// Смещение в исходной строке
        /// </summary>
        [JsonProperty("Position")]
        public int Position { get; set; }

        /// <summary>
        /// Длина сегмента
        /// </summary>
        [JsonProperty("Length")]
        public int Length { get; set; }

        /// <summary>
        /// The hierarchy level this span was matched to.
        /// </summary>
        [JsonProperty("Level")]
        public AddressObjectLevel Level { get; set; }
    }
}
