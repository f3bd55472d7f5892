/*
 * Wraps a sequence of QuayVeTicketTransaction rows with a nullable status.
 */
namespace SelviDex.Dto.QuayVeSettingDto
{
    public class QuayVeListTicketTransactionResponse
    {
        public IEnumerable<QuayVeTicketTransaction> data { get; set; }
        public int? status { get; set; }
    }
}
