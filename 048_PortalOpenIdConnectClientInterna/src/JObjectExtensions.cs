/*
 * Turns each property of a JSON object into claims named after it, lazily, so the object is read
 * only as the result is iterated.
 */
using System.Collections.Generic;
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal static class JObjectExtensions
	{
		/// <summary>
		/// One claim per property, one per element for arrays; objects stay as JSON text, booleans are lower-case.
		/// </summary>
		public static IEnumerable<Claim> ToClaims(this JObject jObject)
		{
			foreach (var property in jObject.Properties())
			{
				// A single value is wrapped so arrays and scalars share one loop, e.g. "roles":
				// ["a","b"] gives two claims named roles.
				var values = property.Value is JArray array ? (IEnumerable<JToken>)array : new[] { property.Value };
				foreach (var value in values)
				{
					switch (value.Type)
					{
						// Null values, even inside arrays, give no claim.
						case JTokenType.Null:
							break;
						case JTokenType.Object:
							yield return new Claim(property.Name, value.ToString(Formatting.None));
							break;
						case JTokenType.Boolean:
							yield return new Claim(property.Name, (bool)value ? "true" : "false");
							break;
						default:
							yield return new Claim(property.Name, value.ToString());
							break;
					}
				}
			}
		}
	}
}
