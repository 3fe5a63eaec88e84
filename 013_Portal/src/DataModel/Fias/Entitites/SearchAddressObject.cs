namespace Portal.DataModel.Fias.Entitites
{
    public class SearchAddressObject
    {
        [l.Json.cr("name")]
        public string Name { get; set; }

        /// <summary>
        /// Сокращенное наименование адресного объекта
        /// </summary>
        [l.Json.cr("abbreviation")]
        public string Abbreviation { get; set; }
    }
}
