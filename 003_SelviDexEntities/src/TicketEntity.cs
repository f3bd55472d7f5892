/*
 * Holds one ticket. It points to its order through a long orderId and to its ticket type, product
 * type and product price by id. It also keeps station data, passenger and source ids, a validity
 * window, a status byte, cCCD, money, a creation time and an integer inOut.
 */
namespace SelviDex.Entities
{
    public class TicketEntity
    {
        /// <summary>
        /// An int, while Order and OrderDetail use long ids.
        /// </summary>
        public int id { get; set; }
        public int? ticketTypeId { get; set; }
        public long? orderId { get; set; }
        public int? stationId { get; set; }
        public string? listStations { get; set; }
        public int? passengerId { get; set; }
        public int? sourceId { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public byte? ticketStatus { get; set; }
        public string? cCCD { get; set; }
        public bool? isSupplementary { get; set; }
        public long? money { get; set; }
        public DateTime? createAt { get; set; }
        public int? inOut { get; set; }
        public int? productTypeId { get; set; }
        public int? productPriceId { get; set; }
    }
}
