/*
 * Holds one station with a nullable id, code, name, integer status and a lineId.
 */
namespace SelviDex.Entities
{
    public class Station
    {
        public int? id { get; set; }
        public string? stationCode { get; set; }
        public string? stationName { get; set; }
        public int? status { get; set; }
        public int? lineId { get; set; }
    }
}
