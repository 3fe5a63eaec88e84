/*
 * Two restriction values, implicitly 0 and 1, written to JSON through EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.Cerberus
{
	[JsonConverter(typeof(EnumDescriptionConverter))]
	public enum ServicePrincipalTypeRestrictions
	{
		Kontur,
		Application
	}
}
