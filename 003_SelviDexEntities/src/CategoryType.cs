/*
 * Describes a category type by a nullable id and a name.
 */
namespace SelviDex.Entities
{
    public class CategoryType
    {
        /// <summary>
        /// Constant 3 named Free, shared by the class rather than stored per instance.
        /// </summary>
        public const int Free = 3;
        public int? categoryTypeId { get; set; }
        public string categoryTypeName { get; set; }
    }
}
