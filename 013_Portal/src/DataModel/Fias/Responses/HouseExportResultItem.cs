using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Responses
{
	#nullable enable
	/// <summary>
	/// Either house block may be null when that registry has no data for the address.
	/// </summary>
	public class HouseExportResultItem
	{
		/// <summary>
		///     Строка адреса.
		/// </summary>
		#nullable disable
		[Newtonsoft.Json.JsonProperty("suggest")]
		public string Suggest { get; set; }
		#nullable enable

		/// <summary>
		///     Информация о доме.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("house")]
		public HouseInfo? House { get; set; }

		/// <summary>
		///     Информация о доме из ГАР.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("garhouse")]
		public GarHouseInfo? GarHouse { get; set; }
	}
	#nullable disable
}
