/*
 * Pairs a list of CategoryType entries with a nullable integer status.
 */
namespace SelviDex.Entities
{
    public class CategoryTypeData
    {
        public List<CategoryType> data { get; set; }
        public int? status { get; set; }
    }
}
