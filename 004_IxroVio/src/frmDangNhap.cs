using SelviDex.Business;
using SelviDex.Dto.LoginDto;

namespace IxroVio
{
    /// <summary>
    /// Sign-in: checks the email and password with the auth API, keeps the login for the business
    /// layer and the forms, then loads the counter's station and the stations of both lines.
    /// </summary>
    public partial class frmDangNhap : Form
    {
        public frmDangNhap()
        {
            InitializeComponent();
        }

        private void btnDangNhap_Click(object sender, EventArgs e)
        {
            lblThongBao.Text = string.Empty;
            try
            {
                LoginOutput login = AuthenBll.fnDoLogin(new LoginInput() { email = txtEmail.Text.Trim(), password = txtPassword.Text, rememberMe = "false" });
                if (login.status != 200)
                {
                    lblThongBao.Text = login.message;
                    return;
                }
                InitSettingBll.LoginData = login;
                GlobalData._LoginData = login;
                GlobalData._station = StationBll.GetStationByID(GlobalData._setting.StationID).station;
                var listStation = StationBll.GetListStationByTuyen();
                GlobalData.ListGaTuyen2A = listStation.tuyen2A;
                GlobalData.ListGaTuyen31 = listStation.tuyen31;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                lblThongBao.Text = ex.Message;
                GlobalData._log.Error(ex);
            }
        }
    }
}
