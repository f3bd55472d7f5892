/*
 * Collects the old password, a new password and its confirmation, checks them locally, then passes
 * all three to AuthenBll.fnChangePassword. A result with status 200 sets DialogResult.OK and
 * closes the dialog; any other outcome shows a message in lblWarning and lets the user try again.
 * Exceptions are logged through GlobalData._log.
 */
using IxroVio;
using SelviDex.Business;
using SelviDex.Dto;
using LoginDto = SelviDex.Dto.LoginDto;

namespace SelviDex.QuayVe
{
    public partial class frmChangePwd : Form
    {

        /// <summary>
        /// Runs after InitializeComponent because the buttons only exist once it has created them.
        /// </summary>
        public frmChangePwd()
        {
            InitializeComponent();
            lblWarning.Text = "...";
            btnLuu.FlatStyle = FlatStyle.Flat;
            btnLuu.FlatAppearance.BorderSize = 2;
            btnLuu.FlatAppearance.BorderColor = Color.DimGray;
            btnLuu.BackColor = Color.White;
            btnLuu.ForeColor = Color.Black;
            btnThoat.FlatStyle = FlatStyle.Flat;
            btnThoat.FlatAppearance.BorderSize = 2;
            btnThoat.FlatAppearance.BorderColor = Color.DimGray;
            btnThoat.BackColor = Color.White;
            btnThoat.ForeColor = Color.Black;
        }

        /// <summary>
        /// Disables Save for the whole attempt so repeat clicks are ignored; every early return and
        /// failure path turns it back on, while success closes the form instead.
        /// </summary>
        private void btnLuu_Click(object sender, EventArgs e)
        {
            LoginDto.ChangePasswordOutput result;
            lblWarning.Text = string.Empty;
            btnLuu.Enabled = false;
            try
            {
                // Checks run in order and only the first failure is shown: old password empty, new
                // password empty, new password too short, then confirmation mismatch.
                if (string.IsNullOrEmpty(txtOldPwd.Text))
                {
                    lblWarning.Text = "Bạn chưa điền mật khẩu cũ";
                    btnLuu.Enabled = true;
                    return;
                }
                if (string.IsNullOrEmpty(txtPassword.Text))
                {
                    lblWarning.Text = "Bạn chưa điền mật khẩu mới";
                    btnLuu.Enabled = true;
                    return;
                }

                // The length limit is inclusive: "abc12" (5 characters) is rejected, while
                // "abc123" (6) passes.
                if (txtPassword.Text.Length < 6)
                {
                    lblWarning.Text = "Mật khẩu không thể nhỏ hơn 6 kí tự";
                    btnLuu.Enabled = true;
                    return;
                }

                if (txtPassword.Text != txtPasswordConfirm.Text)
                {
                    lblWarning.Text = "Mật khẩu xác nhận không trùng khớp";
                    btnLuu.Enabled = true;
                    return;
                }

                // Runs synchronously, so the UI waits for the call to return.
                result = AuthenBll.fnChangePassword(new LoginDto.ChangePasswordInput()
                {
                    CurrentPassword = txtOldPwd.Text,
                    NewPassword = txtPassword.Text,
                    ConfirmNewPassword = txtPasswordConfirm.Text
                });
                // A null result is treated as a failure with a generic message.
                if (result != null)
                {
                    if (result.status == 200)
                    { this.DialogResult = DialogResult.OK; this.Close(); }
                    else { lblWarning.Text = "Lỗi: " + result.message; btnLuu.Enabled = true; }
                }
                else { lblWarning.Text = "Đổi mật khẩu không thành công"; btnLuu.Enabled = true; }

            }
            catch (Exception ex)
            {
                btnLuu.Enabled = true;
                // Shows the raw exception text to the user as well as logging it.
                lblWarning.Text = ex.Message;
                GlobalData._log.Error(ex);
            }
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        private void frmChangePwd_Load(object sender, EventArgs e)
        {
            try
            {
                this.CenterToScreen();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi: " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Left empty; closing the form needs no cleanup here.
        /// </summary>
        private void frmChangePwd_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
