/*
 * Returns a ProductType list, either with a success flag and error text or wrapped with a nullable
 * status.
 */
using SelviDex.Entities;

namespace SelviDex.Dto.StationDto
{
    public class ListProductTypeOutput
    {
        public List<ProductType> Items { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    public class ListProductTypeData
    {
        public List<ProductType> data { get; set; }
        public int? status { get; set; }
    }
}
