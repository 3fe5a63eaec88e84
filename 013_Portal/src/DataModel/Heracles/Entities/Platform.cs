/*
 * Platforms, each with an explicit value from Unknown = 0 to ProductOnlineCert = 31.
 */
namespace Portal.DataModel.Heracles.Entities
{
	public enum Platform
	{
		Unknown = 0,
		PartnersKontur = 1,
		BillingHdKontur = 2,
		ProductKopf = 3,
		ProductBk = 4,
		PortalKontur = 5,
		ClientService = 6,
		BillyService = 7,
		ProductDiadoc = 8,
		ProductOtchetRu = 9,
		ProductFocus = 10,
		ProductKemb = 11,
		ProductCustoms = 12,
		ProductZakupki = 13,
		ProductEdi = 14,
		ProductFms = 15,
		ProductPii = 16,
		PersonalAccount = 17,
		/// <summary>
		/// No member has value 18, and 27 to 29 are skipped as well; casting those integers yields
		/// unnamed Platform values.
		/// </summary>
		ProductSertum = 19,
		ProductKep = 20,
		ProductRosreestr = 21,
		ProductSmev = 22,
		ProductDopUc = 23,
		ProductKepEgais = 24,
		ProductBay = 25,
		ProductOfd = 26,
		AutoBill = 30,
		ProductOnlineCert = 31
	}
}
