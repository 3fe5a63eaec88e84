/*
 * Object check error that adds a list of constraints. Each item's class is chosen from its type
 * field by ObjectsConstraintsResponseConverter.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Utilities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    internal class CheckObjectsErrorResponse : CheckAccessErrorResponse
    {
        [JsonProperty(ItemConverterType = typeof(ObjectsConstraintsResponseConverter))]
        public List<IObjectsConstraints> Constraints { get; set; }
    }
}
