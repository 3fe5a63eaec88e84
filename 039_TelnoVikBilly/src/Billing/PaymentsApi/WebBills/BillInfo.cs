using Newtonsoft.Json;
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills;

/// <summary>
/// Bill page model; the documented nullable members are reference-typed, so null means absent.
/// </summary>
public class BillInfo
{
	public Guid BillId { get; set; }
	
	public BillState BillState { get; set; }
	
	public Bill Bill { get; set; }
	
	public string? Email { get; set; }
	
	/// <summary>
	/// Плательщик
	/// </summary>
	public Payer? Payer { get; set; }
	
	/// <summary>
	/// Продавец
	/// </summary>
	public Vendor? Vendor { get; set; }
	
	/// <summary>
	/// Чеки
	/// </summary>
	public Cheque[] Cheques { get; set; }

	/// <summary>
	/// Нужно ли пользователю принять пользовательское соглашение
	/// </summary>
	public bool ShowLicenseAgreement { get; set; }

	/// <summary>
	/// Наличие начатой сессии ОИ
	/// </summary>
	public bool OnlinePaymentSessionExists { get; set; }

	/// <summary>
	/// Наличие отправленного п/п
	/// </summary>
	public bool HasSentBankPaymentOrder { get; set; }
	
	/// <summary>
	/// Статус заявки на рассрочку/кредит от Тинькофф
	/// </summary>
	public CreditApplicationStatus TinkoffCreditApplicationStatus { get; set; }
	
	/// <summary>
	/// Есть ли платежи по счету
	/// </summary>
	public bool HasPayments { get; set; }
	
	/// <summary>
	/// Список получателей или <c>null</c>, если счет не шаблонный
	/// </summary>
	public RecipientList? RecipientList { get; set; }

	/// <summary>
	/// Этот счет создан в результате заказа в интернет-магазине или нет.
	/// </summary>
	public bool IsFromKstore { get; set; }

	/// <summary>
	/// Этот ссылка на показ виджета в счёте или нет.
	/// </summary>
	public string? WidgetLink { get; set; }

	/// <summary>
	/// Этот ссылка на показ виджета рекомендаций в счёте или нет.
	/// </summary>
	public string? RecommendationWidgetLink { get; set; }

	public string? RecommendationWidgetPublicKey { get; set; }
}

public class Bill
{
	public string Number { get; set; }
	public DateTime Date { get; set; }

	/// <summary>
	/// Rows are declared non-nullable but nothing enforces it; deserialized data may still leave it
	/// null.
	/// </summary>
	public BillRow[] Rows { get; set;}

	/// <summary>
	/// Сумма НДС
	/// </summary>
	public decimal TotalVat { get; set; }

	/// <summary>
	/// Итоговая сумма
	/// </summary>
	public decimal TotalAmount { get; set; }

	/// <summary>
	/// Идентификатор продуктового блока
	/// </summary>
	public string ProductId { get; set; }
}

public class BillRow
{
	public string Description { get; set; }
	public decimal Price { get; set; }
	public decimal Count { get; set; }
	public decimal Vat { get; set; }
	public decimal VatRate { get; set; }

	/// <summary>
	/// Сумма с НДС
	/// </summary>
	public decimal Amount { get; set; }
}

public class Cheque
{
	/// <summary>
	/// Ссылка на файл чека
	/// </summary>
	public string Url { get; set; }

	/// <summary>
	/// Сумма чека
	/// </summary>
	public decimal Amount { get; set; }

	/// <summary>
	/// Дата чека или <c>null</c>, если даты нет
	/// </summary>
	public DateTime? Date { get; set; }
}

public class Payer
{
	/// <summary>
	/// Владелец счета или <c>null</c>, если владельца нет
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// ИНН или <c>null</c>, если ИНН плательщика не указан
	/// </summary>
	public string Inn { get; set; }

	/// <summary>
	/// КПП или <c>null</c>, если КПП плательщика не указана
	/// </summary>
	public string Kpp { get; set; }

	/// <summary>
	/// Email
	/// </summary>
	public string Email { get; set; }

	/// <summary>
	/// Адрес или <c>null</c>, если адрес плательщика не указан
	/// </summary>
	public string Address { get; set; }

	/// <summary>
	/// Тип клиента
	/// </summary>
	public ClientType ClientType { get; set; }
}

/// <summary>
/// Рассрочка
/// </summary>
public class CreditForm
{
	/// <summary>
	/// The JSON name "enable" differs from the property name, so renaming the property does not
	/// change the wire format.
	/// </summary>
	[JsonProperty("enable")]
	public bool IsEnabled { get; set; }
}

/// <summary>
/// Рассрочка без банка
/// </summary>
public class InstallmentWithoutBankForm
{
	[JsonProperty("enable")]
	public bool IsEnabled { get; set; }
}

/// <summary>
/// Рассрочка
/// </summary>
public class Credit
{
	/// <summary>
	/// Статус рассрочки
	/// </summary>
	[JsonProperty("availability")]
	public AvailabilityStatus Availability { get; set; }
}

/// <summary>
/// Рассрочка без банка
/// </summary>
public class InstallmentWithoutBank
{
	/// <summary>
	/// Статус рассрочки
	/// </summary>
	[JsonProperty("availability")]
	public bool IsAvailable { get; set; }

	/// <summary>
	/// Текст соглашения
	/// </summary>
	[JsonProperty("agreement")]
	public string? Agreement { get; set; }
}
