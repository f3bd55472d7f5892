/*
 * Three holders for a list of long prices: a bare list, one with a success flag and error text,
 * and one wrapped with a nullable status.
 */
namespace SelviDex.Dto.StationDto
{
    public class QuayVeAllPrice
    {
        public List<long> priceList { get; set; }
    }

    public class QuayVeAllPriceOutput
    {
        public List<long> priceList { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    public class QuayVeAllPriceData
    {
        public List<long> data { get; set; }
        public int? status { get; set; }
    }
}
