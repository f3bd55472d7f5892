/*
 * Wraps a QuayVeIntResult, an int flag plus message, with a nullable status.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeIntReponse
    {
        public QuayVeIntResult data { get; set; }
        public int? status { get; set; }      
    }
}
