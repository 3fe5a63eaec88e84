namespace Portal.DataModel.Fias.Entitites
{
    public class VerifiableStructuredAddress
    {
        /// <summary>
        /// Субъект РФ
        /// </summary>
        [l.Json.cr("region")]
        public VerifiableAddressObject Region { get; set; }

        /// <summary>
        /// Автономный округ
        /// </summary>
        [l.Json.cr("autonomousCounty")]
        public VerifiableAddressObject AutonomousCounty { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [l.Json.cr("district")]
        public VerifiableAddressObject District { get; set; }

        /// <summary>
        /// Муниципальный район
        /// </summary>
        [l.Json.cr("municipalDistrict")]
        public VerifiableAddressObject MunicipalDistrict { get; set; }

        /// <summary>
        /// Городское/сельское поселение
        /// </summary>
        [l.Json.cr("urbanSettlement")]
        public VerifiableAddressObject UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [l.Json.cr("city")]
        public VerifiableAddressObject City { get; set; }

        /// <summary>
        /// Внутригородская территория
        /// </summary>
        [l.Json.cr("intracityArea")]
        public VerifiableAddressObject IntracityArea { get; set; }

        /// <summary>
        /// Населенный пункт с учетом иерархии территориального деления
        /// </summary>
        [l.Json.cr("settlement")]
        public VerifiableAddressObject Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        [l.Json.cr("planningStructure")]
        public VerifiableAddressObject PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [l.Json.cr("street")]
        public VerifiableAddressObject Street { get; set; }

        /// <summary>
        /// Земельный участок
        /// </summary>
        [l.Json.cr("stead")]
        public VerifiableAddressObject Stead { get; set; }

        /// <summary>
        /// Доп. территория
        /// </summary>
        [l.Json.cr("extraArea")]
        public VerifiableAddressObject ExtraArea { get; set; }

        /// <summary>
        /// Доп. территория улицы .
        /// </summary>
        [l.Json.cr("extraAreaStreet")]
        public VerifiableAddressObject ExtraAreaStreet { get; set; }

        /// <summary>
        /// Строение / сооружение
        /// </summary> 
        [l.Json.cr("houseEx")]
        public VerifiableHouse HouseEx { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        [l.Json.cr("house")]
        public string House { get; set; }

        /// <summary>
        /// ГАР-Дом
        /// </summary>
        [l.Json.cr("garHouse")]
        public VerifiableGarHouse GarHouse { get; set; }

        /// <summary>
        /// Квартира / Комната
        /// </summary>
        [l.Json.cr("room")]
        public VerifiableRoom Room { get; set; }
    }
}
