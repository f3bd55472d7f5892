/*
 * Tests closing the sales shift and opening the revenue report against a fresh test server, each
 * on an STA thread. Shift reads banve01's open shift back from the server, so the tests can check
 * its state and reason after the form acts.
 */
using System.Collections.Generic;
using Microsoft.Web.WebView2.WinForms;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using System.Windows.Forms;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>Closing the sales shift (frmDoKetCa) and the revenue report (frmReportDoanhThu), issue 12.</summary>
    public class KetCaTests
    {
        /// <summary>
        /// This reads the shift opened by banve01. After closing, it is expected to return the
        /// closed shift with its new state and reason.
        /// </summary>
        static CaBanVeItem Shift() => QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve01" }).Item;

        [Fact]
        public void KetCaClosesTheShiftOnlyWithAReason()
        {
            TestBackend.StartAtCounter(); // a fresh server: this closes its shift
            Sta(() =>
            {
                var frm = new frmDoKetCa();
                frm.Show();
                Assert.Equal("CA-0002", Get<Label>(frm, "lblCaBanVeSo").Text);
                // Every box is answered OK, and its text is appended to seen in the order shown.
                var seen = Answer(DialogResult.OK);
                Get<TextBox>(frm, "txtLyDo").Text = "";
                Call(frm, "btnKetCa_Click", null, EventArgs.Empty);
                // With an empty reason, the confirmation comes first and the refusal second.
                Assert.Equal(new[] { "Bạn có muốn kết thúc CA-0002 tại quầy Q01 không?", "Lý do kết thúc ca bán vé trống!" }, seen);
                // After the refusal, state 1 still holds, so the shift is still open.
                Assert.Equal((short)1, Shift().trangThai.Value);

                Get<TextBox>(frm, "txtLyDo").Text = "Hết ca";
                Call(frm, "btnKetCa_Click", null, EventArgs.Empty);
                // With a reason given, the form disposes itself and the server records the change
                // of state and the reason.
                Assert.True(frm.IsDisposed);
                Assert.NotEqual((short)1, Shift().trangThai.Value);
                Assert.Equal("Hết ca", Shift().lyDo);
            });
        }

        [Fact]
        public void ReportPageOpensWithTheSignedInUsersTokens()
        {
            TestBackend.StartAtCounter();
            Sta(() =>
            {
                var frm = new frmReportDoanhThu();
                frm.Show();
                var web = Get<Panel>(frm, "panelReport").Controls.OfType<WebView2>().Single();
                // Exactly one script is registered on the web view. It must store both tokens of
                // the signed-in user in localStorage.
                string script = Get<List<string>>(web.CoreWebView2, "_scripts").Single();
                Assert.Contains("localStorage.setItem('access-token', '" + GlobalData._LoginData.data.accessToken + "');", script);
                Assert.Contains("localStorage.setItem('refresh-token', '" + GlobalData._LoginData.data.refreshToken + "');", script);
                var page = web.Controls.OfType<TextBox>().Single();
                // The loaded page text is polled until the shift's row appears, with its fields
                // separated by tabs.
                Assert.True(WaitFor(() => page.Text.Contains("CA-0002\tbanve01\tQ01")), page.Text);
                frm.Close();
            });
        }
    }
}
