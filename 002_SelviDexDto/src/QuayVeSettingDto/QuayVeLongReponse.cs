/*
 * Wraps a QuayVeLongResult, a long flag plus message, with a nullable status.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeLongReponse
    {       
        public QuayVeLongResult data { get; set; }
        public int? status { get; set; }     
    }
}
