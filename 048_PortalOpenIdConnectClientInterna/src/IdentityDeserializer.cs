/*
 * One shared instance holds one settings object, so every caller reads JSON with the same naming
 * rules.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// Reads the identity service's snake_case JSON (access_token, expires_in, ...).
	/// </summary>
	internal class IdentityDeserializer
	{
		public static readonly IdentityDeserializer Instance = new IdentityDeserializer();

		/// <summary>
		/// Snake case maps RefreshToken to refresh_token; JSON fields with no matching property are
		/// ignored.
		/// </summary>
		private readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
			MissingMemberHandling = MissingMemberHandling.Ignore
		};

		public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
	}
}
