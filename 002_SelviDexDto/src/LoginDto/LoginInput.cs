/*
 * Login request holding email and password, with the remember-me flag kept as a string.
 */
namespace SelviDex.Dto.LoginDto
{
    public class LoginInput 
    {
        public string email { get; set; }
        public string password { get; set; }
        public string rememberMe { get; set; }
    }
}
