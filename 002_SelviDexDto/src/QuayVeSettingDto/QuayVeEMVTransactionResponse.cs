/*
 * Wraps a sequence of QuayVeEMVTransaction rows with a nullable status.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeEMVTransactionResponse
    {       
        public IEnumerable<QuayVeEMVTransaction> data { get; set; }
        public int? status { get; set; }
       
    }
}
