using Portal.DataModel.Fias.Entitites;
using System;
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Requests
{
    /// <summary>
    /// Класс представляющий запрос на интеллектуальное сопоставление строк адресов с объектами ФИАС.
    /// </summary>
    public class HeuristicResolveRequest
    {
	    /// <param name="addresses">Набор строк адресов для которых надо получить ответ</param>
	    /// <param name="division">Нужен ли в ответе КЛАДР или ФИАС</param>
	    public HeuristicResolveRequest(string[] addresses, DivisionType division)
	    {
		    // The addresses array is kept by reference, not copied.
		    Addresses = addresses;
		    Division = division;
	    }

        /// <summary>
        /// Набор строк адресов для которых надо получить ответ
        /// </summary>
        public string[] Addresses { get; }

        /// <summary>
        /// Нужен ли в ответе КЛАДР или ФИАС
        /// </summary>
        public DivisionType Division { get; }

		/// <summary>
		/// Только глобальные идентификаторы или полная информация.
		/// </summary>
		public bool? OnlySuggest { get; set; }
        /// <summary>
        /// Registry version to use; null means the default version.
        /// </summary>
        public DateTime? Version { get; set; }
    }
}
