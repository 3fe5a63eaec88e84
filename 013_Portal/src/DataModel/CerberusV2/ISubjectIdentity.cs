/*
 * Subject identity read through SubjectIdentityJsonConverter, with Type written by
 * EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;
using System;

namespace Portal.DataModel.CerberusV2
{
	[JsonConverter(typeof(SubjectIdentityJsonConverter))]
	public interface ISubjectIdentity
	{
		[JsonConverter(typeof(EnumDescriptionConverter))]
		IdentityType Type { get; }
	}
}
