/*
 * Holds a resolved address as one FIAS address object per level, from region through street, plus
 * separate types for the house, GAR house, land plot and room, each bound to a JSON name. Any part
 * can be null when the JSON has no value for it. The obsolete Stead property is computed from
 * SteadInfo on every read and is excluded from JSON. As a result, the plot appears in serialised
 * output only under "stead", as a SteadInfo.
 */
using System;
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    /// <summary>
    /// Структурный адрес 
    /// </summary>
    public class StructuredAddress
    {
        /// <summary>
        /// Субъект РФ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("region")]
        public AddressObject Region { get; set; }

        /// <summary>
        /// Автономный округ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("autonomousCounty")]
        public AddressObject AutonomousCounty { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [Newtonsoft.Json.JsonProperty("district")]
        public AddressObject District { get; set; }

        /// <summary>
        /// Муниципальный район
        /// </summary>
        [Newtonsoft.Json.JsonProperty("municipalDistrict")]
        public AddressObject MunicipalDistrict { get; set; }

        /// <summary>
        /// Urban or rural settlement level, placed between municipal district and city in the
        /// property order.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("urbanSettlement")]
        public AddressObject UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [Newtonsoft.Json.JsonProperty("city")]
        public AddressObject City { get; set; }

        /// <summary>
        /// Внутригородская территория
        /// </summary>
        [Newtonsoft.Json.JsonProperty("intracityArea")]
        public AddressObject IntracityArea { get; set; }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        [Newtonsoft.Json.JsonProperty("settlement")]
        public AddressObject Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        [Newtonsoft.Json.JsonProperty("planningStructure")]
        public AddressObject PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [Newtonsoft.Json.JsonProperty("street")]
        public AddressObject Street { get; set; }

        /// <summary>
        /// Use SteadInfo instead
        /// </summary>
        [Obsolete("Use SteadInfo instead")]
        [Newtonsoft.Json.JsonIgnore]
        public AddressObject Stead
        {
            // Builds a new AddressObject on every read, so changes made to the returned object are
            // not kept. It returns null whenever SteadInfo is null.
            get
            {
                // Maps plot fields onto address object fields: the plot number becomes Name, and
                // IsActual is true only when LiveStatus equals Active. Setting ParentFiasId writes
                // the backing field, so its getter returns this value and does not fall back to
                // ParentFiasIds, which stays null. Level, Code, Abbreviation,
                // NameWithAbbreviation, the budget code and TimezoneInfo are not set.
                return SteadInfo != null ? new AddressObject
                {
                    FiasId = SteadInfo.FiasId,
                    Id = SteadInfo.Id,
                    ParentFiasId = SteadInfo.ParentFiasId,
                    Name = SteadInfo.Number,
                    IsActual = SteadInfo.LiveStatus == Portal.DataModel.Fias.Entities.LiveStatus.Active,
                    PostalCode = SteadInfo.PostalCode,
                    Okato = SteadInfo.Okato,
                    Oktmo = SteadInfo.Oktmo,
                    Ifnsfl = SteadInfo.Ifnsfl,
                    Ifnsul = SteadInfo.Ifnsul
                } : null;
            }
        }

        /// <summary>
        /// Доп. территория
        /// </summary>
        [Newtonsoft.Json.JsonProperty("extraArea")]
        public AddressObject ExtraArea { get; set; }

        /// <summary>
        /// Доп. территория улицы.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("extraAreaStreet")]
        public AddressObject ExtraAreaStreet { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        [Newtonsoft.Json.JsonProperty("house")]
        public HouseInfo House { get; set; }

        /// <summary>
        /// ГАР-Дом
        /// </summary>
        [Newtonsoft.Json.JsonProperty("garHouse")]
        public GarHouseInfo GarHouse { get; set; }

        /// <summary>
        /// Земельный участок
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stead")]
        public SteadInfo SteadInfo { get; set; }

        /// <summary>
        /// Квартира / Комната
        /// </summary>
        [Newtonsoft.Json.JsonProperty("room")]
        public RoomInfo Room { get; set; }
    }
}
