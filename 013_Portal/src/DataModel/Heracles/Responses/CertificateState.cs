using System.Collections.Generic;

namespace Portal.DataModel.Heracles.Responses
{
    /// <summary>
    /// Certificate states returned for a request that lists thumbprints.
    /// </summary>
    public class CertificatesInfoResponse
    {
        public IList<CertificateState> States { get; set; }
    }

    /// <summary>
    /// Состояние сертификата
    /// </summary>
    public class CertificateState
    {
        /// <summary>
        /// Локальный отпечаток
        /// </summary>
        public string Thumbprint { get; set; }

        /// <summary>
        /// Статус
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Id успешно запущенного заявления
        /// </summary>
        public string NewFormId { get; set; }

        /// <summary>
        /// Extra certificate fields.
        /// </summary>
        public string RCId { get; set; }
        public string RCPhone { get; set; }

        /// <summary>
        /// Новый отпечаток (если не пусто, то перевыставить сертификат на этот отпечаток)
        /// </summary>
        public string NewThumbprint { get; set; }

        /// <summary>
        /// Перевыпустить принудительно (из hTransistor, для третьих лиц)
        /// </summary>
        public bool? ForceUpdate { get; set; }
    }
}
