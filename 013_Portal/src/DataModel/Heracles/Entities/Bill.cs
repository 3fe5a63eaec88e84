/*
 * Bill carries an invoice record: identity, amount and state, the payer, the partners and managers
 * tied to it, and an array of BillTariff rows. It has no behaviour of its own, and Json.NET maps
 * it to and from JSON.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Heracles.Utilities;

namespace Portal.DataModel.Heracles.Entities
{
	public class Bill
	{
		public Guid BillId { get; set; }
		public long TimeStamp { get; set; }
		public string Number { get; set; }
		/// <summary>
		/// The bill date is a raw long, not a DateTime. Any conversion to a date happens outside
		/// this type.
		/// </summary>
		public long DateTicks { get; set; }
		public decimal Amount { get; set; }

		/// <summary>
		/// Through OrdinalEnumConverter this enum goes into JSON as its integer value, not its
		/// name. The same holds for Platform, ServiceType, BillType and OrderSellType.
		/// </summary>
		[JsonConverter(typeof(OrdinalEnumConverter))]
		public BillState State { get; set; }

		public Guid? OrderId { get; set; }
		public Guid PayerId { get; set; }
		public string PayerInn { get; set; }
		public string PayerKpp { get; set; }
		public string PayerName { get; set; }

		public string ProductId { get; set; }

		[JsonConverter(typeof(OrdinalEnumConverter))]
		public Platform Platform { get; set; }

		/// <summary>
		/// Nullable, unlike DateTicks, so a bill without a payment value serializes it as null.
		/// </summary>
		public long? PaidDateTicks { get; set; }

		public Guid? UserId { get; set; }
		
		public Guid? PartnerId { get; set; }
		public string PartnerCode { get; set; }
		public Guid? ManagerId { get; set; }

		public Guid? DeliveryPartnerId { get; set; }
		public string DeliveryPartnerCode { get; set; }
		public Guid? DeliveryManagerId { get; set; }

		public Guid? CreatePartnerId { get; set; }
		
		public Guid? CreateManagerId { get; set; }
		public string CreateManagerPerson { get; set; }

		[JsonConverter(typeof(OrdinalEnumConverter))]
		public ServiceType ServiceType { get; set; }

		[JsonConverter(typeof(OrdinalEnumConverter))]
		public BillType BillType { get; set; }
		/// <summary>
		/// Each BillTariff repeats this bill's id in its own BillId field.
		/// </summary>
		public BillTariff[] Tariffs { get; set; }
		public bool? OrderIsBasic { get; set; }

		[JsonConverter(typeof(OrdinalEnumConverter))]
		public SellType OrderSellType { get; set; }
		public bool IsVisibleToPartner { get; set; }

		public string UtmzCookie { get; set; }
		public string Source { get; set; }
		public Guid? EndUserId { get; set; }
	}
}
