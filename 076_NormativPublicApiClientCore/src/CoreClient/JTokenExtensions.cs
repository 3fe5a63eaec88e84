/*
 * Walks a JSON token down a path of property names, matching names case-insensitively and
 * returning null when any step is missing.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Normativ.PublicApi.Client.Core.CoreClient
{
    public static class JTokenExtensions
    {
        public static JToken Get(this JToken token, params string[] path)
        {
            if (path.Length == 0)
                return token;
            return (token as JObject)?.GetValue(path[0], StringComparison.InvariantCultureIgnoreCase)?.Get(path.Skip(1).ToArray());
        }
    }
}
