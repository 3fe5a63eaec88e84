/*
 * Describes a segment by position, length and address object level, read from JSON keys written in
 * PascalCase, unlike the camel-case keys of the other entities here.
 */
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    public class Segment
    {
        [JsonProperty("Position")]
        public int Position { get; set; }

        [JsonProperty("Length")]
        public int Length { get; set; }

        [JsonProperty("Level")]
        public AddressObjectLevel Level { get; set; }
    }
}
