/*
 * Carries a password change request with current, new and confirmation values, and its reply with
 * a message, a nullable status and a string payload.
 */
namespace SelviDex.Dto.LoginDto
{
    public class ChangePasswordInput
    {
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }

    public class ChangePasswordOutput
    {
        public string message { get; set; }
        public int? status { get; set; }
        public string data { get; set; }
    }
}
