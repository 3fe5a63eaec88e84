namespace Portal.DataModel.Enigma.Requests
{
    public class SignXmlRequest : SignXmlRequestBase
    {
        /// <summary>
        ///     Url алгоритма хэширования тела xml элемента. Если null,
        ///     то используется алгоритм по мощности ассоциированного с сертификатом ключа подписи.
        ///     Доступные алгоритмы: http://www.w3.org/2001/04/xmldsig-more#gostr3411-2012-256,
        ///     http://www.w3.org/2001/04/xmldsig-more#gostr3411-2012-512
        /// </summary>
        public string DigestMethod { get; set; }

        /// <summary>
        ///     Алгоритм электронной подписи. Если null,
        ///     то используется алгоритм по мощности ассоциированного
        ///     с сертификатом ключа подписи.
        ///     Доступные алгоритмы: http://www.w3.org/2001/04/xmldsig-more#gostr34102012-gostr3411-2012-256,
        ///     http://www.w3.org/2001/04/xmldsig-more#gostr34102012-gostr3411-2012-512
        /// </summary>
        public string SignatureMethod { get; set; }
    }

    public class SignXmlRequestBase
    {
        public System.IO.Stream XmlStream { get; set; }
        public string Thumbprint { get; set; }
        public string ElementUri { get; set; }
        public CertificateValidationLevel CertificateValidationLevel { get; set; } = CertificateValidationLevel.Valid;
        public CanonicalizationMethod CanonicalizationMethod { get; set; } = CanonicalizationMethod.None;
    }
}
