using l;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    ///     Элемент адреса
    /// </summary>
    public class AddressElement
    {
        /// <summary>
        ///     Наименование элемента адреса
        /// </summary>
        [Json.cr("name")]
        public string Name { get; set; }

        /// <summary>
        ///     Сокращение наименования элемента адреса
        /// </summary>
        [Json.cr("abbreviation")]
        public string Abbreviation { get; set; }
    }
}
