namespace Portal.DataModel.Fias.Entitites
{
    public class VerifiableHouse
    {
        /// <summary>
        /// Номер дома
        /// </summary>
        [l.Json.cr("number")]
        public string Number { get; set; }

        /// <summary>
        /// Номер корпуса 
        /// </summary>
        [l.Json.cr("buildingNumber")]
        public string BuildingNumber { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        [l.Json.cr("structureNumber")]
        public string StructureNumber { get; set; }

        /// <summary>
        /// Код статуса владения. Справочник STRSTAT.
        /// </summary>
        [l.Json.cr("estateStatus")]
        public EstateStatus? EstateStatus { get; set; }

        /// <summary>
        /// Код статуса строения. Справочник ESTSTAT.
        /// </summary>
        [l.Json.cr("structureStatus")]
        public StructureStatus? StructureStatus { get; set; }
    }
}
