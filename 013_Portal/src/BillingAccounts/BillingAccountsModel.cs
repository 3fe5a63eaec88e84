/*
 * Shapes for billing account search responses, plus a helper that turns a field list into a
 * dictionary. DeserializableSearchResponse holds the raw reply, and ToSearchResponse converts each
 * group through its ToDictionary with the passed ILog. Field maps to JSON as id/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Vostok.Logging.Abstractions;

namespace Portal.BillingAccounts
{
    public class DeserializableSearchResponse
    {
        public int Total { get; set; }
        public int Page { get; set; }
        public int Count { get; set; }
        public List<AccountResponse> Groups { get; set; }


        /// <summary>
        /// Page and Total are copied into the result but Count is not. A null Groups makes Select
        /// throw ArgumentNullException.
        /// </summary>
        public SearchResponse ToSearchResponse(ILog log)
        {
            return new SearchResponse
                   {
                       FoundItems = Groups.Select(x => x.ToDictionary(log)).ToList(),
                       Page = Page,
                       TotalCount = Total
                   };
        }
    }


    public class GetIdResponse
    {
        public Guid Value { get; set; }
    }

    public class SearchAccountResponse
    {
        public IList<Account> Items { get; set; }
        public int TotalCount { get; set; }
    }

    public class SearchResponse
    {
        public int TotalCount { get; set; }
        public int Page { get; set; }
        public List<Dictionary<string, string>> FoundItems { get; set; }
    }

    public class Field
    {
        public Field()
        {
        }

        public Field(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Field(KeyValuePair<string, string> kv)
            : this(kv.Key, kv.Value)
        {
        }

        /// <summary>
        /// Serialized under "id", not "name".
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }

    internal class LinkProp
    {
        public Field Prop { get; set; }
    }

    internal static class SerializationExtensions
    {
        /// <summary>
        /// On a repeated name the later field wins and each repeat is logged. For example, (inn,1)
        /// then (inn,2) gives {inn: 2} and one warning. A field with a null Name makes ContainsKey
        /// throw ArgumentNullException.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this IEnumerable<Field> fields, ILog log)
        {
            var result = new Dictionary<string, string>();
            foreach (var field in fields)
            {
                if (result.ContainsKey(field.Name))
                {
                    log.Warn("Duplicate field {0}: {1}", field.Name, field.Value);
                }

                result[field.Name] = field.Value;
            }

            return result;
        }
    }
}
