namespace Portal.Addresses
{
    /// <summary>
    /// Batch parse of address strings using one parse model.
    /// </summary>
    public class ResolvePackRequest : RequestWithVersion
    {
        /// <summary>
        /// Массив запрашиваемых адресов
        /// </summary>
        public string[] Addresses { get; set; }

        /// <summary>
        /// Идентификатор модели разбора
        /// </summary>
        public string ModelId { get; set; }
    }
}
