using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Newtonsoft.Json;
using Portal.DataModel.Requisites;

namespace Portal.DataModel.Fias.Responses
{
    /// <summary>
    /// Результат работы сопоставления строк адресов с объектами ФИАС.
    /// </summary>
    public class ResolveResult
    {
        /// <summary>
        /// Набор найденных кандидатов для каждого адреса. Элемент будет null, если не найдено ни одного кандидата.
        /// </summary>
        [JsonProperty("Candidates")]
        public Candidate[] Candidates { get; set; }
    }
}
