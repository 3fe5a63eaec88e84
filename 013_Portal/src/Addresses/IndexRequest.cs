namespace Portal.Addresses
{
    /// <summary>
    /// House narrows the lookup where one street has several indexes for different house ranges.
    /// </summary>
    public class IndexRequest: RequestWithVersion
    {
        /// <summary>
        /// Код записи из КЛАДР населенного пункта, на который распространяется почтовый индекс
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Номер дома (уточнение для крупных населенных пунктов, в которых могут быть разные индексы для диапазонов домов одной улицы)
        /// </summary>
        public string House { get; set; }
    }
}
