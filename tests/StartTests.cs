/*
 * Runs start-up the way Program does. Settings are loaded from a copy of appsettings.json aimed at
 * a fresh test server. Then the sign-in form and the change-password dialog are driven through
 * their private handlers. Each SignInForm call starts a new server with fresh seed data, so a
 * password changed in one test does not carry into another.
 */
using SelviDex.Business;
using SelviDex.QuayVe;
using System.Windows.Forms;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>The start as Program joins it: settings, sign-in form, change password.</summary>
    public class StartTests
    {
        private static frmDangNhap SignInForm(string email, string password)
        {
            TestBackend.Start();
            string settings = Path.GetTempFileName();
            // The copy differs from the shipped file only in the server URL, so each endpoint
            // derived from it points at this test's server.
            File.WriteAllText(settings, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json")).Replace("http://127.0.0.1:5080", TestBackend.BaseUrl));
            // Both login holders are cleared so the assertions can only see this sign-in's result.
            InitSettingBll.LoginData = null;
            GlobalData._LoginData = null;
            Program.LoadSettings(settings);
            var form = new frmDangNhap();
            Get<TextBox>(form, "txtEmail").Text = email;
            Get<TextBox>(form, "txtPassword").Text = password;
            // The click handler is called directly; the form is never shown.
            Call(form, "btnDangNhap_Click", null, EventArgs.Empty);
            return form;
        }

        [Fact]
        public void SignInLoadsSettingsLoginAndStations()
        {
            var form = SignInForm("banve01@quayve.local", "123456");
            // Each API URL is the settings URL plus a fixed suffix, such as BaseUrl +
            // "/api/admin".
            Assert.Equal(TestBackend.BaseUrl + "/api", AuthenBll.AuthEndpoint);
            Assert.Equal(TestBackend.BaseUrl + "/api/admin", QuayVeBll.AdminApiUrl);
            Assert.Equal(TestBackend.BaseUrl + "/api/user", QuayUserAPIVeBll.UserApiUrl);
            Assert.Equal("00-00-00-00-00-01", GlobalData._setting.MacAddress);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("banve01", GlobalData._LoginData.data.user.userName);
            // Both holders must refer to the same object, not two equal copies.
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
            Assert.NotEqual(string.Empty, Get<Label>(form, "lblThongBao").Text);
        }

        [Fact]
        public void ChangePasswordThenSignInWithTheNewOne()
        {
            SignInForm("banve02@quayve.local", "123456");
            var dialog = new frmChangePwd();
            Get<TextBox>(dialog, "txtOldPwd").Text = "123456";
            Get<TextBox>(dialog, "txtPassword").Text = "12345";
            Get<TextBox>(dialog, "txtPasswordConfirm").Text = "12345";
            Call(dialog, "btnLuu_Click", null, EventArgs.Empty);
            // "12345" has 5 characters, one below the minimum of 6, so the dialog shows this
            // warning and does not close.
            Assert.Equal("Mật khẩu không thể nhỏ hơn 6 kí tự", Get<Label>(dialog, "lblWarning").Text);

            Get<TextBox>(dialog, "txtPassword").Text = "abcdef";
            Get<TextBox>(dialog, "txtPasswordConfirm").Text = "abcdef";
            Call(dialog, "btnLuu_Click", null, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);

            // Cleared so that the assertion below can pass only if this second sign-in, with the
            // new password, succeeds.
            GlobalData._LoginData = null;
            var form = new frmDangNhap();
            Get<TextBox>(form, "txtEmail").Text = "banve02@quayve.local";
            Get<TextBox>(form, "txtPassword").Text = "abcdef";
            Call(form, "btnDangNhap_Click", null, EventArgs.Empty);
            Assert.Equal("banve02", GlobalData._LoginData.data.user.userName);
        }
    }
}
