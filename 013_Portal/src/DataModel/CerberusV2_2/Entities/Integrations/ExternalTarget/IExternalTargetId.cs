/*
 * Equatable external target id that exposes its target type.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget
{
	public interface IExternalTargetId: IEquatable<IExternalTargetId>
	{
		ExternalTargetType Type { get; }
	}
}
