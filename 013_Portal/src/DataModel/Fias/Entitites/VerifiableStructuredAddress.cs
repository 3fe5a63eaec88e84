namespace Portal.DataModel.Fias.Entitites
{
    public class VerifiableStructuredAddress
    {
        /// <summary>
        /// Субъект РФ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("region")]
        public VerifiableAddressObject Region { get; set; }

        /// <summary>
        /// Автономный округ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("autonomousCounty")]
        public VerifiableAddressObject AutonomousCounty { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [Newtonsoft.Json.JsonProperty("district")]
        public VerifiableAddressObject District { get; set; }

        /// <summary>
        /// Муниципальный район
        /// </summary>
        [Newtonsoft.Json.JsonProperty("municipalDistrict")]
        public VerifiableAddressObject MunicipalDistrict { get; set; }

        /// <summary>
        /// Городское/сельское поселение
        /// </summary>
        [Newtonsoft.Json.JsonProperty("urbanSettlement")]
        public VerifiableAddressObject UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [Newtonsoft.Json.JsonProperty("city")]
        public VerifiableAddressObject City { get; set; }

        /// <summary>
        /// Внутригородская территория
        /// </summary>
        [Newtonsoft.Json.JsonProperty("intracityArea")]
        public VerifiableAddressObject IntracityArea { get; set; }

        /// <summary>
        /// Населенный пункт с учетом иерархии территориального деления
        /// </summary>
        [Newtonsoft.Json.JsonProperty("settlement")]
        public VerifiableAddressObject Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        [Newtonsoft.Json.JsonProperty("planningStructure")]
        public VerifiableAddressObject PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [Newtonsoft.Json.JsonProperty("street")]
        public VerifiableAddressObject Street { get; set; }

        /// <summary>
        /// Земельный участок
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stead")]
        public VerifiableAddressObject Stead { get; set; }

        /// <summary>
        /// Доп. территория
        /// </summary>
        [Newtonsoft.Json.JsonProperty("extraArea")]
        public VerifiableAddressObject ExtraArea { get; set; }

        /// <summary>
        /// Доп. территория улицы .
        /// </summary>
        [Newtonsoft.Json.JsonProperty("extraAreaStreet")]
        public VerifiableAddressObject ExtraAreaStreet { get; set; }

        /// <summary>
        /// Строение / сооружение
        /// </summary> 
        [Newtonsoft.Json.JsonProperty("houseEx")]
        public VerifiableHouse HouseEx { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        [Newtonsoft.Json.JsonProperty("house")]
        public string House { get; set; }

        /// <summary>
        /// ГАР-Дом
        /// </summary>
        [Newtonsoft.Json.JsonProperty("garHouse")]
        public VerifiableGarHouse GarHouse { get; set; }

        /// <summary>
        /// Квартира / Комната
        /// </summary>
        [Newtonsoft.Json.JsonProperty("room")]
        public VerifiableRoom Room { get; set; }
    }
}
