/*
 * Holds one order. Source is a string, status and payment method are nullable bytes, and the
 * amount paid is a nullable long. It links by id to a passenger, user, ticket type, product type
 * and product price, and carries creation, expiry and payment-confirmation times.
 */
namespace SelviDex.Entities
{
    public class Order
    {
        /// <summary>
        /// Not nullable, so a new Order has id 0 until one is assigned.
        /// </summary>
        public long id { get; set; }
        public string? orderSource { get; set; }
        public byte? orderStatus { get; set; }
        public byte? paymentMethod { get; set; }
        public long? amountPaid { get; set; }
        public int? passengerId { get; set; }
        public int? userId { get; set; }
        public int? ticketTypeId { get; set; }
        public DateTime? createdAt { get; set; }
        public DateTime? expireAt { get; set; }
        public DateTime? paymentConfirmedAt { get; set; }
        public int? productTypeId { get; set; }
        public int? productPriceId { get; set; }
        public int? ticketNumber { get; set; }
        public bool? isSupplementary { get; set; }
    }
}
