/*
 * Holds one zone. Unlike Line, its isActive is a nullable int rather than a bool.
 */
namespace SelviDex.Entities
{
    public class Zone
    {
        public int? id { get; set; }
        public string? zoneCode { get; set; }
        public string? zoneName { get; set; }
        public string? description { get; set; }
        public int? isActive { get; set; }
    }
}
