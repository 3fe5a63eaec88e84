using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Responses
{
	/// <summary>
	/// Результат получения кодов места рождения по строке адреса.
	/// </summary>
	public class BirthPlaceResult
	{
		/// <summary>
		/// Значения кодов адреса.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("address")]
		public BirthPlaceAddress Address { get; set; }

		/// <summary>
		/// Описание значений кодов по классификаторам.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("description")]
		public BirthPlaceDescription Description { get; set; }

		/// <summary>
		/// Структурированный адрес в формате ФИАС.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("fiasAddress")]
		public StructuredAddress FiasAddress { get; set; }
	}
}
