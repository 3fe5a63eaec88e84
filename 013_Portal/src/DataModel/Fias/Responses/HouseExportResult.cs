using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Responses
{
	/// <summary>
	/// Результат получения информации по множеству домов.
	/// </summary>
	public class HouseExportResult
	{
		/// <summary>
		/// Массив информации по домам.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("houses")] 
		public HouseExportResultItem[] Houses { get; set; }
	}
}
