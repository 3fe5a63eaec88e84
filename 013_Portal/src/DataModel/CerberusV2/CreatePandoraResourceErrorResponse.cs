/*
 * Error response naming a conflicting resource id; it is marked obsolete with a warning, not an
 * error.
 */
using Portal.Common;

namespace Portal.DataModel.CerberusV2
{
	using System;

	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	internal class CreatePandoraResourceErrorResponse : ErrorResponse
	{
		public PandoraResourceId ConflictingPandoraResourceId { get; set; }
	}
}
