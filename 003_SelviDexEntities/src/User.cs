/*
 * Holds a user record. UserName and Email are declared non-nullable, and the other fields are
 * nullable.
 */
namespace SelviDex.Entities
{
    public class User
    {
        public int? Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string? FullName { get; set; }
        public int? UserType { get; set; }
    }
}
