/*
 * Internal constraint targets; any reference to Job raises an Obsolete compiler warning.
 */
using System;

namespace Portal.DataModel.Cerberus
{
	internal enum ConstraintTargetType
	{
		[Obsolete("Используйте OperationsGroup. Job была переименована в OperationsGroup.")]
		Job,
		OperationsGroup,
		Service
	}
}
