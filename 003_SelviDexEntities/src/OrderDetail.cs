/*
 * Holds one order line, tied to its order by orderId. It carries the ticket type, station data,
 * money, a validity window, cCCD and product ids.
 */
namespace SelviDex.Entities
{
    public class OrderDetail
    {
        public long id { get; set; }
        public int? ticketTypeId { get; set; }
        /// <summary>
        /// A long, matching the long id type of Order.
        /// </summary>
        public long? orderId { get; set; }
        public int? stationId { get; set; }
        public string listStations { get; set; }
        public long? money { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public string? cCCD { get; set; }
        public bool? isSupplementary { get; set; }
        public int? productTypeId { get; set; }
        public int? productPriceId { get; set; }
    }
}
