/*
 * Attachment status, Ok = 0 or MissingPdf = 1, written through EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.Heracles.Entities
{
	[JsonConverter(typeof(EnumDescriptionConverter))]
	public enum MetasStatus
	{
		Ok = 0,
		MissingPdf = 1
	}
}
