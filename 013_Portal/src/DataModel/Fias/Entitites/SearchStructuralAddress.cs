/*
 * Describes an address to search for as separate parts, from region down to GAR house, room and
 * plot, each bound to a camel-case JSON name. Every administrative level holds only a name and
 * abbreviation through SearchAddressObject, while the house, room and plot parts use their own
 * search types. It follows the level order of StructuredAddress but carries no FIAS identifiers or
 * codes, so it is the input of a lookup, not its result. Any part can be left null.
 */
namespace Portal.DataModel.Fias.Entitites
{
    public class SearchStructuralAddress
    { 
        [Newtonsoft.Json.JsonProperty("region")]
        public SearchAddressObject Region { get; set; }

        [Newtonsoft.Json.JsonProperty("autonomousCounty")]
        public SearchAddressObject AutonomousCounty { get; set; }

        [Newtonsoft.Json.JsonProperty("district")]
        public SearchAddressObject District { get; set; }

        [Newtonsoft.Json.JsonProperty("municipalDistrict")]
        public SearchAddressObject MunicipalDistrict { get; set; }

        [Newtonsoft.Json.JsonProperty("urbanSettlement")]
        public SearchAddressObject UrbanSettlement { get; set; }

        [Newtonsoft.Json.JsonProperty("city")]
        public SearchAddressObject City { get; set; }

        [Newtonsoft.Json.JsonProperty("intracityArea")]
        public SearchAddressObject IntracityArea { get; set; }

        [Newtonsoft.Json.JsonProperty("settlement")]
        public SearchAddressObject Settlement { get; set; }

        [Newtonsoft.Json.JsonProperty("planningStructure")]
        public SearchAddressObject PlanningStructure { get; set; }

        [Newtonsoft.Json.JsonProperty("street")]
        public SearchAddressObject Street { get; set; }

        [Newtonsoft.Json.JsonProperty("extraArea")]
        public SearchAddressObject ExtraArea { get; set; }

        [Newtonsoft.Json.JsonProperty("extraAreaStreet")]
        public SearchAddressObject ExtraAreaStreet { get; set; }

        /// <summary>
        /// Only the GAR form of a house is offered here; there is no plain house part as in
        /// StructuredAddress.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("garHouse")]
        public SearchGarHouse GarHouse { get; set; }

        [Newtonsoft.Json.JsonProperty("room")]
        public SearchRoom Room { get; set; }

        /// <summary>
        /// A plot is given by its number alone.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stead")]
        public SearchStead Stead { get; set; }
    }
}
