using System;
using l;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// OKSM - классификатор стран мира
    /// Признак разрешенности узла. VALUE true если узел разрешен, false если узел не разрешен
    /// </summary>
    public class BirthPlaceDescription
    {
        [Json.cr("allResolved")]
        public bool AllResolved { get; set; }

        [Json.cr("oksmCode")]
        public string OksmCode { get; set; }

        [Json.cr("fiasSuggest")]
        public string FiasSuggest { get; set; }

        [Json.cr("fiasId")]
        public Guid? FiasId { get; set; }

        [Json.cr("fiasLevel")]
        public string FiasLevel { get; set; }
    }
}
