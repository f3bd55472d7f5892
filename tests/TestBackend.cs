using SelviDex.Business;
using SelviDex.Dto.LoginDto;

namespace IxroVio.Tests
{
    /// <summary>Starts the back-end replacement (stubs/ApiServer) in-process and points the business layer at it.</summary>
    public static class TestBackend
    {
        public static string BaseUrl;
        static ApiServer.Server server;

        /// <summary>A fresh server (fresh seed data) on a free loopback port; the previous one is stopped.</summary>
        public static void Start()
        {
            server?.Stop();
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = ApiServer.Server.Start(port, null);
            BaseUrl = server.BaseUrl;
            AuthenBll.AuthEndpoint = InitSettingBll.AuthEndpoint = BaseUrl + "/api";
            DanhMucBll.AdminApiUrl = StationBll.AdminApiUrl = QuayVeBll.AdminApiUrl = BaseUrl + "/api/admin";
            QuayVeBll.UserApiUrl = QuayUserAPIVeBll.UserApiUrl = BaseUrl + "/api/user";
            GlobalData._setting.AuthApiUrl = BaseUrl + "/api";
            GlobalData._setting.UserApiUrl = BaseUrl + "/api/user";
            InitSettingBll.LoginData = GlobalData._LoginData = null;
        }

        public static LoginOutput SignIn(string email = "banve01@quayve.local", string password = "123456")
        {
            var login = AuthenBll.fnDoLogin(new LoginInput { email = email, password = password });
            InitSettingBll.LoginData = GlobalData._LoginData = login;
            return login;
        }
    }
}
