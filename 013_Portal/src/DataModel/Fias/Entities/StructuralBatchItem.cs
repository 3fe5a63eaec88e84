/*
 * One batch entry: an id and an optional address object level that stays null when absent.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    public class StructuralBatchItem
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("level")]
        public AddressObjectLevel? Level { get; set; }
    }
}
