using IxroVio.Properties;
using SelviDex.Business;
using SelviDex.QuayVe;

namespace IxroVio
{
    /// <summary>
    /// Main window: one button per screen of the counter. Log out clears the login and goes back to
    /// sign-in (DialogResult.Retry tells Program to show the sign-in form again).
    /// </summary>
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
            this.Text = "Bán vé tại ga - " + GlobalData._LoginData?.data?.user?.userName;
            ThemNut("Bán vé lượt", Resources.png_luots, (s, e) => new frmBanVeLuots(ManHinhKhach()).Show());
            ThemNut("Bán vé ra", Resources.png_luot, (s, e) => new frmBanVeRa(ManHinhKhach()).Show());
            ThemNut("Bán vé chuyển đổi", Resources.thenfc, (s, e) => new frmBanVeChuyenDoi(ManHinhKhach()).Show());
            ThemNut("Bán vé bổ sung", Resources.png_ticket_plus, (s, e) => new frmTraCuu().Show());
            ThemNut("Tra cứu vé", Resources.png_search, (s, e) => new frmTraCuuTicket().Show());
            ThemNut("Kết ca", Resources.shift, (s, e) => new frmDoKetCa().Show());
            ThemNut("Báo cáo doanh thu", Resources.png_report, (s, e) => new frmReportDoanhThu().Show());
            ThemNut("In CCCD", Resources.png_cccd, (s, e) => new frmPrintCCCD().Show());
            ThemNut("In CCCD (đầu đọc)", Resources.png_cccd, (s, e) => new frmPrintCCCD2().Show());
            ThemNut("Đổi mật khẩu", Resources.png_setting, (s, e) => new frmChangePwd().ShowDialog(this));
            ThemNut("Thông tin", Resources.SelviDex, (s, e) => new frmAbout().ShowDialog(this));
            ThemNut("Đăng xuất", Resources.png_logout, btnDangXuat_Click);
        }

        private frmScreen2 _frmScreen2;

        /// <summary>
        /// The customer screen handed to the sale screens: one frmScreen2, shown on the second
        /// monitor when there is one, else made but not shown.
        /// </summary>
        private frmScreen2 ManHinhKhach()
        {
            if (_frmScreen2 == null || _frmScreen2.IsDisposed)
            {
                _frmScreen2 = new frmScreen2();
                if (Screen.AllScreens.Length > 1)
                {
                    _frmScreen2.StartPosition = FormStartPosition.Manual;
                    _frmScreen2.Location = Screen.AllScreens[1].Bounds.Location;
                    _frmScreen2.Show();
                }
            }
            return _frmScreen2;
        }

        private void ThemNut(string text, Image icon, EventHandler click)
        {
            Button btn = new Button() { Text = text, Image = icon, ImageAlign = ContentAlignment.TopCenter, TextAlign = ContentAlignment.BottomCenter, Size = new Size(180, 110) };
            btn.Click += click;
            pMenu.Controls.Add(btn);
        }

        private void btnDangXuat_Click(object sender, EventArgs e)
        {
            InitSettingBll.LoginData = null;
            GlobalData._LoginData = null;
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }
    }
}
