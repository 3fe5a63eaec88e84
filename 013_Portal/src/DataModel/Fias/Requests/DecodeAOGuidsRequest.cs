using System;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Requests
{
	/// <summary>
	/// Batch decoding of registry object ids into addresses; null flags keep the service defaults.
	/// </summary>
	public class DecodeAOGuidsRequest
	{
		/// <summary>
		/// Массив уникальных глобальных идентификаторов объектов ФИАС
		/// </summary>
		public Guid[] AOGuids { get; set; }
		
		/// <summary>
		/// Флаг актуальности адреса.
		/// </summary>
		public bool? Actual { get; set; }

		/// <summary>
		/// Флаг формирования полного адреса.
		/// </summary>
		public bool? FullAddress { get; set; }
		
		/// <summary>
		/// Требуемая версия АИС (или сама ГАР/ФИАС или их производная) - работа с которой будет вестись.
		///  Если указанная версия отсутствует будет использоваться последняя доступная версия. Время должно быть в UTC.
		/// </summary>
		public DateTime? Version { get; set; }

		/// <summary>
		/// Тип деления, на основе которого будет создаваться результат
		/// </summary>
		public DivisionType? Division { get; set; }
	}
}
