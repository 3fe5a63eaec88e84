/*
 * Builds a url-encoded form body by appending escaped name=value pairs in call order.
 */
using System;
using System.Text;

namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// Writes "name=value&amp;..." with escaped values; a null value passed to Add is written empty.
	/// </summary>
	internal class FormUrlEncodedContentBuilder
	{
		private readonly StringBuilder builder = new StringBuilder();

		public FormUrlEncodedContentBuilder Add(string name, string value)
		{
			// The separator goes before every pair but the first, so no trailing '&' appears.
			if (builder.Length > 0)
				builder.Append('&');
			// EscapeDataString percent-encodes both parts, e.g. ("scope", "a b") becomes
			// "scope=a%20b".
			builder.Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
			return this;
		}

		/// <summary>
		/// Only null is skipped; an empty string is still written, e.g. "scope=".
		/// </summary>
		public FormUrlEncodedContentBuilder AddIfNotNull(string name, string value) => value == null ? this : Add(name, value);

		public FormUrlEncodedContentBuilder AddGrantType(string grantType) => Add("grant_type", grantType);

		public FormUrlEncodedContentBuilder AddScope(string scope) => AddIfNotNull("scope", scope);

		public override string ToString() => builder.ToString();
	}
}
