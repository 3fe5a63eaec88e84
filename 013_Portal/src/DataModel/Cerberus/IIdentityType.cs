/*
 * Declares a subject identity whose JSON form goes through SubjectIdentityJsonConverter, with its
 * Type written by EnumDescriptionConverter, plus the identity kinds.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
	[JsonConverter(typeof(SubjectIdentityJsonConverter))]
	public interface ISubjectIdentity
	{
		[JsonConverter(typeof(EnumDescriptionConverter))]
		IdentityType Type { get; }
	}
	
	public enum IdentityType
	{
		Unknown = 0,
		AuthSid = 1,
		ApiKey = 2,
		PortalUserId = 3
	}
}
