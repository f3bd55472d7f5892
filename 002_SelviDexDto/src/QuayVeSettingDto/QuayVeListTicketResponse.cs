/*
 * Wraps a sequence of QuayVeTicket records with a nullable status.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeListTicketResponse
    {      
        public IEnumerable<QuayVeTicket> data { get; set; }
        public int? status { get; set; }     
    }
}
