/*
 * Closes the ticket-selling shift opened by the signed-in user. On load it asks QuayVeBll for that
 * user's shift, keeps the item in _CaBanVeItem and fills the labels and inputs with times, ticket
 * counts and money totals. The confirm button builds a close request from the end-of-shift cash,
 * end-of-shift ticket stock and reason, checks it, and sends it to QuayVeBll.CaBanVe_DongCa, then
 * invokes OnConfirmed and closes. The TextChanged handlers keep both inputs numeric, Resize
 * centres the group box, and ProcessCmdKey swallows command keys that arrive within 50 ms of the
 * last accepted one.
 */
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmDoKetCa : Form
    {
        private Form currentChildForm;
        /// <summary>
        /// Starts far in the past so the first key press is never throttled.
        /// </summary>
        private DateTime _lastKeyDown = new DateTime(2000, 1, 1);

        public frmDoKetCa()
        {
            InitializeComponent();
        }

        #region Private Variables
        /// <summary>
        /// Set only when load finds a shift; btnKetCa_Click reads its id to build the close
        /// request.
        /// </summary>
        private CaBanVeItem _CaBanVeItem = null;

        #endregion
        #region Private UserControls
        private ucPanelHeader ucPanelDau;
        private ucPanelLeft ucPanelTrai;

        private ucPanelRight ucPanelPhai;
        #endregion
        #region Custom Events
        /// <summary>
        /// Delegate rule
        /// </summary>
        public Action OnConfirmed;


        #endregion

        #region Form Events

        private void frmDoKetCa_Load(object sender, EventArgs e)
        {
            try
            {
                // Lookup request keyed by the logged-in user name; the remaining fields get
                // neutral values (id 0, empty reason, zero cash).
                QuayVeDongCaInput item = new QuayVeDongCaInput();
                item.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                item.id = 0;
                item.lyDo = string.Empty;
                item.createdBy = GlobalData._LoginData.data.user.userName;
                item.tienMatCuoiCa = 0;
                var result = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(item);
                if (result != null && result.isOK > 0 && result.Item != null)
                {
                    _CaBanVeItem = result.Item;
                    lblQuayVe_Number.Text = result.Item.quayVe_Number;
                    lblCaBanVeSo.Text = result.Item.caBanVeSo;
                    lblThoiGianBD.Text = (result.Item.thoiGianBD == null) ? "..." : result.Item.thoiGianBD.Value.ToString("HH:mm:ss dd/MM/yyyy");
                    lblThoiGianKT.Text = (result.Item.thoiGianKT == null) ? "..." : result.Item.thoiGianKT.Value.ToString("HH:mm:ss dd/MM/yyyy");
                    // "N0" with vi-VN groups thousands with dots, e.g. 1500000 shows as
                    // "1.500.000".
                    lblTienMatDauCa.Text = (result.Item.tienMatDauCa == null) ? "..." : result.Item.tienMatDauCa.Value.ToString("N0", new CultureInfo("vi-VN"));
                    // A null value writes "...", which the TextChanged handler strips to no digits
                    // and then clears to an empty string, so the check below sees an empty box.
                    txtTienMatCuoiCa.Text = (result.Item.tienMatCuoiCa == null) ? "..." : result.Item.tienMatCuoiCa.Value.ToString("N0", new CultureInfo("vi-VN"));
                    if ((result.Item.trangThai == 1) && string.IsNullOrEmpty(txtTienMatCuoiCa.Text))
                    {
                        // Expected cash is opening cash plus cash sales, e.g. 500000 + 1200000 =
                        // 1700000. If tienMatDauCa is null the sum is null; a null or non-positive
                        // sum leaves the box empty.
                        long? tienMatDuKien = result.Item.tienMatDauCa + ((result.Item.tienMat == null) ? 0 : (long)result.Item.tienMat);
                        txtTienMatCuoiCa.Text = (tienMatDuKien == null || tienMatDuKien <= 0) ? txtTienMatCuoiCa.Text : tienMatDuKien.Value.ToString("N0", new CultureInfo("vi-VN"));
                    }
                    // Missing counts and amounts from here on are shown as "0" rather than "...".
                    lblSLPhoiVeDauCa.Text = (result.Item.slPhoiVeDauCa == null) ? "0" : result.Item.slPhoiVeDauCa.Value.ToString();
                    txtSLPhoiVeCuoiCa.Text = (result.Item.slPhoiVeCuoiCa == null) ? "0" : result.Item.slPhoiVeCuoiCa.Value.ToString();    
                    txtLyDo.Text = result.Item.lyDo;
                    lblSoLuongVeTM.Text = (result.Item.slVeTienMat == null) ? "0" : result.Item.slVeTienMat.Value.ToString();
                    lblTienMat.Text = (result.Item.tienMat == null) ? "0" : result.Item.tienMat.Value.ToString("N0", new CultureInfo("vi-VN"));

                    lblSLVeTienMatQR.Text = (result.Item.slVeTienMatQR == null) ? "0" : result.Item.slVeTienMatQR.Value.ToString();
                    lblTienMatQR.Text = (result.Item.tienMatQR == null) ? "0" : result.Item.tienMatQR.Value.ToString("N0", new CultureInfo("vi-VN"));
                    lblSoLuongVeCK.Text = (result.Item.slVeTienCK == null) ? "0" : result.Item.slVeTienCK.Value.ToString();
                    lblTienCK.Text = (result.Item.tienCK == null) ? "0" : result.Item.tienCK.Value.ToString("N0", new CultureInfo("vi-VN"));
                    btnTrangThai.Text = result.Item.tenTrangThai;
                    // DongCa (2) turns the text dark blue and HuyCa (3) turns it red. Any other status keeps
                    // the current colour.
                    btnTrangThai.ForeColor = (result.Item.trangThai == (short)TrangThaiBanVe.DongCa) ? Color.DarkBlue : btnTrangThai.ForeColor;
                    btnTrangThai.ForeColor = (result.Item.trangThai == (short)TrangThaiBanVe.HuyCa) ? Color.Red : btnTrangThai.ForeColor;
                    // Only status 1 allows the shift to be closed from this form.
                    btnKetCa.Enabled = (result.Item.trangThai == 1);
                    lblSLVeChuyenDoi.Text = (result.Item.slVeChuyenDoi == null) ? "0" : result.Item.slVeChuyenDoi.Value.ToString();
                }
                else
                {
                    // No shift found: the controls keep their "..." placeholders.
                    _CaBanVeItem = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi: load thực hiện kết ca " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                // Load failures close the form after logging.
                Close();
            }
        }


        private void BtnQuayLai_Click(object sender, EventArgs e)
        {
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {


        }


        /// <summary>
        /// Typed keys are limited to digits and control keys; pasted text is cleaned up by the
        /// TextChanged handler instead.
        /// </summary>
        private void txtTienMatCuoiCa_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Cho phép nhập số, phím Backspace, phím Delete, và phím Enter
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtTienMatCuoiCa_TextChanged(object sender, EventArgs e)
        {
            // The caret is restored by its distance from the end, so separators inserted before it
            // don't shift it. Example: "1234" + "5" with the caret at 4 of 5 becomes "12.345"
            // (length 6), caret 6 - (5 - 4) = 5, still before the "5".
            int cursorPosition = txtTienMatCuoiCa.SelectionStart;
            int textLength = txtTienMatCuoiCa.Text.Length;

            // Đảm bảo rằng chỉ số hoặc ký tự số được nhập
            if (decimal.TryParse(new string(txtTienMatCuoiCa.Text.Where(char.IsDigit).ToArray()), out decimal number))
            {
                // Hiển thị số với dấu chấm ngăn cách hàng nghìn
                txtTienMatCuoiCa.Text = string.Format("{0:N0}", number);

                // Điều chỉnh vị trí con trỏ sau khi thêm dấu chấm
                txtTienMatCuoiCa.SelectionStart = txtTienMatCuoiCa.Text.Length - (textLength - cursorPosition);
            }
            else
            {
                // Nếu không phải là số, xóa toàn bộ nội dung
                txtTienMatCuoiCa.Text = "";
               
            }

        }

        private void frmDoKetCa_Resize(object sender, EventArgs e)
        {
            // Centres the group box in the centre panel; Math.Max pins it to the top-left when the
            // panel is smaller than the box.
            int x = (pBodyCenter.ClientSize.Width - grp.Width) / 2;
            int y = (pBodyCenter.ClientSize.Height - grp.Height) / 2;

            grp.Location = new Point(Math.Max(0, x), Math.Max(0, y));
        }

        private void btnKetCa_Click(object sender, EventArgs e)
        {
            try
            {
                var message = string.Format("Bạn có muốn kết thúc {0} tại quầy {1} không?", lblCaBanVeSo.Text, lblQuayVe_Number.Text);
                if (DialogResult.OK == MessageBox.Show(message, "Xác nhận", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                   
                    QuayVeDongCaInput item = new QuayVeDongCaInput();
                    item.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                    item.id = _CaBanVeItem.id;
                    item.lyDo = txtLyDo.Text;
                    item.createdBy = GlobalData._LoginData.data.user.userName;
                    // Separators are stripped before parsing; an empty box makes long.Parse throw,
                    // and the catch below shows the message.
                    item.tienMatCuoiCa = long.Parse(new string(txtTienMatCuoiCa.Text.Where(char.IsDigit).ToArray()));
                    // The TextChanged handler has already reset non-integer entries to "0", so
                    // this parse sees digits or nothing.
                    item.slPhoiVeCuoiCa = string.IsNullOrEmpty(txtSLPhoiVeCuoiCa.Text) ? 0 :  Int32.Parse(txtSLPhoiVeCuoiCa.Text);
                    // Each check shows a warning and returns, leaving the form open for
                    // correction.
                    if (item.id == null || item.id <= 0)
                    {
                        MessageBox.Show("Thông tin ca bán vé trống!", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if(string.IsNullOrEmpty(item.nguoiMoCa))
                    {
                        MessageBox.Show("Thông tin nhân viên bán vé trống!", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }    
                    if(string.IsNullOrEmpty(item.lyDo))
                    {    
                        MessageBox.Show("Lý do kết thúc ca bán vé trống!", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }    
                    // A null result or isOK <= 0 keeps the form open; in the second case the
                    // service message is shown.
                    var result = QuayVeBll.CaBanVe_DongCa(item);
                    if (result == null)
                    {
                        MessageBox.Show("Không thực hiện đóng ca thành công!", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (result.isOK <= 0)
                    {
                        MessageBox.Show(result.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The subscriber is notified before the form closes.
                    OnConfirmed?.Invoke();
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void txtSLPhoiVeCuoiCa_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtSLPhoiVeCuoiCa.Text))
                {
                    // Conversion is used only as a check: any failure, such as letters or a value
                    // beyond Int32, resets the box to "0", which then passes on the re-raised
                    // event.
                    Convert.ToInt32(txtSLPhoiVeCuoiCa.Text);
                }
            }
            catch (Exception)
            {
                txtSLPhoiVeCuoiCa.Text = "0";
            }
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Command keys arriving less than 50 ms after the last accepted one are reported as
            // handled and dropped; _lastKeyDown moves only when a key is accepted.
            var elapsed = (DateTime.Now - _lastKeyDown).TotalMilliseconds;
            if (elapsed < 50)
            {
                return true;
            }
            _lastKeyDown = DateTime.Now;
            return base.ProcessCmdKey(ref msg, keyData);
        }

    }
}
