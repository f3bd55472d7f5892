using SelviDex.Business;
using SelviDex.QuayVe;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>The start as Program joins it: settings, sign-in form, change password.</summary>
    public class StartTests
    {
        private static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private static void Click(object form, string handler) => form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

        private static frmDangNhap SignInForm(string email, string password)
        {
            TestBackend.Start();
            string settings = Path.GetTempFileName();
            File.WriteAllText(settings, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json")).Replace("http://127.0.0.1:5080", TestBackend.BaseUrl));
            InitSettingBll.LoginData = null;
            GlobalData._LoginData = null;
            Program.LoadSettings(settings);
            var form = new frmDangNhap();
            Field<TextBox>(form, "txtEmail").Text = email;
            Field<TextBox>(form, "txtPassword").Text = password;
            Click(form, "btnDangNhap_Click");
            return form;
        }

        [Fact]
        public void SignInLoadsSettingsLoginAndStations()
        {
            var form = SignInForm("banve01@quayve.local", "123456");
            Assert.Equal(TestBackend.BaseUrl + "/api", AuthenBll.AuthEndpoint);
            Assert.Equal(TestBackend.BaseUrl + "/api/admin", QuayVeBll.AdminApiUrl);
            Assert.Equal(TestBackend.BaseUrl + "/api/user", QuayUserAPIVeBll.UserApiUrl);
            Assert.Equal("00-00-00-00-00-01", GlobalData._setting.MacAddress);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("banve01", GlobalData._LoginData.data.user.userName);
            Assert.Same(GlobalData._LoginData, InitSettingBll.LoginData);
            Assert.Equal(GlobalData._setting.StationID, GlobalData._station.id);
            Assert.Contains(GlobalData.ListGaTuyen2A, s => s.id == 1);
            Assert.Contains(GlobalData.ListGaTuyen31, s => s.id == 24);
        }

        [Fact]
        public void WrongPasswordStaysOnSignInWithTheServersMessage()
        {
            var form = SignInForm("banve01@quayve.local", "sai-mat-khau");
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.Null(GlobalData._LoginData);
            Assert.NotEqual(string.Empty, Field<Label>(form, "lblThongBao").Text);
        }

        [Fact]
        public void ChangePasswordThenSignInWithTheNewOne()
        {
            SignInForm("banve02@quayve.local", "123456");
            var dialog = new frmChangePwd();
            Field<TextBox>(dialog, "txtOldPwd").Text = "123456";
            Field<TextBox>(dialog, "txtPassword").Text = "12345";
            Field<TextBox>(dialog, "txtPasswordConfirm").Text = "12345";
            Click(dialog, "btnLuu_Click");
            Assert.Equal("Mật khẩu không thể nhỏ hơn 6 kí tự", Field<Label>(dialog, "lblWarning").Text);

            Field<TextBox>(dialog, "txtPassword").Text = "abcdef";
            Field<TextBox>(dialog, "txtPasswordConfirm").Text = "abcdef";
            Click(dialog, "btnLuu_Click");
            Assert.Equal(DialogResult.OK, dialog.DialogResult);

            GlobalData._LoginData = null;
            var form = new frmDangNhap();
            Field<TextBox>(form, "txtEmail").Text = "banve02@quayve.local";
            Field<TextBox>(form, "txtPassword").Text = "abcdef";
            Click(form, "btnDangNhap_Click");
            Assert.Equal("banve02", GlobalData._LoginData.data.user.userName);
        }
    }
}
