/*
 * Role list modes; Restriction is Obsolete with error: true, so any reference fails compilation.
 */
using System;

namespace Portal.DataModel.Cerberus
{
	public enum RolesType
	{
		List = 0,
		
		[Obsolete("Данная функциональность скоро перестанет поддерживаться в сервисе. Используйте роли Pandora " +
				  "или портальные группы пользователей",
			error: true)]
		Restriction = 1,
		AllowAll = 2
	}
}
