using Newtonsoft.Json;
using System;

namespace Portal.DataModel.Auth
{
    /// <summary>
    /// Template must be YAML with Mustache. IpAddress is not sent over JSON.
    /// </summary>
    public class AuthByUnconfirmedPhoneRequest
    {
        /// <summary>
        /// Номер телефона
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Шаблон в формате YAML + Mustache, нужен для формирования тела сообщения и вызова с этим телом Exolve
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// Ip-адрес
        /// </summary>
        [JsonIgnore]
        public string IpAddress { get; set; }
    }
}
