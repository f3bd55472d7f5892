/*
 * Holds one ProductPrice in two shapes: one with a success flag and error text, and one with a
 * nullable status. Three input types request a price using CategoryType, ProductType and
 * LoaiBangGia, plus a from/to pair of station, zone or Tuyen ids.
 */
using SelviDex.Entities;

namespace SelviDex.Dto.StationDto
{
    // Dto Lam gia
    public class ProductPriceOutput
    {
        public ProductPrice item { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    public class ProductPriceData
    {    
        public ProductPrice data { get; set; }
        public int? status { get; set; }
    }

    /// <summary>
    /// Every field in these inputs is a nullable Int32, so any criterion can be left as null.
    /// </summary>
    public class ProductPriceGaInput
    {
        public Int32? CategoryType { get; set; }
        public Int32? ProductType { get; set; }
        public Int32? LoaiBangGia { get; set; } //NULL
        public Int32? StationFromId { get; set; }
        public Int32? StationToId { get; set; }
    }

    public class ProductPriceZoneInput
    {
        public Int32? CategoryType { get; set; }
        public Int32? ProductType { get; set; }
        public Int32? LoaiBangGia { get; set; } //NULL
        public Int32? ZoneFromId { get; set; }
        public Int32? ZoneToId { get; set; }
    }

    public class ProductPriceTuyenInput
    {
        public Int32? CategoryType { get; set; }
        public Int32? ProductType { get; set; }
        public Int32? LoaiBangGia { get; set; } //NULL
        public Int32? TuyenFromId { get; set; }
        public Int32? TuyenToId { get; set; }
    }
}
