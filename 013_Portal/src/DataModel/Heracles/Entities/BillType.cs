/*
 * Bill kinds with explicit values and Description labels; no member has value 1, so casting 1
 * gives an unnamed BillType.
 */
using System.ComponentModel;

namespace Portal.DataModel.Heracles.Entities
{
	public enum BillType
	{
		[Description("Неизвестный")] Unknown = 0,
		[Description("Промо")] Promo = 2,
		[Description("Вручную")] Manual = 3,
		[Description("Импорт из КС")] Import = 4,
		[Description("Подарочная карта")] GiftCode = 5,
		[Description("Дилер")] Dealer = 6,
		[Description("Продажа")] Sale = 7,
		[Description("Постоплата")] Postpay = 8
	}
}
