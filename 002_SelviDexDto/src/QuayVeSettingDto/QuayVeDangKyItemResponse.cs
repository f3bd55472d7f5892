/*
 * Wraps one QuayVeDangKyItem with a nullable status code.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeDangKyItemResponse
    {       
        public QuayVeDangKyItem data { get; set; }
        public int? status { get; set; }       
    }
}
