using System;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Land plot lookup by id; null Division and Version keep service defaults.
	/// </summary>
	public class GetSteadInfoRequest
	{
		public GetSteadInfoRequest(Guid fiasId)
		{
			FiasId = fiasId;
		}

		public Guid FiasId { get; }

		/// <summary>
		/// На основе какого деления формировать объект недвижимости (участок)
		/// </summary>
		public DivisionType? Division { get; set; }

		/// <summary>
		/// Версия АИС (или сама ГАР/ФИАС или их производная) - работа с которой будет вестись. По умолчанию последняя доступная. Время должно быть в UTC.
		/// </summary>
		public DateTime? Version { get; set; }
	}
}
