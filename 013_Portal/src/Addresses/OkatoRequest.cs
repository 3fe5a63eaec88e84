namespace Portal.Addresses
{
    /// <summary>
    /// House narrows the OKATO code for large settlements.
    /// </summary>
    public class OkatoRequest: RequestWithVersion
    {
        /// <summary>
        /// КЛАДР код населенного пункта или иного адресного объекта
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Номер дома (уточнение ОКАТО для больших населенных пунктов с разбиением на диапазоны домов улиц)
        /// </summary>
        public string House { get; set; }
    }
}
