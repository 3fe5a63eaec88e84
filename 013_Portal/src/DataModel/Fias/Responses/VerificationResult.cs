using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Newtonsoft.Json;
using Portal.DataModel.Requisites;
using AddressObjectLevel = Portal.DataModel.Fias.Entitites.AddressObjectLevel;

namespace Portal.DataModel.Fias.Responses
{
	/// <summary>
	/// Результат работы сопоставления строки адреса с объектами ФИАС.
	/// </summary>
	public class VerificationResult
	{
		/// <summary>
		/// Описание кандидата, в случае, если в строке адреса понятна его структура, и есть однозначное соответствие с объектами ФИАС.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("address")]
		public StructuredAddress Address { get; set; }

		/// <summary>
		/// Уровень адресного объекта, для которого был определён аддресс (если конечный адресный объект определён как "Стена").
		/// </summary>
		[Newtonsoft.Json.JsonProperty("invalidLevel")]
		public AddressObjectLevel? InvalidLevel { get; set; }

		/// <summary>
		/// Указывает, что структура адреса корректна по отношению к существующему дереву адресных элементов и корректен ли код КЛАДР (если был указан).
		/// </summary>
		[Newtonsoft.Json.JsonProperty("isValid")]
		public bool IsValid { get; set; }
	}
}
