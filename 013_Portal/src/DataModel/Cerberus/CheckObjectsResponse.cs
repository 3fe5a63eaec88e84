/*
 * Object check result that maps object names to allowed operations, read from a flat name-to-array
 * JSON map. The internal subclass also reads a constraints list, where each item's class is picked
 * by its type field.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Utilities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class CheckObjectsResponse
    {
        [JsonConverter(typeof(ObjectOperationsDictionaryConverter))]
        public IDictionary<string, ObjectOperations> Objects { get; set; }
    }

    internal class CheckObjectsResponseInternal : CheckObjectsResponse
    {
        [JsonProperty(ItemConverterType = typeof(ObjectsConstraintsResponseConverter))]
        public List<IObjectsConstraints> Constraints { get; set; }
    }
}
