namespace Portal.Enigma.Client.OID
{
    /// <summary>
    /// Поддерживаемые алгоритмы хэширования
    /// </summary>
    public enum HashAlgorithm
    {
        /// <summary>
        /// Order sets the underlying values; reordering changes any stored or sent numbers.
        /// </summary>
        GOST_R3411,
        GOST_R3411_12_256,
        GOST_R3411_12_512
    }
}
