using System.Collections.Generic;

namespace Portal.DataModel.Fias.Responses
{
	/// <summary>
	/// Результат декодирования кодов КЛАДР.
	/// </summary>
	public class DecodeKladrCodesResult
	{
		/// <summary>
		/// Декодированные адреса по кодам КЛАДР.
		/// </summary>
		/// <remarks>
		/// Свойство содержит словарь две строки – декодированный код, и соответствующий код КЛАДР.
		/// </remarks>
		[Newtonsoft.Json.JsonProperty("codes")]
		public Dictionary<string, string> Codes { get; set; }
	}
}
