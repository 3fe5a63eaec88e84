/*
 * BillTariffService is one priced service row inside a BillTariff. BillTariffId links it to its
 * parent, and Quantity, Amount and VatRate are decimals.
 */
using System;

namespace Portal.DataModel.Heracles.Entities
{
    public class BillTariffService
    {
        public Guid BillTariffRowId { get; set; }

        public Guid BillTariffId { get; set; }

        public string ServiceName { get; set; }

        public decimal Quantity { get; set; }

        public decimal Amount { get; set; }

        public decimal VatRate { get; set; }
    }
}
