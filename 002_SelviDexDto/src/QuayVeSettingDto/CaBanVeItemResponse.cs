/*
 * Wraps one CaBanVeItem with a nullable status code.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class CaBanVeItemResponse
    {
        public CaBanVeItem data { get; set; }
        public int? status { get; set; }
    }
}
