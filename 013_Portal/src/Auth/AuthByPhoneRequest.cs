using System;

namespace Portal.Auth
{
    /// <summary>
    /// Request for phone sign-in. The three constructors fill different properties: either Phone,
    /// or UserId, SessionId and UnconfirmedPhone for an unconfirmed user.
    /// </summary>
    public class AuthByPhoneRequest
    {
        /// <param name="phone">Телефон пользователя</param>
        public AuthByPhoneRequest(string phone)
        {
            // An empty string is rejected like null, and the exception message is the parameter
            // name.
            if (string.IsNullOrEmpty(phone)) throw new ArgumentException(nameof(phone));
            Phone = phone;
        }

        /// <param name="phone">Телефон пользователя</param>
        /// <param name="smsTemplate">Шаблон СМС-сообщения с кодом подтверждения. В шаблоне должен быть плейсхолдер для кода: {0}</param>
        public AuthByPhoneRequest(string phone, string smsTemplate)
        {
            // Both phone and template must be non-empty here, unlike the single-argument overload
            // where SmsTemplate stays null.
            if (string.IsNullOrEmpty(phone)) throw new ArgumentException(nameof(phone));
            if (string.IsNullOrEmpty(smsTemplate)) throw new ArgumentException(nameof(smsTemplate));
            Phone = phone;
            SmsTemplate = smsTemplate;
        }

        /// <param name="userId">Id неподтвержденного пользователя</param>
        /// <param name="sessionId">Сид сессии неподтвержденного пользователя</param>
        /// <param name="unconfirmedPhone">Неподтвержденный номер телефона пользователя</param>
        /// <param name="smsTemplate">Шаблон СМС-сообщения с кодом подтверждения. В шаблоне должен быть плейсхолдер для кода: {0}</param>
        public AuthByPhoneRequest(string userId, string sessionId, string unconfirmedPhone, string smsTemplate = null)
        {
            // The message says "phone" rather than the parameter name. Phone stays null in this
            // overload, and the number goes only to UnconfirmedPhone.
            if (string.IsNullOrEmpty(unconfirmedPhone)) throw new ArgumentException("phone");
            if (string.IsNullOrEmpty(userId)) throw new ArgumentException(nameof(userId));
            if (string.IsNullOrEmpty(sessionId)) throw new ArgumentException(nameof(sessionId));
            UnconfirmedPhone = unconfirmedPhone;
            // The template may be null here, since it is optional in this overload.
            SmsTemplate = smsTemplate;
            UserId = userId;
            SessionId = sessionId;
        }

        /// <summary>
        /// Телефон пользователя
        /// </summary>
        public string Phone { get; }

        /// <summary>
        /// Шаблон СМС-сообщения с кодом подтверждения. В шаблоне должен быть плейсхолдер для кода: {0}
        /// </summary>
        public string SmsTemplate { get; }

        /// <summary>
        /// Set only by the unconfirmed-user constructor, otherwise null.
        /// </summary>
        public string UserId { get; }
        public string SessionId { get; }

        /// <summary>
        /// Устарело. Воспользуйтесь свойством <see cref="Phone"/>
        /// </summary>
        [Obsolete("Устарело. Воспользуйтесь свойством Phone")]
        public string UnconfirmedPhone { get; }

        
        /// <summary>
        /// Информация о юзер-контексте
        /// </summary>
        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();

        /// <summary>
        /// This reads and writes through UserRequestContext, so assigning null to
        /// UserRequestContext makes this accessor throw.
        /// </summary>
        [Obsolete("Use AuthByPhoneRequest.UserRequestContext.IpAddress")]
        public string IpAddress {get{ return UserRequestContext.IpAddress;} set{UserRequestContext.IpAddress = value;}}
        /// <summary>
        /// Тип доставки одноразового кода. После успешной аутентификации по телефону по умолчанию код отправляется в виде SMS, что вернул @portal/authbyphone.
        /// Чтобы получить код (например, для тестов) в этом случае, можно вызвать @portal/createphonesession. Этот метод позволяет сразу указать параметры отправки
        ///  - для отправки голосом установить в параметр значение PhoneConfirmationType.Voice
        /// </summary>
        /// <remarks default="PhoneConfirmationType.Sms"></remarks>
        public PhoneConfirmationType ConfirmationType { get; set; } = PhoneConfirmationType.Sms;

        /// <summary>
        /// Текущий двухфакторный токен клиента Портала
        /// </summary>
        public string PartialFactorToken { get; set; }

        /// <summary>
        /// Id сервиса, через которого проходит аутентификация.
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// Флаг, указывающий, что код подтверждения не нужно отправлять.
        ///
        /// Этот параметр включает быстрый двухфакторный вход по номеру телефона.
        /// </summary>
        public bool SkipCodeSending { get; set; }
    }
}
