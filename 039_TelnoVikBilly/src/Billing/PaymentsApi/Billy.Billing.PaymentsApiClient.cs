/*
 * Defines the integer enumerations that the payments API contracts use for billing systems, fiscal
 * documents, cash-flow transactions, client environment, invoices and app store environment. Many
 * members carry a Description attribute holding a display label and an EnumMember value holding
 * the wire string. Several enums in different namespaces describe the same idea with different
 * numbers, so converting between them should go by member name or wire string, not by integer
 * cast. No methods are declared. The only behaviour comes from attributes, and
 * TinkoffCreditPaymentMethodStatus is the only type that fixes its JSON converter on itself.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi {
    /// <summary>
    /// Uses the numbers 0, 1, 2 and 6, the same as BillingSystemDto member for member, so an
    /// integer cast between the two keeps its meaning. Casting 3, 4 or 5 into either type gives an
    /// unnamed value.
    /// </summary>
    public enum BillSourceSystemApi
    {
        [System.ComponentModel.Description("Неизвестно")]
        Unknown = 0,
        [System.ComponentModel.Description("Billy")]
        Billy = 1,
        [System.ComponentModel.Description("Клиент-сервис")]
        CS = 2,
        [System.ComponentModel.Description("Инвойсинг")]
        Invoicing = 6
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.Admin {
    /// <summary>
    /// Mirrors BillSourceSystemApi's numbers without labels. Adding a member to one enum and not
    /// the other ends the one-to-one cast between them.
    /// </summary>
    public enum BillingSystemDto
    {
        Unknown = 0,
        Billy = 1,
        CS = 2,
        Invoicing = 6
    }
    /// <summary>
    /// Numbers are implicit and follow declaration order: Unknown 0, Incoming 1, Outgoing 2,
    /// IncomingBack 3, OutgoingBack 4. Inserting or reordering a member renumbers every later one
    /// and changes what stored or transmitted integers mean.
    /// </summary>
    public enum ChequeDocumentTypeDto
    {
        Unknown,
        Incoming,
        Outgoing,
        IncomingBack,
        OutgoingBack
    }
    /// <summary>
    /// Explicit consecutive numbers 0 to 7, with Unknown as the default value.
    /// </summary>
    public enum FiscalizationSource
    {
        Unknown = 0,
        Bank = 1,
        Registry = 2,
        Cashbox = 3,
        PaymentService = 4,
        InternalMove = 5,
        MoneyBack = 6,
        PrintingMachine = 7
    }
    public enum PayAttributeDto
    {
        /// <summary>
        /// Unknown has no Description attribute, so a label lookup on it finds none, unlike members
        /// 1 to 7.
        /// </summary>
        Unknown = 0,
        [System.ComponentModel.Description("Предоплата 100%")]
        Prepay100 = 1,
        [System.ComponentModel.Description("Предоплата")]
        Prepay = 2,
        [System.ComponentModel.Description("Аванс")]
        Advance = 3,
        [System.ComponentModel.Description("Полный расчет")]
        FullSet = 4,
        [System.ComponentModel.Description("Частичный расчет и кредит")]
        PartSet = 5,
        [System.ComponentModel.Description("Передача в кредит")]
        Credit = 6,
        [System.ComponentModel.Description("Оплата в кредит")]
        CreditPay = 7
    }
    public enum PaymentObjectAttributeDto
    {
        /// <summary>
        /// Follows the same pattern as PayAttributeDto: Unknown at 0 has no label, and the labelled
        /// members start at 1.
        /// </summary>
        Unknown = 0,
        [System.ComponentModel.Description("Товар")]
        Commodity = 1,
        [System.ComponentModel.Description("Услуга")]
        Service = 2,
        [System.ComponentModel.Description("Платеж")]
        Payment = 3
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of this type, as in an unset field, matches no
    /// member and has no wire string. ContragentType, PaymentOperator, TransactionSource and
    /// TransactionType share this trait.
    /// </summary>
    public enum Aggregator
    {
        /// <summary>
        /// EnumMember maps a member to its wire string, for example YooKassa to "yookassa". It
        /// takes effect only through serializers that read EnumMemberAttribute, such as
        /// DataContractSerializer or Newtonsoft's StringEnumConverter, and this type sets no
        /// converter itself.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "assist")]
        [System.ComponentModel.Description("Ассист")]
        Assist = 1,
        [System.Runtime.Serialization.EnumMember(Value = "robokassa")]
        [System.ComponentModel.Description("Робокасса")]
        Robokassa = 2,
        [System.Runtime.Serialization.EnumMember(Value = "tinkoff-oplata")]
        [System.ComponentModel.Description("Тинькофф Оплата")]
        TinkoffOplata = 3,
        [System.Runtime.Serialization.EnumMember(Value = "yookassa")]
        [System.ComponentModel.Description("ЮKassa")]
        YooKassa = 4
    }
    /// <summary>
    /// These numbers differ from BillSourceSystemApi: CS is 0 here but 2 there, Billy is 3 here but
    /// 1 there, and only Invoicing shares 6. Cs is the default value. Kba at 255 still fits in a
    /// byte.
    /// </summary>
    public enum BillSource
    {
        [System.Runtime.Serialization.EnumMember(Value = "cs")]
        [System.ComponentModel.Description("Клиент-сервис")]
        Cs = 0,
        [System.Runtime.Serialization.EnumMember(Value = "elba")]
        [System.ComponentModel.Description("Эльба")]
        Elba = 1,
        [System.Runtime.Serialization.EnumMember(Value = "billy")]
        [System.ComponentModel.Description("Биллинг")]
        Billy = 3,
        [System.Runtime.Serialization.EnumMember(Value = "svetofor")]
        [System.ComponentModel.Description("Светофор")]
        Svetofor = 4,
        [System.Runtime.Serialization.EnumMember(Value = "invoicing")]
        [System.ComponentModel.Description("Инвойсинг")]
        Invoicing = 6,
        [System.Runtime.Serialization.EnumMember(Value = "kba")]
        [System.ComponentModel.Description("КБА")]
        Kba = 255
    }
    /// <summary>
    /// IndividualBusinessman is 1 and LegalEntity is 2, the reverse of Invoicing.PayerType. Casting
    /// 1 from this type to PayerType turns an individual businessman into a legal entity.
    /// </summary>
    public enum ContragentType
    {
        [System.Runtime.Serialization.EnumMember(Value = "individual-businessman")]
        [System.ComponentModel.Description("ИП")]
        IndividualBusinessman = 1,
        [System.Runtime.Serialization.EnumMember(Value = "legal-entity")]
        [System.ComponentModel.Description("ЮЛ")]
        LegalEntity = 2,
        [System.Runtime.Serialization.EnumMember(Value = "physical-person")]
        [System.ComponentModel.Description("ФЛ")]
        PhysicalPerson = 3
    }
    public enum PaymentOperator
    {
        [System.Runtime.Serialization.EnumMember(Value = "card")]
        [System.ComponentModel.Description("Банковская карта")]
        Card = 1,
        [System.Runtime.Serialization.EnumMember(Value = "qiwi")]
        [System.ComponentModel.Description("Qiwi")]
        Qiwi = 2,
        [System.Runtime.Serialization.EnumMember(Value = "yandex-money")]
        [System.ComponentModel.Description("Яндекс.Деньги")]
        YandexMoney = 3
    }
    /// <summary>
    /// Numbers run from 1 to 6 with no zero member. Reestr's wire string is simply "reestr", and
    /// the value labelled as a detailed bank statement is the one selected by that string.
    /// </summary>
    public enum TransactionSource
    {
        [System.Runtime.Serialization.EnumMember(Value = "bank")]
        [System.ComponentModel.Description("Банковский перевод")]
        Bank = 1,
        [System.Runtime.Serialization.EnumMember(Value = "online")]
        [System.ComponentModel.Description("Онлайн-оплата")]
        Online = 2,
        [System.Runtime.Serialization.EnumMember(Value = "reestr")]
        [System.ComponentModel.Description("Детализированная банковская выписка")]
        Reestr = 3,
        [System.Runtime.Serialization.EnumMember(Value = "cash")]
        [System.ComponentModel.Description("Приходный кассовый ордер")]
        Cash = 4,
        [System.Runtime.Serialization.EnumMember(Value = "offset")]
        [System.ComponentModel.Description("Взаимозачеты")]
        Offset = 5,
        [System.Runtime.Serialization.EnumMember(Value = "unclassified")]
        [System.ComponentModel.Description("Неклассифицированная транзакция")]
        Unclassified = 6
    }
    /// <summary>
    /// Shares the wire strings refund, move, incoming, correction, writeOff and
    /// writeOffCancellation with TransactionEventType, but the numbers agree only up to Incoming at
    /// 3. Unclassified at 4 shifts the rest, so Correction is 5 here and 4 there. Map between the
    /// two by name or string.
    /// </summary>
    public enum TransactionType
    {
        [System.Runtime.Serialization.EnumMember(Value = "refund")]
        [System.ComponentModel.Description("Возврат")]
        Refund = 1,
        [System.Runtime.Serialization.EnumMember(Value = "move")]
        [System.ComponentModel.Description("Перенос")]
        Move = 2,
        [System.Runtime.Serialization.EnumMember(Value = "incoming")]
        [System.ComponentModel.Description("Приход")]
        Incoming = 3,
        [System.Runtime.Serialization.EnumMember(Value = "unclassified")]
        [System.ComponentModel.Description("Неклассифицированная транзакция")]
        Unclassified = 4,
        [System.Runtime.Serialization.EnumMember(Value = "correction")]
        [System.ComponentModel.Description("Транзакция, не влияющая на баланс")]
        Correction = 5,
        /// <summary>
        /// These two wire strings are camelCase ("writeOff", "writeOffCancellation"), while strings
        /// elsewhere use kebab-case such as "legal-entity". Any text matching must use these exact
        /// spellings.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "writeOff")]
        [System.ComponentModel.Description("Списание кредиторской задолженности")]
        WriteOff = 6,
        [System.Runtime.Serialization.EnumMember(Value = "writeOffCancellation")]
        [System.ComponentModel.Description("Восстановление кредиторской задолженности")]
        WriteOffCancellation = 7
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews {
    /// <summary>
    /// Has only two members, 1 and 2, so the default 0 is unnamed.
    /// </summary>
    public enum TransactionEventSource
    {
        [System.Runtime.Serialization.EnumMember(Value = "online")]
        [System.ComponentModel.Description("Онлайн")]
        Online = 1,
        [System.Runtime.Serialization.EnumMember(Value = "offline")]
        [System.ComponentModel.Description("Оффлайн")]
        Offline = 2
    }
    /// <summary>
    /// Has no Unclassified member, so TransactionType.Unclassified has no counterpart here, and
    /// every member after Incoming is numbered one lower than its namesake in TransactionType.
    /// </summary>
    public enum TransactionEventType
    {
        [System.Runtime.Serialization.EnumMember(Value = "refund")]
        [System.ComponentModel.Description("Возврат")]
        Refund = 1,
        [System.Runtime.Serialization.EnumMember(Value = "move")]
        [System.ComponentModel.Description("Перенос")]
        Move = 2,
        [System.Runtime.Serialization.EnumMember(Value = "incoming")]
        [System.ComponentModel.Description("Приход")]
        Incoming = 3,
        [System.Runtime.Serialization.EnumMember(Value = "correction")]
        [System.ComponentModel.Description("Cписание кредиторской задолженности")]
        Correction = 4,
        [System.Runtime.Serialization.EnumMember(Value = "writeOff")]
        [System.ComponentModel.Description("Списание по истечении срока исковой давности")]
        WriteOff = 5,
        [System.Runtime.Serialization.EnumMember(Value = "writeOffCancellation")]
        [System.ComponentModel.Description("Отмена списания по истечении срока исковой давности")]
        WriteOffCancellation = 6
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.ClientEnvironment {
    /// <summary>
    /// Unknown is 0 with the wire string "unknown", so an unset value serializes as "unknown"
    /// wherever EnumMember is honoured.
    /// </summary>
    public enum BrowserType
    {
        [System.Runtime.Serialization.EnumMember(Value = "unknown")]
        [System.ComponentModel.Description("Неизвестный")]
        Unknown = 0,
        [System.Runtime.Serialization.EnumMember(Value = "internet-explorer")]
        [System.ComponentModel.Description("Internet Explorer")]
        InternetExplorer = 1
    }
    /// <summary>
    /// Follows the same pattern as BrowserType: the default 0 is Unknown and serializes as
    /// "unknown".
    /// </summary>
    public enum DeviceType
    {
        [System.Runtime.Serialization.EnumMember(Value = "unknown")]
        [System.ComponentModel.Description("Неизвестный")]
        Unknown = 0,
        [System.Runtime.Serialization.EnumMember(Value = "desktop")]
        [System.ComponentModel.Description("Desktop")]
        Desktop = 1,
        [System.Runtime.Serialization.EnumMember(Value = "mobile")]
        [System.ComponentModel.Description("Mobile")]
        Mobile = 2
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing {
    public enum InvoicePaidState
    {
        /// <summary>
        /// ResponseDescription is written fully qualified because it is declared in the
        /// OnlinePayments namespace. Each member pairs a response string such as
        /// "waiting-for-payments" with a Description label.
        /// </summary>
        [TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments.ResponseDescription("waiting-for-payments")]
        [System.ComponentModel.Description("Ожидает оплаты")]
        WaitingForPayments = 1,
        [TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments.ResponseDescription("unpaid")]
        [System.ComponentModel.Description("Не оплачен")]
        Unpaid = 2,
        [TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments.ResponseDescription("paid")]
        [System.ComponentModel.Description("Оплачен")]
        Paid = 3
    }
    /// <summary>
    /// Carries plain numbers with no labels or wire strings. The order of LegalEntity and
    /// IndividualBusinessman differs from CashFlow.ContragentType.
    /// </summary>
    public enum PayerType
    {
        Unknown = 0,
        LegalEntity = 1,
        IndividualBusinessman = 2,
        PhysicalPerson = 3
    }
    /// <summary>
    /// Numbers 1 to 3 with no zero member. Only Description labels are attached, so no wire strings
    /// are defined.
    /// </summary>
    public enum ShippingMode
    {
        [System.ComponentModel.Description("Требуется оплата (по умолчанию). Отгрузка по оплате")]
        PaymentRequired = 1,
        [System.ComponentModel.Description("Первичные бухгалтерские документы обязательны. Отгрузка по документам")]
        SourceDocumentRequired = 2,
        [System.ComponentModel.Description("По требованию бухгалтерии. Требуется подтверждение бухгалтерии")]
        AccountingConfirmationRequired = 3
    }
    /// <summary>
    /// The type-level StringEnumConverter makes Newtonsoft.Json write every property of this type
    /// as its EnumMember string, for example Signed as "signed", and read those strings back, with
    /// no converter needed in the serializer settings. Numbers start at 3, so 0 to 2 are unnamed.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum TinkoffCreditPaymentMethodStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = "in-progress")]
        [System.ComponentModel.Description("Заявка в процессе заполнения")]
        InProgress = 3,
        [System.Runtime.Serialization.EnumMember(Value = "approved")]
        [System.ComponentModel.Description("Заявка одобрена, доступно подписание договора")]
        Approved = 4,
        [System.Runtime.Serialization.EnumMember(Value = "signed")]
        [System.ComponentModel.Description("Договор подписан")]
        Signed = 5,
        [System.Runtime.Serialization.EnumMember(Value = "canceled")]
        [System.ComponentModel.Description("Заявка отменена пользователем или банком")]
        Canceled = 6
    }
}
namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments {
    public enum AppStoreEnvironment
    {
        /// <summary>
        /// ResponseDescription is used unqualified here because this enum sits in the same
        /// namespace. The response strings are "production" for 1 and "sandbox" for 2.
        /// </summary>
        [ResponseDescription("production")]
        [System.ComponentModel.Description("Ожидает оплаты")]
        Production = 1,
        [ResponseDescription("sandbox")]
        [System.ComponentModel.Description("Ожидает оплаты")]
        SandBox = 2
    }
}
