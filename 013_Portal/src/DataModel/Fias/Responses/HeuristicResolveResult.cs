using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Responses
{
    /// <summary>
    /// Результат работы интеллектуального сопоставления строк адресов с объектами ФИАС.
    /// </summary>
    public class HeuristicResolveResult
    {
        /// <summary>
        /// Набор найденных кандидатов для каждого адреса.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("candidates")]
        public HeuristicCandidate[] Candidates { get; set; }
    }
}
