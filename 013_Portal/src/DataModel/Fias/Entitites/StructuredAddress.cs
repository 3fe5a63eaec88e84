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
        [l.Json.cr("region")]
        public AddressObject Region { get; set; }

        /// <summary>
        /// Автономный округ
        /// </summary>
        [l.Json.cr("autonomousCounty")]
        public AddressObject AutonomousCounty { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [l.Json.cr("district")]
        public AddressObject District { get; set; }

        /// <summary>
        /// Муниципальный район
        /// </summary>
        [l.Json.cr("municipalDistrict")]
        public AddressObject MunicipalDistrict { get; set; }

        [l.Json.cr("urbanSettlement")]
        public AddressObject UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [l.Json.cr("city")]
        public AddressObject City { get; set; }

        /// <summary>
        /// Внутригородская территория
        /// </summary>
        [l.Json.cr("intracityArea")]
        public AddressObject IntracityArea { get; set; }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        [l.Json.cr("settlement")]
        public AddressObject Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        [l.Json.cr("planningStructure")]
        public AddressObject PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [l.Json.cr("street")]
        public AddressObject Street { get; set; }

        /// <summary>
        /// Use SteadInfo instead
        /// </summary>
        [Obsolete("Use SteadInfo instead")]
        [l.Json.cm]
        public AddressObject Stead
        {
            get
            {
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
        [l.Json.cr("extraArea")]
        public AddressObject ExtraArea { get; set; }

        /// <summary>
        /// Доп. территория улицы.
        /// </summary>
        [l.Json.cr("extraAreaStreet")]
        public AddressObject ExtraAreaStreet { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        [l.Json.cr("house")]
        public HouseInfo House { get; set; }

        /// <summary>
        /// ГАР-Дом
        /// </summary>
        [l.Json.cr("garHouse")]
        public GarHouseInfo GarHouse { get; set; }

        /// <summary>
        /// Земельный участок
        /// </summary>
        [l.Json.cr("stead")]
        public SteadInfo SteadInfo { get; set; }

        /// <summary>
        /// Квартира / Комната
        /// </summary>
        [l.Json.cr("room")]
        public RoomInfo Room { get; set; }
    }
}
