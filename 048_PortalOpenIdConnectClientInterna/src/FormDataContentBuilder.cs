/*
 * Builds a multipart/form-data body as text: each Add appends one part in call order, and ToString
 * closes the body with the final delimiter.
 */
using System.Text;

namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// Writes a multipart/form-data body with the boundary RequestFactory names in its content type.
	/// </summary>
	internal class FormDataContentBuilder
	{
		private const string Boundary = "--form_data_boundary----";

		private readonly StringBuilder builder = new StringBuilder();

		public FormDataContentBuilder Add(string name, string value)
		{
			// Each part is four lines: delimiter, Content-Disposition with the name, a blank line,
			// then the value.
			builder.AppendLineWithCarriageReturn("--" + Boundary);
			builder.AppendLineWithCarriageReturn($"Content-Disposition: form-data; name=\"{name}\"");
			builder.AppendLineWithCarriageReturn();
			builder.AppendLineWithCarriageReturn(value ?? string.Empty);
			return this;
		}

		/// <summary>
		/// Skips both null and empty values, unlike the url-encoded builder, which skips only null.
		/// </summary>
		public FormDataContentBuilder AddIfNotNullOrEmpty(string name, string value) => string.IsNullOrEmpty(value) ? this : Add(name, value);

		public FormDataContentBuilder AddGrantType(string grantType) => Add("grant_type", grantType);

		public FormDataContentBuilder AddScope(string scope) => AddIfNotNullOrEmpty("scope", scope);

		/// <summary>
		/// With no parts added, the body is only the closing delimiter.
		/// </summary>
		public override string ToString() => builder + "--" + Boundary + "--\r\n";
	}
}
