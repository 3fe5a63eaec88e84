/*
 * Describes how conflicting values of one requisite are resolved: by merging, retaining or
 * replacing, with string parameters for the rule. The constructor validates the name and the
 * parameter map, and the static factories fill in the rule type and its parameters. With
 * ItemRequired set to Always, Json.NET demands every property when deserializing.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    [JsonObject(ItemRequired = Required.Always)]
    public class ConflictRuleDescription
    {
        public ConflictRuleDescription(
            string requisiteName,
            ConflictRuleType ruleType,
            Dictionary<string, string> ruleParameters)
        {
            // Blank names such as " " are rejected as well as null, and still raise
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(requisiteName))
                throw new ArgumentNullException(nameof(requisiteName));

            RequisiteName = requisiteName;
            RuleType = ruleType;
            // Null parameters are refused, so RuleParameters is never null after construction.
            RuleParameters = ruleParameters ?? throw new ArgumentNullException(nameof(ruleParameters));
        }

        public static ConflictRuleDescription CreateForMerging(
            string requisiteName,
            string delimiters = ";",
            bool caseSensitive = false)
        {
            // bool.ToString gives "True" or "False"; CreateForMerging("x") yields {"delimiters":
            // ";", "caseSensitive": "False"}.
            var ruleParameters = new Dictionary<string, string>
                                 {
                                     { "delimiters", delimiters },
                                     { "caseSensitive", caseSensitive.ToString() }
                                 };

            return new ConflictRuleDescription(requisiteName, ConflictRuleType.Merge, ruleParameters);
        }

        [NotNull]
        public static ConflictRuleDescription CreateForRetaining(string requisiteName)
        {
            // Retain and Replace take no parameters but get an empty dictionary, since the
            // constructor rejects null.
            return new ConflictRuleDescription(requisiteName, ConflictRuleType.Retain, new Dictionary<string, string>());
        }

        [NotNull]
        public static ConflictRuleDescription CreateForReplacing(string requisiteName)
        {
            return new ConflictRuleDescription(requisiteName, ConflictRuleType.Replace, new Dictionary<string, string>());
        }

        public string RequisiteName { get; private set; }

        public ConflictRuleType RuleType { get; private set; }

        public Dictionary<string, string> RuleParameters { get; private set; }
    }
}
