namespace SelviDex.Dto;

/// <summary>
/// Holds a private enum that nothing outside this class can reach.
/// </summary>
public static class EnumDefinition
{
     /// <summary>
     /// Byte-backed so values line up with the byte ticketStatus fields.
     /// </summary>
     private enum StatusTicket : byte
     {
          // Creted and prebooking group
          New = 0,
          // Using group
          Used = 1,
          // Expired
          Expired = 2,
          // Refunded
          Refunded = 3,
     }
}
