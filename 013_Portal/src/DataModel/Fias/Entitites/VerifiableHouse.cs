namespace Portal.DataModel.Fias.Entitites
{
    public class VerifiableHouse
    {
        /// <summary>
        /// Номер дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Номер корпуса 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("buildingNumber")]
        public string BuildingNumber { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        [Newtonsoft.Json.JsonProperty("structureNumber")]
        public string StructureNumber { get; set; }

        /// <summary>
        /// Код статуса владения. Справочник STRSTAT.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("estateStatus")]
        public EstateStatus? EstateStatus { get; set; }

        /// <summary>
        /// Код статуса строения. Справочник ESTSTAT.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("structureStatus")]
        public StructureStatus? StructureStatus { get; set; }
    }
}
