using System;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// House lookup by id; Schema is obsolete and ignored, Version is in UTC.
	/// </summary>
	public class GetHouseInfoRequest
	{
		public GetHouseInfoRequest(Guid fiasId)
		{
			FiasId = fiasId;
		}

		public Guid FiasId { get; }

		/// <summary>
		/// На основе какого деления формировать грехан (адресный объект)
		/// </summary>
		public DivisionType? Division { get; set; }
		
		/// <summary>
		/// Выдавать ли грехан на кладре или на фиасе
		/// </summary>
		[Obsolete("This property is ignored and does nothing")]
		public FiasSchema? Schema { get; set; }

		/// <summary>
		/// Версия АИС (или сама ГАР/ФИАС или их производная) - работа с которой будет вестись. По умолчанию последняя доступная. Время должно быть в UTC.
		/// </summary>
		public DateTime? Version { get; set; }
	}
}
