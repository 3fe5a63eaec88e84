namespace Portal.DataModel.Fias.Entitites
{
    public class SearchStructuralAddress
    { 
        [l.Json.cr("region")]
        public SearchAddressObject Region { get; set; }

        [l.Json.cr("autonomousCounty")]
        public SearchAddressObject AutonomousCounty { get; set; }

        [l.Json.cr("district")]
        public SearchAddressObject District { get; set; }

        [l.Json.cr("municipalDistrict")]
        public SearchAddressObject MunicipalDistrict { get; set; }

        [l.Json.cr("urbanSettlement")]
        public SearchAddressObject UrbanSettlement { get; set; }

        [l.Json.cr("city")]
        public SearchAddressObject City { get; set; }

        [l.Json.cr("intracityArea")]
        public SearchAddressObject IntracityArea { get; set; }

        [l.Json.cr("settlement")]
        public SearchAddressObject Settlement { get; set; }

        [l.Json.cr("planningStructure")]
        public SearchAddressObject PlanningStructure { get; set; }

        [l.Json.cr("street")]
        public SearchAddressObject Street { get; set; }

        [l.Json.cr("extraArea")]
        public SearchAddressObject ExtraArea { get; set; }

        [l.Json.cr("extraAreaStreet")]
        public SearchAddressObject ExtraAreaStreet { get; set; }

        [l.Json.cr("garHouse")]
        public SearchGarHouse GarHouse { get; set; }

        [l.Json.cr("room")]
        public SearchRoom Room { get; set; }

        [l.Json.cr("stead")]
        public SearchStead Stead { get; set; }
    }
}
