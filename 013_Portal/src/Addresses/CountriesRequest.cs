namespace Portal.Addresses
{
    /// <summary>
    /// Limit null, or negative other than -1, means the default of 10. A limit of -1 means no
    /// limit.
    /// </summary>
    public class CountriesRequest
    {
        /// <summary>
        /// Количество возвращаемых записей. По умолчанию <b>10</b>. Если указано <b>-1</b>, то ограничение не применяется. Если не указано или указано другое отрицательное значение, то будет возвращено значение по умолчанию.
        /// </summary>
        public int? Limit { get; set; }

        /// <summary>
        /// Начало сокращения или полного названия для фильтрации результатов
        /// </summary>
        public string Prefix { get; set; }
    }
}
