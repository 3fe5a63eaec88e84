using System;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Room lookup by id; only the version can be chosen.
	/// </summary>
	public class GetRoomInfoRequest
	{
		/// <summary>
		/// Создает новый запрос на получение адресного объекта по его идентификатору из ФИАС
		/// </summary>
		public GetRoomInfoRequest(Guid fiasId)
		{
			FiasId = fiasId;
		}

		public Guid FiasId { get; }

		/// <summary>
		/// Версия АИС (или сама ГАР/ФИАС или их производная) - работа с которой будет вестись. По умолчанию последняя доступная. Время должно быть в UTC.
		/// </summary>
		public DateTime? Version { get; set; }
	}
}
