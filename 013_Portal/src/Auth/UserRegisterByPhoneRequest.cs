using Newtonsoft.Json;
using Portal.Requisites;

namespace Portal.Auth
{
    public class UserRegisterByPhoneRequest
    {
        public UserRegisterByPhoneRequest(string unconfirmedPhone, Requisites.Requisites requisites = null)
        {
            UnconfirmedPhone = unconfirmedPhone;
            Requisites = requisites;
        }
        /// <summary>
        /// Неподтвержденный номер телефона пользователя
        /// </summary>
        [JsonProperty]
        public string UnconfirmedPhone { get; }

        public Requisites.Requisites Requisites { get; }

        public string ToJson()
        {
#if TESTING
            return Common.JsonSerializer.Instance.Serialize(this);
#else
            return new Common.JsonSerializer(enableSspSigning: false, isServerSideUse:false).Serialize(this);
#endif
        }
    }
}
