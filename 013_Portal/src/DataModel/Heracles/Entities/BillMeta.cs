/*
 * BillMeta holds the data about a bill that a client needs to show it and act on it: plan, price,
 * end of subscription, PDF link, status and payment options. ToString gives a short one-line text
 * of the main fields.
 */
using System;

namespace Portal.DataModel.Heracles.Entities
{
    public class BillMeta
    {
        public string Number { get; set; }
        public Guid BillId { get; set; }
        public string Plan { get; set; }
        public decimal Price { get; set; }
        public DateTime SubscriptionEndDate { get; set; }
        public string DownloadLink { get; set; }
        public Guid PdfId { get; set; }
        public string Text { get; set; }
        public MetasStatus Status { get; set; }
        public string AllowPayment { get; set; }
        public string BankId { get; set; }
        public string PaymentType { get; set; }
        public bool ShowPayButton { get; set; }
        public BillCreationPlatform Platform { get; set; }

        /// <summary>
        /// Prints only Number, BillId, Plan, Price, PdfId, DownloadLink, SubscriptionEndDate and
        /// Text. Status, the payment fields and Platform are left out. Interpolation formats Price
        /// and the date with the current culture.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Number)}: {Number}, {nameof(BillId)}: {BillId}, " +
                   $"{nameof(Plan)}: {Plan}, {nameof(Price)}: {Price}, " +
                   $"{nameof(PdfId)}: {PdfId}, " +
                   $"{nameof(DownloadLink)}: {DownloadLink}, " +
                   $"{nameof(SubscriptionEndDate)}: {SubscriptionEndDate}, " +
                   $"{nameof(Text)}: {Text}";
        }
    }
}
