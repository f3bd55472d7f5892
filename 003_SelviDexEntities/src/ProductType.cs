/*
 * Describes a product type by name and description, with a monthly flag, day and month counts, and
 * card-tap and buy flags.
 */
namespace SelviDex.Entities
{
    public class ProductType
    {
        public int? id { get; set; }
        public string? typeName { get; set; }
        public string? description { get; set; }
        public bool? isMonthly { get; set; }
        public int? days { get; set; }
        public int? months { get; set; }
        public bool? isCardTapped { get; set; }
        public bool? AllowedBuy { get; set; }
    }
}
