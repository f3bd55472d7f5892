/*
 * Holds one line record: nullable id, code, name, description and active flag.
 */
namespace SelviDex.Entities
{
    public class Line
    {
        public int? id { get; set; }
        public string? lineCode { get; set; }
        public string? lineName { get; set; }
        public string? description { get; set; }
        public bool? isActive { get; set; }
    }
}
