using AddressObjectLevel = Portal.DataModel.Fias.Entitites.AddressObjectLevel;
namespace Portal.Addresses
{
    /// <summary>
    /// Suggestions by name prefix under a parent KLADR code, optionally limited to the given
    /// hierarchy levels.
    /// </summary>
    public class SuggestRequest : RequestWithVersion
    {
        /// <summary>
        /// Код КЛАДР родительского объекта
        /// </summary>
        public string ParentKladr { get; set; }

        /// <summary>
        /// Начало наименования результатов
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Требователен ли поиск подчиненных объектов адресации
        /// </summary>
        public bool StrictSubordination { get; set; }

        /// <summary>
        /// Запрашиваемые уровни адресной иерархии
        /// </summary>
        public AddressObjectLevel[] DesiredAoLevels { get; set; }

        /// <summary>
        /// Количество возвращаемых записей
        /// </summary>
        public int? Limit { get; set; }
    }
}
