/*
 * Holds one price entry for a product type. It has optional from and to line, station and zone
 * ids, an allowed ride count, a price, a date range and a product list id.
 */
namespace SelviDex.Entities
{
    public class ProductPrice
    {
        public long id { get; set; }
        /// <summary>
        /// Unlike the other link ids here, this one is not nullable and defaults to 0.
        /// </summary>
        public int productTypeId { get; set; }
        public int? lineFromId { get; set; }
        public int? stationFromId { get; set; }
        public int? lineToId { get; set; }
        public int? stationToId { get; set; }
        public int? zoneFromId { get; set; }
        public int? zoneToId { get; set; }
        public int? allowedRides { get; set; }
        public long? price { get; set; }
        public DateTime? fromDate { get; set; }
        public DateTime? toDate { get; set; }
        public int? productListId { get; set; }
    }
}
