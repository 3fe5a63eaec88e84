using System;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Класс представляющий запрос на получение адреса.
	/// </summary>
	public class GetAddressRequest
	{
		/// <summary>
		/// The object id is required and cannot change; null options keep service defaults.
		/// </summary>
		public GetAddressRequest(Guid fiasId)
		{
			FiasId = fiasId;
		}

		public Guid FiasId { get; }

		/// <summary>
		///     Тип деления, на основе которого будет создаваться адрес
		/// </summary>
		public DivisionType? Division { get; set; }

		/// <summary>
		///     схема разбора адреса
		/// </summary>
		public FiasSchema? Schema { get; set; }

		/// <summary>
		///     Флаг формирования полного адреса.
		/// </summary>
		public bool? FullAddress { get; set; }

		/// <summary>
		///     Требуемая версия АИС (или сама ГАР/ФИАС или их производная) - работа с которой будет вестись.
		///     Если указанная версия отсутствует будет использоваться последняя доступная версия.
		///     Время должно быть в UTC.
		/// </summary>
		public DateTime? Version { get; set; }
	}
}
