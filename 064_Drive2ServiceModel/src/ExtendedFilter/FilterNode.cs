/*
 * One node of a filter tree serialized with Json.NET. And and Or nodes hold Children, while leaf
 * nodes hold a field name, a value, an operator token and flags. Any property equal to its default
 * (null, Must, or true) is left out of the JSON.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Drive2.ServiceModel.ExtendedFilter
{
    public class FilterNode
    {
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public FilterType? Type { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<FilterNode> Children { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string FieldName { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public DriveDocumentValue Value { get; set; }

        /// <summary>
        /// Must is both the declared default and the enum's zero, so it is never written and a
        /// reader must treat a missing value as Must.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(FilterOccursCondition.Must)]
        public FilterOccursCondition OccursCondition { get; set; }
        
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ComparisonOperator { get; set; }

        /// <summary>
        /// The initializer and DefaultValue both use true, so only case-insensitive nodes emit this
        /// property.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(true)]
        public bool CaseSensitive { get; set; } = true;
    }
}
