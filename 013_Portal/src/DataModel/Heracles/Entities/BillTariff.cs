/*
 * BillTariff is one tariff line of a bill, with a count and its service rows. BillId points to
 * Bill.BillId, and each service's BillTariffId points back here.
 */
using System;

namespace Portal.DataModel.Heracles.Entities
{
    public class BillTariff
    {
        public Guid BillTariffId { get; set; }

        public Guid BillId { get; set; }

        public string TariffId { get; set; }

        public string TariffName { get; set; }

        public int TariffCount { get; set; }

        public BillTariffService[] Services { get; set; }
    }
}
