using System.Collections.Generic;
using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Responses
{
	/// <summary>
	/// Результат получения информации по множеству адресов.
	/// </summary>
	public class StructuralAdressesBatchResponse
	{
		/// <summary>
		/// Массив адресов.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("addresses")] 
		public List<StructuralBatchResponseItem> Addresses { get; set; }
	}
}
