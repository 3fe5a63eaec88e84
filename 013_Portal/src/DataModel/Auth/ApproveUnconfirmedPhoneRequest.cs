using Newtonsoft.Json;

namespace Portal.DataModel.Auth
{
    /// <summary>
    /// The IP address is not serialized. It must be set on the receiving side.
    /// </summary>
    public class ApproveUnconfirmedPhoneRequest
    {
        /// <summary>
        /// Номер телефона
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Код подтверждения из СМС
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Ip-адрес
        /// </summary>
        [JsonIgnore]
        public string IpAddress { get; set; }
    }
}
