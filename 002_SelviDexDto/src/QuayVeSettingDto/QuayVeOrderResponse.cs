/*
 * Wraps one QuayVeOrderItem, the order with its tickets, with a nullable status.
 */
using SelviDex.Dto.StationDto;

namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeOrderResponse
    {      
        public QuayVeOrderItem data { get; set; }
        public int? status { get; set; }    
    }
}
