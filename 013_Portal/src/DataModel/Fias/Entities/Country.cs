using l;

namespace Portal.DataModel.Fias.Entities
{
    public class Country
    {
        /// <summary>
        /// Краткое наименование
        /// </summary>
        [Json.cr("shortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// Полное наименование
        /// </summary>
        [Json.cr("fullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Код
        /// </summary>
        [Json.cr("code")]
        public string Code { get; set; }
    }
}
