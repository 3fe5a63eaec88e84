namespace Portal.Addresses
{
    /// <summary>
    /// Parse of a single address string.
    /// </summary>
    public class ResolveRequest : RequestWithVersion
    {
        /// <summary>
        /// Запрашиваемый адрес
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Идентификатор модели разбора
        /// </summary>
        public string ModelId { get; set; }
    }
}
