/*
 * Appends an optional line, then always an explicit CRLF regardless of the platform newline.
 */
using System.Text;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal static class StringExtensions
	{
		public static void AppendLineWithCarriageReturn(this StringBuilder self, string line = null)
		{
			if (line != null)
			{
				self.Append(line);
			}

			self.Append("\r\n");
		}
	}
}
