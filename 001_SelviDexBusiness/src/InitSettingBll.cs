/*
 * Holds shared settings and the current login result, whose access token the business classes send
 * as a bearer token.
 */
using SelviDex.Dto.LoginDto;
using System.Net.Http;
using System.Text.Json;

namespace SelviDex.Business
{
    public static class InitSettingBll
    {
        public static string AuthEndpoint { get; set; }
        public static string ConnectionString { get; set; }

        public static LoginOutput? LoginData { get; set; }
    }
}
