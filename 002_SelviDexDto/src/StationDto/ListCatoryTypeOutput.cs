/*
 * Returns a CategoryType list together with a success flag and error text.
 */
using SelviDex.Entities;

namespace SelviDex.Dto.StationDto
{
    public class ListCatoryTypeOutput
    {
        public List<CategoryType> Items { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }
}
