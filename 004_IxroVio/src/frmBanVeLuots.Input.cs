/*
 * Partial form code that turns the seller's input on the ticket-sale screen into values on the
 * shared _orderTicketItem, then refreshes the screen from them. The zone and line buttons write a
 * departure or destination choice and reset KieuTinhTien, then call the Init* builders in a fixed
 * order: station list, money, ticket data. The price, count and cash text boxes parse their text,
 * repair bad input in place and recompute the total and change labels. The two confirm buttons
 * check the user's open ticket shift through QuayVeBll and then show a modal confirmation form,
 * plus a display-only copy on the second monitor for cash payments.
 */
using System.Drawing.Printing;
using System.Globalization;
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        /// <summary>
        /// Selects the departure zone from the clicked button. The departure group's buttons act as
        /// a single-choice set: the clicked one is highlighted and every other button in grpGaDi
        /// goes back to the window colour.
        /// </summary>
        private void ButtonZoneDi_Click(object sender, EventArgs e)
        {
            try
            {
                // The old zone and KieuTinhTien are cleared before the sender is checked. If the
                // sender is not a Button, the order is left with no departure zone.
                _orderTicketItem.ZoneDiItem = null;
                _orderTicketItem.KieuTinhTien = default(int);

                var button = sender as Button;
                if (button != null)
                {
                    // If the button's Tag is not a QuayVeZone, the as-cast yields null, and the
                    // refresh below runs with no departure zone.
                    var zone = button.Tag as QuayVeZone;
                    _orderTicketItem.ZoneDiItem = zone;


                    button.BackColor = SystemColors.ActiveCaption;
                    // The station list is rebuilt first, then the money and then the ticket data,
                    // each from the zone values just stored.
                    InitDanhSachGaLenXuongByZone();
                    InitOrderMoneyByZone();
                    InitOrderTicketData();

                    foreach (var control in this.ucPanelTrai.grpGaDi.Controls)
                    {
                        if (control is Button)
                        {
                            var btn = control as Button;
                            // Buttons are matched by Name, so any other button with the same Name
                            // as the clicked one keeps its highlight.
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // Errors here are only logged, and the seller sees nothing. The destination
                // handler also shows a message box.
                GlobalData._log.Error(E);
            }
        }

        /// <summary>
        /// Destination-zone counterpart of ButtonZoneDi_Click. It writes ZoneDenItem and resets the
        /// buttons in grpGaDen.
        /// </summary>
        private void ButtonZoneDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.ZoneDenItem = null;
                _orderTicketItem.KieuTinhTien = default(int);

                var button = sender as Button;
                if (button != null)
                {
                    _orderTicketItem.ZoneDenItem = button.Tag as QuayVeZone;
                    button.BackColor = SystemColors.ActiveCaption;
                    InitDanhSachGaLenXuongByZone();
                    InitOrderMoneyByZone();
                    InitOrderTicketData();

                    foreach (var control in this.ucPanelTrai.grpGaDen.Controls)
                    {
                        if (control is Button)
                        {
                            var btn = control as Button;
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // A failure is shown to the seller as a warning and is also logged.
                MessageBox.Show(E.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(E);
            }
        }

        /// <summary>
        /// Selects the departure line from a button whose Tag is a Line. It then rebuilds the
        /// station list and money by line, not by zone.
        /// </summary>
        private void ButtonTuyenDi_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.TuyenDiItem = null;
                _orderTicketItem.KieuTinhTien = default(int);

                var button = sender as Button;
                if (button != null)
                {
                    var tuyen = button.Tag as Line;
                    _orderTicketItem.TuyenDiItem = tuyen;


                    button.BackColor = SystemColors.ActiveCaption;
                    InitDanhSachGaLenXuongByTuyen();
                    InitOrderMoneyByTuyen();
                    InitOrderTicketData();

                    // Line buttons are reset inside grpGaDi, the same group the departure-zone
                    // handler walks.
                    foreach (var control in this.ucPanelTrai.grpGaDi.Controls)
                    {
                        if (control is Button)
                        {
                            var btn = control as Button;
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                GlobalData._log.Error(E);
            }
        }
        /// <summary>
        /// Destination-line counterpart of ButtonTuyenDi_Click. It writes TuyenDenItem and resets
        /// the buttons in grpGaDen.
        /// </summary>
        private void ButtonTuyenDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.TuyenDenItem = null;
                _orderTicketItem.KieuTinhTien = default(int);

                var button = sender as Button;
                if (button != null)
                {
                    var tuyen = button.Tag as Line;
                    _orderTicketItem.TuyenDenItem = tuyen;
                    button.BackColor = SystemColors.ActiveCaption;
                    InitDanhSachGaLenXuongByTuyen();
                    InitOrderMoneyByTuyen();
                    InitOrderTicketData();

                    foreach (var control in this.ucPanelTrai.grpGaDen.Controls)
                    {
                        if (control is Button)
                        {
                            var btn = control as Button;
                            if (btn.Name != button.Name)
                            {
                                btn.BackColor = SystemColors.Window;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                GlobalData._log.Error(E);
            }
        }
        /// <summary>
        /// Keeps the ticket price numeric and refreshes the total label on every edit of the price
        /// text.
        /// </summary>
        private void txtTicketPrice_TextChanged(object? sender, EventArgs e)
        {
            try
            {
                // The parse only checks the text. The value is read again in the finally block.
                long temp = long.Parse(ucStepOne.txtTicketPrice.Text);
            }
            catch (Exception)
            {
                // Any text that is not a valid long, including an empty box, is replaced with "0".
                // For example, "abc" becomes "0", which leaves Money at 0 and a total of 0.
                ucStepOne.txtTicketPrice.Text = "0";
            }
            finally
            {
                // Get data from ucStepOne and make data completely right
                _orderTicketItem.Money = string.IsNullOrEmpty(ucStepOne.txtTicketPrice.Text) ? 0 : long.Parse(ucStepOne.txtTicketPrice.Text);
                // Total equals the per-ticket price times the ticket count, e.g. 15000 × 3 =
                // 45000. It is recomputed when the price or the count text changes.
                ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
            }
        }

        /// <summary>
        /// Keeps the ticket count parseable and no larger than 20, and refreshes the total.
        /// </summary>
        private void txtSoBanIn_TextChanged(object? sender, EventArgs e)
        {
            try
            {
                int temp = int.Parse(ucStepOne.txtSoBanIn.Text);
                // A count above 20 resets the box to "1". For example, typing "25" ends with
                // SoBanIn 1 and a total equal to Money.
                if (temp > 20)
                {
                    ucStepOne.txtSoBanIn.Text = "1";
                    _orderTicketItem.SoBanIn = 1;
                }
                // The finally block reads the box text again and overwrites whatever is set here.
                // This means the over-20 case still ends at 1.
                _orderTicketItem.SoBanIn = temp;
            }
            catch (Exception ex)
            {
                ucStepOne.txtSoBanIn.Text = "1";
                _orderTicketItem.SoBanIn = 1;
            }
            finally
            {
                // This reads the box after any repair, so the count always matches the visible
                // text. Counts of 20 or less, including 0 and negatives, are kept as typed.
                _orderTicketItem.SoBanIn = string.IsNullOrEmpty(ucStepOne.txtSoBanIn.Text) ? 1 : int.Parse(ucStepOne.txtSoBanIn.Text);
                ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
            }
        }

        /// <summary>
        /// Works out the change to hand back from the cash received and shows it in lblTraiLai.
        /// </summary>
        private void TinhLaiTienTraLai()
        {
            try
            {
                // An empty box is filled with "0" so that int.Parse below has a value to read.
                if (string.IsNullOrEmpty(ucStepOne.txtNhanTienMat.Text))
                {
                    ucStepOne.txtNhanTienMat.Text = "0";
                }
                // Text that is not an int, or is outside int range, goes to the catch block. That
                // block resets the box to "0" and the label to "...".
                int nhanTien = int.Parse(ucStepOne.txtNhanTienMat.Text);
                // Amounts above 10,000,000 reset the field to "0" and the change shows "...".
                if (nhanTien > 10000000)
                {
                    ucStepOne.txtNhanTienMat.Text = "0";
                    ucStepOne.lblTraiLai.Text = "...";
                    return;
                }
                // If Money is null or 0 or less, the whole received amount is shown. Otherwise the
                // result is received minus Money in vi-VN grouping. For example, 50000 received
                // and Money 45000 gives "trả lại: 5.000", and 20000 received gives "trả lại:
                // -25.000".
                ucStepOne.lblTraiLai.Text = "trả lại: " + (_orderTicketItem.Money.GetValueOrDefault() <= 0 ? nhanTien.ToString("N0", new CultureInfo("vi-VN")) : (nhanTien - _orderTicketItem.Money.Value).ToString("N0", new CultureInfo("vi-VN")));
            }
            catch (Exception ex)
            {
                ucStepOne.txtNhanTienMat.Text = "0";
                ucStepOne.lblTraiLai.Text = "...";
            }
        }
        /// <summary>
        /// Every edit of the cash-received box recomputes the change.
        /// </summary>
        private void TxtNhanTienMat_TextChanged(object? sender, EventArgs e)
        {
            TinhLaiTienTraLai();
        }

        /// <summary>
        /// Rebuilds the station list when its group box changes size, using the builder that
        /// matches the current HinhThucMua. Failures are shown to the seller and logged.
        /// </summary>
        private void grpDanhSachGaLenXuong_Resize(object? sender, EventArgs? e)
        {
            try
            {
                // HinhThucMua 2 lists stations by departure and destination station, 3 by line.
                // Any other value lists them by zone.
                if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                {
                    InitDanhSachGaLenXuongByGaDiDen();
                }
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                {
                    InitDanhSachGaLenXuongByTuyen();
                }
                else
                {
                    InitDanhSachGaLenXuongByZone();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Confirms a normal purchase. It runs a chain of checks, and each failure shows a message
        /// and returns before any form opens. The checks are: an open shift for this user, the
        /// shift not closed or cancelled, the shift belonging to this counter, and a destination
        /// station chosen.
        /// </summary>
        private void BtnXacNhan_Click(object? sender, EventArgs e)
        {
            try
            {
                //kiểm tra mở ca
                QuayVeDongCaInput objCaBanVeIn = new QuayVeDongCaInput();
                // The lookup key is the logged-in user name. The other fields are sent as neutral
                // values: id 0, empty reason and zero end-of-shift cash.
                objCaBanVeIn.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                objCaBanVeIn.id = 0;
                objCaBanVeIn.lyDo = string.Empty;
                objCaBanVeIn.createdBy = GlobalData._LoginData.data.user.userName;
                objCaBanVeIn.tienMatCuoiCa = 0;
                var objCaBanVe = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(objCaBanVeIn);
                // No response, a non-positive isOK or a missing Item all count as "no shift
                // opened".
                if (objCaBanVe == null || objCaBanVe.isOK <= 0 || objCaBanVe.Item == null)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (objCaBanVe.Item.trangThai.GetValueOrDefault() == (short)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (objCaBanVe.Item.trangThai.GetValueOrDefault() == (short)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The shift's counter number must equal the QUAYNUM setting of this machine.
                if (!objCaBanVe.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (_orderTicketItem.GaDenItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn nơi đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A second monitor exists only when screens has more than one entry. The mirror
                // copy is shown only for cash payments.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat && screens.Count() > 1)
                {
                    #region Hien thi tren man hinh thu 2
                    if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                        _frmConfirm2.Close();
                    // The mirror copy is a separate frmThanhToanTM built from the same order and
                    // station list. Its confirm buttons are hidden and it is shown non-modally, so
                    // it only displays. Inside this block the title always reads "tiền mặt".
                    _frmConfirm2 = new frmThanhToanTM(_orderTicketItem, currListSation);
                    _frmConfirm2.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                    _frmConfirm2.lblConfirm.Text = string.Empty;
                    _frmConfirm2.btnDongY.Visible = false;
                    _frmConfirm2.btnNotDongY.Visible = false;
                    _frmConfirm2.StartPosition = FormStartPosition.Manual;
                    // Centres the form on the second screen. For example, bounds X 1920 and width
                    // 1920 with a form 800 wide gives X = 1920 + 560 = 2480.
                    _frmConfirm2.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmConfirm2.Width) / 2,
                    screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmConfirm2.Height) / 2);
                    _frmConfirm2.WindowState = FormWindowState.Normal;
                    _frmConfirm2.Show();
                    #endregion
                }
                // The shift id is stored before the dialog opens, while the confirmation form and
                // its events run.
                CaBanVeId = objCaBanVe.Item.id;
                if (_frmConfirm != null && IsFormOpen("frmThanhToanTM"))
                    _frmConfirm.Close();
                // A new dialog is created on every click. Its OnXacNhan and OnCloseForm handlers
                // are attached to that new instance only.
                _frmConfirm = new frmThanhToanTM(_orderTicketItem, currListSation);
                _frmConfirm.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                _frmConfirm.lblConfirm.Text = string.Empty;
                _frmConfirm.OnXacNhan += _frmConfirm_OnXacNhan;
                _frmConfirm.OnCloseForm += _frmConfirm_OnCloseForm;
                // When any screen is listed, the dialog is centred on screens[0]. Otherwise
                // Windows centres it.
                if (screens.Count() > 0)
                {
                    _frmConfirm.Location = new Point(screens[0].Bounds.X + (screens[0].Bounds.Width - _frmConfirm.Width) / 2,
                        screens[0].Bounds.Y + (screens[0].Bounds.Height - _frmConfirm.Height) / 2);
                    _frmConfirm.StartPosition = FormStartPosition.Manual;
                }
                else
                {
                    _frmConfirm.StartPosition = FormStartPosition.CenterScreen;
                }
                // ShowDialog blocks until the seller closes the dialog, and the dialog is then
                // disposed.
                _frmConfirm.ShowDialog();
                _frmConfirm.Dispose();
                // The restore and focus steps are queued with BeginInvoke, so they run after this
                // click handler returns and the dialog is gone.
                this.BeginInvoke(new Action(() =>
                {
                    // Nếu đang bị minimize thì phục hồi
                    if (this.WindowState == FormWindowState.Minimized)
                        this.WindowState = FormWindowState.Normal;

                    // Đưa form lên trên cùng (Z-order)
                    this.TopMost = true;
                    this.Activate();
                    this.BringToFront();

                    // TopMost is set back to false straight away, so the form is raised once
                    // without staying above other windows.
                    this.TopMost = false;
                    this.Focus();
                }));
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Confirms a purchase by ID card. It runs the same shift and destination checks as
        /// BtnXacNhan_Click and also requires a ticket count of exactly 1. The main dialog is a
        /// frmPrintCCCD3, while the second-monitor copy is still a frmThanhToanTM.
        /// </summary>
        private void BtnXacNhanCCCD_Click(object sender, EventArgs e)
        {
            try
            {
                //kiểm tra mở ca
                QuayVeDongCaInput objCaBanVeIn = new QuayVeDongCaInput();
                objCaBanVeIn.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                objCaBanVeIn.id = 0;
                objCaBanVeIn.lyDo = string.Empty;
                objCaBanVeIn.createdBy = GlobalData._LoginData.data.user.userName;
                objCaBanVeIn.tienMatCuoiCa = 0;
                var objCaBanVe = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(objCaBanVeIn);
                if (objCaBanVe == null || objCaBanVe.isOK <= 0 || objCaBanVe.Item == null)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (objCaBanVe.Item.trangThai.GetValueOrDefault() == (short)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (objCaBanVe.Item.trangThai.GetValueOrDefault() == (short)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!objCaBanVe.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show($"Tài khoản {objCaBanVeIn.nguoiMoCa} được giao ca bán vé {objCaBanVe.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // ID-card purchases must print exactly one ticket. A count of 0 or less and any
                // count above 1 are refused.
                if (_orderTicketItem.SoBanIn <= 0 || _orderTicketItem.SoBanIn > 1)
                {
                    MessageBox.Show("Mua vé theo căn cước chỉ được xuất một vé một lần. Vui lòng kiểm tra lại! ", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (_orderTicketItem.GaDenItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn nơi đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The cash mirror on the second monitor is built the same way as in
                // BtnXacNhan_Click.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat && screens.Count() > 1)
                {
                    #region Hien thi tren man hinh thu 2
                    if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                        _frmConfirm2.Close();
                    _frmConfirm2 = new frmThanhToanTM(_orderTicketItem, currListSation);
                    _frmConfirm2.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                    _frmConfirm2.lblConfirm.Text = string.Empty;
                    _frmConfirm2.btnDongY.Visible = false;
                    _frmConfirm2.btnNotDongY.Visible = false;
                    _frmConfirm2.StartPosition = FormStartPosition.Manual;
                    _frmConfirm2.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmConfirm2.Width) / 2,
                       screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmConfirm2.Height) / 2);
                    _frmConfirm2.WindowState = FormWindowState.Normal;
                    _frmConfirm2.Show();
                    #endregion
                }
                CaBanVeId = objCaBanVe.Item.id;
                // Any open frmPrintCCCD3 is closed before a new one is created and wired to the
                // ID-card handlers.
                if (_frmConfirmCCCD != null && IsFormOpen("frmPrintCCCD3"))
                    _frmConfirmCCCD.Close();
                _frmConfirmCCCD = new frmPrintCCCD3(_orderTicketItem, currListSation);
                _frmConfirmCCCD.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                _frmConfirmCCCD.OnXacNhan += _frmConfirmCCCD_OnXacNhan;
                _frmConfirmCCCD.OnCloseForm += _frmConfirmCCCD_OnCloseForm;
                if (screens.Count() > 0)
                {
                    _frmConfirmCCCD.Location = new Point(screens[0].Bounds.X + (screens[0].Bounds.Width - _frmConfirmCCCD.Width) / 2,
                        screens[0].Bounds.Y + (screens[0].Bounds.Height - _frmConfirmCCCD.Height) / 2);
                    _frmConfirmCCCD.StartPosition = FormStartPosition.Manual;
                }
                else
                {
                    _frmConfirmCCCD.StartPosition = FormStartPosition.CenterScreen;
                }
                // Modal as in the normal flow: disposal and the queued refocus happen only after
                // the seller closes the dialog.
                _frmConfirmCCCD.ShowDialog();
                _frmConfirmCCCD.Dispose();
                this.BeginInvoke(new Action(() =>
                {
                    // Nếu đang bị minimize thì phục hồi
                    if (this.WindowState == FormWindowState.Minimized)
                        this.WindowState = FormWindowState.Normal;

                    // Đưa form lên trên cùng (Z-order)
                    this.TopMost = true;
                    this.Activate();
                    this.BringToFront();

                    this.TopMost = false;
                    this.Focus();
                }));
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
