using System;
using System.Collections.Generic;
using System.Security.Claims;
using Newtonsoft.Json.Linq;
using Vostok.Clusterclient.Core.Model;

namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// Turns reply bodies into typed results; introspection and user-info replies become claim
	/// sets, everything else is deserialized.
	/// </summary>
	internal class ResponseBuilder : IResponseBuilder
	{
		private static readonly char[] SpaceSeparator = { ' ' };

		private readonly IDictionary<Type, Func<Content, object>> customBuilders;
		private readonly IdentityDeserializer deserializer = IdentityDeserializer.Instance;

		public ResponseBuilder()
		{
			customBuilders = new Dictionary<Type, Func<Content, object>>
			{
				[typeof(IntrospectionResponse)] = IntrospectionResponse,
				[typeof(UserInfoResponse)] = UserInfoResponse
			};
		}

		public TResponse BuildResponse<TResponse>(Content content)
		{
			// A registered builder takes precedence over plain deserialization for its exact type
			// only; subclasses are not matched.
			if (customBuilders.TryGetValue(typeof(TResponse), out var customBuilder))
			{
				return (TResponse)customBuilder.Invoke(content);
			}

			return deserializer.Deserialize<TResponse>(content.ToString());
		}

		private IntrospectionResponse IntrospectionResponse(Content content)
		{
			var jObject = JObject.Parse(content.ToString());
			return new IntrospectionResponse(TransformClaims(jObject.ToClaims()));
		}

		private UserInfoResponse UserInfoResponse(Content content)
		{
			var jObject = JObject.Parse(content.ToString());
			return new UserInfoResponse(TransformClaims(jObject.ToClaims()));
		}

		/// <summary>
		/// Virtual so subclasses can reshape claims; the base splits space-delimited scope values
		/// into separate claims.
		/// </summary>
		protected virtual IEnumerable<Claim> TransformClaims(IEnumerable<Claim> claims)
		{
			foreach (var claim in claims)
			{
				// Спецификация https://datatracker.ietf.org/doc/html/rfc7662#section-2.2 & https://datatracker.ietf.org/doc/html/rfc9068#name-introspection-response (https://datatracker.ietf.org/doc/html/rfc9068#section-3.1 & https://datatracker.ietf.org/doc/html/rfc9068#section-3.3)
				// указывает список scope claims (claim) в ответ endpoint-а https://datatracker.ietf.org/doc/html/rfc7662#section-2.2,
				// identityserver4 правильно заполняет значение `scope claim`
				// но при этом не соответствуют спецификации как RFC 7662 (the `scope` value is defined as a JSON string)
				// ни RFC 9068 (the `scope` value is defined as a space-delimited array of strings)
				// в результате - новое изменение в виде str => array для claim scope.
				if (claim.Type == "scope")
				{
					// Empty entries are dropped, so "a  b" yields two claims and a blank scope
					// yields none.
					var scopes = claim.Value.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);
					foreach (var scope in scopes)
					{
						yield return new Claim(claim.Type, scope);
					}
				}
				else
				{
					yield return claim;
				}
			}
		}
	}
}
