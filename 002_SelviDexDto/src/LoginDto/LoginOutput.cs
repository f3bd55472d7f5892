/*
 * Login reply in which a message and a nullable status wrap LoginData. LoginData holds access and
 * refresh tokens, a nullable expiry time, an array of resource names and the LoginUser profile
 * with a nullable userType.
 */
namespace SelviDex.Dto.LoginDto
{
    public class LoginOutput 
    {
        public string message { get; set; }
        public int? status { get; set; }
        public LoginData data { get; set; }
    }

    public class LoginUser
    {
        public string email { get; set; }
        public string userName { get; set; }
        public string fullname { get; set; }
        public int? userType { get; set; }
    }

    public class LoginData
    {
        public string accessToken { get; set; }
        public DateTime? expiresAt { get; set; }
        public string refreshToken { get; set; }
        public string[] resources { get; set; }
        public LoginUser user { get; set; }
    }
}
