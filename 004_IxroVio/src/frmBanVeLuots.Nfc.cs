/*
 * Runs the NFC card sale on the ticket counter form. BtnXacNhanNFC_Click checks the seller's open
 * shift and the order fields, then opens frmThanhToanNFC and subscribes to its events; for cash on
 * a second screen it also opens frmThanhToanTM. When that window confirms,
 * _frmConfirmNFC_OnXacNhan creates the order and reloads it. For cash it writes the tickets to the
 * card at once; for transfer it shows a MoMo QR window and polls the order in the background until
 * it is paid, then writes the card. The OnGhiNFC events set _bNFCPrint, which decides whether
 * btnPrint_Click may print paper tickets, and BtnPrintNFC_Click offers a second write. The shared
 * fields _orderTicketItem, CaBanVeId, ListTicket, _frmconfirmNFC, _frmConfirm2 and _frmQR carry
 * state between the handlers, and IsFormOpen checks by name whether a window is open before it is
 * closed or raised.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        /// <summary>
        /// Tạo đơn hàng, hiển thị vé và ghi vé vào thẻ NFC; chỉ mở cửa sổ thanh toán QR khi chuyển khoản.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="card"></param>
        private void _frmConfirmNFC_OnXacNhan(object sender, NFCCard card)
        {
            // An exception in this handler is logged and shown. This does not cover an exception
            // thrown inside the polling task further down, which keeps running after the handler
            // has returned.
            try
            {
                // The sender is cast to the frmThanhToanNFC that raised the event; any other
                // sender makes the cast throw, and the catch reports it. Its _deviceID names the
                // reader the card was placed on.
                frmThanhToanNFC frm = (frmThanhToanNFC)sender;
                _orderTicketItem.NFC_DeviceID = frm._deviceID;
                // Without a device ID no order is created: the NFC window is closed and the
                // handler stops before XacNhanThanhToan is called.
                if (string.IsNullOrEmpty(_orderTicketItem.NFC_DeviceID))
                {
                    MessageBox.Show("Bạn chưa đặt thẻ NFC vào đầu đọc", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _frmconfirmNFC.Close();
                    return;
                }
                // Creates the order under the shift that BtnXacNhanNFC_Click stored in CaBanVeId.
                // A result above zero is taken as the new order ID; anything else ends in the
                // message at the bottom of this method.
                _orderTicketItem.OrderId = XacNhanThanhToan(CaBanVeId, 3);
                if (_orderTicketItem.OrderId > 0)
                {
                    QuayVeListTicketInput p = new QuayVeListTicketInput
                    {
                        ticketId = 0,
                        orderId = _orderTicketItem.OrderId,
                        username = GlobalData._LoginData.data.user.userName
                    };
                    // Reloads the order just created to get its tickets, status, stations and
                    // amount; both payment branches below read from this response.
                    var resOrder = QuayVeBll.GetOrderByOrderId(p);
                    // A missing response or missing order item stops the sale here, even though
                    // the order already exists. The server's message is appended only when isOK is
                    // zero or less.
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        string msg = $"Không lấy được thông tin yêu cầu {_orderTicketItem.OrderId} thành công";
                        if (resOrder != null)
                        {
                            if (resOrder.isOK <= 0)
                            {
                                msg = msg + " do: " + resOrder.msg;
                            }
                        }
                        MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Status and station list are copied only when the server returned the same
                    // order ID that was requested.
                    if (_orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        _orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        _orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }

                    // Cash: the card is written at once, with no wait for payment.
                    if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                    {
                        // Replaces step one with the cash step-two control, shows the tickets and
                        // hands them to _frmScreen2. All of this work, including the card writes,
                        // runs on the UI thread through Invoke.
                        this.Invoke(new Action(() =>
                        {
                            ucStepOne.Dispose();
                            LoadStepTwoTM(resOrder.OrderItem.tickets, true);
                            _frmScreen2.LoadTicketOrderToPrint(resOrder.OrderItem.tickets);
                            foreach (var item in resOrder.OrderItem.tickets)
                            {
                                if (item != null && !string.IsNullOrEmpty(item.qrCodeArrayNFC))
                                {
                                    // Each ticket's NFC payload is Base64-decoded and its first 16
                                    // bytes are dropped before the rest is written; a ticket with
                                    // no payload is skipped. Every ticket is written to the same
                                    // card in turn, and each write shows its own result message.
                                    List<byte> qrCodeArray = Convert.FromBase64String(item.qrCodeArrayNFC).Skip(16).ToList();
                                    List<byte> deviceId16Bytes = ParseDeviceIdTo16Bytes(_orderTicketItem.NFC_DeviceID);
                                    bool bOK = card.WriteData(qrCodeArray);
                                    if (bOK)
                                    {
                                        this.Invoke(new Action(() =>
                                        {
                                            MessageBox.Show("Ghi thẻ thành công", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }));
                                    }
                                    else
                                    {
                                        this.Invoke(new Action(() =>
                                        {
                                            MessageBox.Show("Ghi thẻ không thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }));
                                    }
                                }
                            }
                        }));
                    }
                    else if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                    {
                        // Transfer: step two is shown with no tickets yet; the tickets are only
                        // loaded once the polling below sees the order paid.
                        this.Invoke(new Action(() =>
                        {
                            LoadStepTwo(null, false);
                        }));

                        // The MoMo request carries the order ID and the amount the server returned
                        // as amountPaid, and the order info text repeats both numbers.
                        QuayVeMoMoOrderInput qv = new QuayVeMoMoOrderInput
                        {
                            orderId = _orderTicketItem.OrderId,
                            amount = resOrder.OrderItem.amountPaid,
                            orderInfo = $"Thanh toan yeu cau {_orderTicketItem.OrderId} so tien {resOrder.OrderItem.amountPaid}",
                            lang = "vi"
                        };
                        var resMoMo = QuayVeBll.RequestMoMoPayment(qv);
                        // Any resultCode other than zero counts as failure, and when a response
                        // exists its message replaces the default text. Returning here leaves the
                        // created order unpaid, with no QR window opened.
                        if (resMoMo == null || resMoMo.resultCode != 0)
                        {
                            this.Invoke(new Action(() =>
                            {
                                string msg = $"Không gửi yêu cầu thanh toán MoMo {_orderTicketItem.OrderId} thành công";
                                if (resMoMo != null)
                                {
                                    if (resMoMo.resultCode != 0)
                                    {
                                        msg = "Lỗi: " + resMoMo.message;
                                    }
                                }
                                MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));
                            return;
                        }

                        // A null QR URL becomes an empty string, so InitScreenThanhToanCK still
                        // creates the QR window and passes it that empty string.
                        string _contentQR = string.IsNullOrEmpty(resMoMo.qrCodeUrl) ? string.Empty : resMoMo.qrCodeUrl;
                        InitScreenThanhToanCK(_contentQR);

                        // Polls the order once a second, for at most 1000 attempts (about 16-17
                        // minutes), until its status becomes positive. The loop runs off the UI
                        // thread, so every control access inside it goes through Invoke. It
                        // polls this order's ID, not whichever order the screen holds later.
                        long? OrderId = _orderTicketItem.OrderId;
                        // Task.Run returns at once, so the handler finishes while polling goes on;
                        // the lambda keeps the captured OrderId and the card passed to this
                        // handler.
                        Task.Run(() =>
                        {
                            for (int i = 0; i < 1000; i++)
                            {
                                QuayVeListTicketInput pIn = new QuayVeListTicketInput
                                {
                                    ticketId = 0,
                                    orderId = OrderId,
                                    username = GlobalData._LoginData.data.user.userName
                                };
                                var resOrder1 = QuayVeBll.GetOrderByOrderId(pIn);
                                // An attempt counts only when the call succeeded (isOK above
                                // zero), an order item came back and orderStatus is positive;
                                // otherwise the loop sleeps and tries again.
                                if (resOrder1 != null && resOrder1.isOK > 0)
                                {
                                    if (resOrder1.OrderItem != null)
                                    {
                                        if (resOrder1.OrderItem.orderStatus > 0)
                                        {
                                            // This field is set directly on the polling thread;
                                            // the screen and card work that follows is sent to the
                                            // UI thread through Invoke.
                                            _orderTicketItem.OrderStatus = resOrder1.OrderItem.tenStatus;
                                            this.Invoke(new Action(() =>
                                            {
                                                // Shows the paid tickets and closes the QR window if
                                                // a form named frmThanhToanQR is still open.
                                                LoadTicketOrderToPrint(resOrder1.OrderItem.tickets, false);
                                                if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
                                                {
                                                    _frmQR.Close();
                                                }
                                                // Ends the loop: Invoke waits for this block, so i
                                                // is already 1000 when control returns. After the
                                                // sleep, the loop's i++ makes it 1001 and the
                                                // condition fails.
                                                i = 1000;
                                                foreach (var item in resOrder1.OrderItem.tickets)
                                                {
                                                    if (item != null && !string.IsNullOrEmpty(item.qrCodeArrayNFC))
                                                    {
                                                        // Same card write as the cash branch: the first 16
                                                        // decoded bytes are dropped, and each ticket with a
                                                        // payload is written to the card passed in by
                                                        // frmThanhToanNFC.
                                                        List<byte> qrCodeArray = Convert.FromBase64String(item.qrCodeArrayNFC).Skip(16).ToList();
                                                        List<byte> deviceId16Bytes = ParseDeviceIdTo16Bytes(_orderTicketItem.NFC_DeviceID);
                                                        bool bOK = card.WriteData(qrCodeArray);
                                                        if (bOK)
                                                        {
                                                            this.Invoke(new Action(() =>
                                                            {
                                                                MessageBox.Show("Ghi thẻ thành công", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            }));
                                                        }
                                                        else
                                                        {
                                                            this.Invoke(new Action(() =>
                                                            {
                                                                MessageBox.Show("Ghi thẻ không thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            }));
                                                        }
                                                    }
                                                }
                                            }));
                                        }
                                    }
                                }
                                // Runs after every attempt, paid or not, so even the paid case
                                // waits one more second before the loop ends.
                                Thread.Sleep(1000);
                            }
                        });
                    }

                }
                else
                {
                    // Reached when order creation returned zero or less; no order reload or card
                    // write happens.
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Không xác nhận thanh toán thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the user sees only its message.
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void _frmConfirmNFC_OnCloseForm(object sender, DialogResult e)
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so the window
            // raising the event does not wait for its own closing.
            this.BeginInvoke(new Action(() =>
            {
                // Each confirmation window is closed only if a form with its name is still open;
                // after that, the main form is restored and given focus.
                if (_frmconfirmNFC != null && IsFormOpen("frmThanhToanNFC"))
                {
                    _frmconfirmNFC.Close();

                }
                if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                {
                    _frmConfirm2.Close();
                }
                // Setting Normal brings the main form back from minimised before it is brought
                // forward and activated.
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
                this.Activate();
                this.Focus();
            }));
        }

        private void InitScreenThanhToanCK(string qrData)
        {
            // A QR window still open from an earlier order is closed; each order gets a new one.
            if (_frmQR != null && IsFormOpen("frmThanhToanQR")) _frmQR.Close();
            // _frmQR is replaced on each call, so later checks and closes act on the newest QR
            // window.
            _frmQR = new frmThanhToanQR(qrData, _orderTicketItem, currListSation);
            // With two or more screens, the QR window is centred on the second one. For example,
            // Bounds X 1920, Width 1920 and a form 600 pixels wide give X = 1920 + (1920 - 600) /
            // 2 = 2580.
            if (screens.Count() > 1)
            {
                _frmQR.StartPosition = FormStartPosition.Manual;
                _frmQR.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmQR.Width) / 2,  // Căn giữa ngang
                        screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmQR.Height) / 2); // Căn giữa dọc
                _frmQR.WindowState = FormWindowState.Normal; // Cửa sổ đảm bảo ở trạng thái bình thường
                _frmQR.Show();
            }
            else
            {
                // With one screen, the window is placed at that screen's top-left corner and kept
                // above other windows.
                _frmQR.StartPosition = FormStartPosition.Manual;
                _frmQR.Location = screens[0].Bounds.Location;
                _frmQR.WindowState = FormWindowState.Normal; // Cửa sổ đảm bảo ở trạng thái bình thường
                _frmQR.TopMost = true;
                this.Invoke(new Action(() =>
                {
                    _frmQR.Show();
                    _frmQR.BringToFront();
                    _frmQR.Activate();
                }));
            }
        }

        /// <summary>
        /// Matches on the Name of each open form, not on a particular instance, so any open window
        /// with that name makes it true. The first match returns at once; no match returns false.
        /// </summary>
        private bool IsFormOpen(string formName)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == formName) // Nếu tồn tại form có tên trùng
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Nút Quay lại dẫn về trang ban vé một vé với thông tin người bán vé và app đã chọn chủng loại vé
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnQuayLai_Click(object sender, EventArgs e)
        {
            try
            {
                // Disposes the step-two control that matches the current payment method before
                // step one is loaded again.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat) ucStepTwoTM.Dispose();
                else ucStepTwo.Dispose();

                LoadStepOne();

                // The payment radio buttons on the new step one are set from _orderTicketItem, so
                // the earlier choice is kept after going back.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    ucStepOne.rdPhuongThucCK.Checked = true;
                    ucStepOne.rdPhuongThucTM.Checked = false;
                }
                else
                {
                    ucStepOne.rdPhuongThucCK.Checked = false;
                    ucStepOne.rdPhuongThucTM.Checked = true;
                }
                // CCCD is reset to empty each time the user goes back.
                _orderTicketItem.CCCD = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Nút Tìm kiếm để lấy thông tin yêu cầu theo mã và hiển thị trạng thái, danh sách vé
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOrderSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the search box of the step-two control that matches the payment method.
                // long.Parse throws on empty or non-numeric text, and the catch shows that error.
                long orderId = 0;
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    orderId = long.Parse(ucStepTwo.txtOrderSearch.Text);
                }
                else
                {
                    orderId = long.Parse(ucStepTwoTM.txtOrderSearch.Text);
                }
                // Zero or a negative number ends the search without any message.
                if (orderId <= 0) return;
                var orderInput = new QuayVeListTicketInput
                {
                    orderId = orderId,
                    ticketId = 0,
                    username = GlobalData._LoginData.data.user.userName,
                };
                var resOrder = QuayVeBll.GetOrderByOrderId(orderInput);
                // A missing response or order item shows a message, with the server's reason
                // appended only when isOK is zero or less.
                if (resOrder == null || resOrder.OrderItem == null)
                {
                    string msg = $"Không lấy được thông tin yêu cầu {orderId} thành công";
                    if (resOrder != null)
                    {
                        if (resOrder.isOK <= 0)
                        {
                            msg = msg + " do: " + resOrder.msg;
                        }
                    }
                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The status is written to the label of whichever step-two control is in use.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    ucStepTwo.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus;
                }
                else
                {
                    ucStepTwoTM.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus;
                }

                // orderInput.orderId is always set above, so reading .Value here cannot throw.
                LoadTicketOrderFromDatatabse(orderInput.orderId.Value, false);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Thay đổi chiều kích thước giao diện
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmBanVeLuots_Resize(object sender, EventArgs e)
        {
            try
            {
                // Each list panel is sized to stop 100 pixels above the bottom of its back button;
                // for example, a Bottom of 700 gives a height of 600. The null checks skip
                // controls not yet created.
                if (ucStepTwoTM != null)
                {
                    ucStepTwoTM.pListTicket.Height = ucStepTwoTM.btnQuayLai.Bottom - 100;
                }
                if (ucStepTwo != null)
                {
                    ucStepTwo.pWebView.Height = ucStepTwo.btnQuayLai.Bottom - 100;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// In dữ liệu của vé trong trường hợp đã ghi vào thẻ NFC không thành công
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // _bNFCPrint is true only after _frmconfirmNFC_OnGhiNFC_OK, so paper tickets are
                // printed only when the card write was not reported as successful.
                if (!_bNFCPrint)
                {
                    // A printer name must be configured and at least one ticket loaded before
                    // anything is printed.
                    if (string.IsNullOrEmpty(GlobalData._setting.TicketPrinterName))
                    {
                        MessageBox.Show("Chưa có cấu hình máy in", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (ListTicket == null || !ListTicket.Any())
                    {
                        MessageBox.Show("Không có dữ liệu vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Each ticket in ListTicket is printed separately from its qrCodeArrayByte.
                    foreach (var item in ListTicket)
                        print(item.qrCodeArrayByte);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void print(string strContentQR)
        {
            // Thao tác trên tập bytearray
            byte[] arr = Convert.FromBase64String(strContentQR);
            // The decoded bytes pass through Helper.EscapeChar into lstBytes and are then turned
            // into a string with ISO-8859-1. That encoding maps each byte 0-255 to exactly one
            // character, so the byte values reach QRAztechPrinter as they are. A decoding error
            // above this try goes up to btnPrint_Click's catch.
            List<byte> lstBytes = new List<byte>();
            Helper.EscapeChar(arr.ToList(), lstBytes);
            string strValue = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(lstBytes.ToArray());
            // Only the printer step is caught here: its error is logged and shown, and
            // btnPrint_Click's loop moves on to the next ticket.
            try
            {
                // The ticket printer that btnPrint_Click checks before calling.
                string ticketPrinterName = GlobalData._setting.TicketPrinterName;

                var printer = new QRAztechPrinter(strValue, ticketPrinterName);
                printer.Print();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Thao tác khi xác nhận thanh toán bằng NFC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnXacNhanNFC_Click(object sender, EventArgs e)
        {
            // NFCHienThi is set before any check, so it stays 1 even when a check below stops the
            // handler.
            NFCHienThi = 1;
            try
            {
                // Looks up the sales shift opened by the logged-in user; the remaining fields are
                // fixed values for this lookup.
                QuayVeDongCaInput p1 = new QuayVeDongCaInput
                {
                    nguoiMoCa = GlobalData._LoginData.data.user.userName,
                    id = 0,
                    lyDo = string.Empty,
                    createdBy = GlobalData._LoginData.data.user.userName,
                    tienMatCuoiCa = 0
                };
                var res = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(p1);
                // A sale needs a shift that exists, is neither closed nor cancelled, and belongs
                // to the counter set in QUAYNUM. Each failing case shows its own message and
                // stops.
                if (res == null || res.isOK <= 0 || res.Item == null)
                {
                    MessageBox.Show($"Tài khoản {p1.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    if (res.Item.trangThai == (short)TrangThaiBanVe.DongCa)
                    {
                        MessageBox.Show($"Tài khoản {p1.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (res.Item.trangThai == (short)TrangThaiBanVe.HuyCa)
                    {
                        MessageBox.Show($"Tài khoản {p1.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (!res.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                    {
                        MessageBox.Show($"Tài khoản {p1.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Exactly one copy is allowed: SoBanIn of 0, or of 2 and above, is rejected.
                if (_orderTicketItem.SoBanIn == 0 || _orderTicketItem.SoBanIn > 1)
                {
                    MessageBox.Show("Mua vé theo căn cước chỉ được xuất một vé một lần. Vui lòng kiểm tra lại! ", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The remaining checks run in order and stop at the first missing field:
                // destination, buyer category, product type, payment method, then departure
                // station.
                if (_orderTicketItem.GaDenItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn nơi đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.CategoryItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn đối tượng mua vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.ProductTypeItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn loại sản phẩm vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (!_orderTicketItem.PaymentMethod.HasValue)
                {
                    MessageBox.Show("Bạn chưa chọn phương thức thanh toán", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.GaDiItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Paid categories need an amount above 1000, so null or 1000 is rejected and 1001
                // passes. Free categories reject any positive amount, so null or 0 passes.
                if (_orderTicketItem.CategoryItem.categoryTypeId != CategoryType.Free && (!_orderTicketItem.Money.HasValue || (_orderTicketItem.Money.HasValue && _orderTicketItem.Money.Value <= 1000)))
                {
                    MessageBox.Show("Đối tượng mua vé là thường hoặc ưu đãi số tiền không thể nhỏ hơn 1.000 VNĐ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.CategoryItem.categoryTypeId == CategoryType.Free && (_orderTicketItem.Money.HasValue && _orderTicketItem.Money.Value > 0))
                {
                    MessageBox.Show("Đối tượng mua vé là miễn phí số tiền không thể lớn hơn không", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // For cash with a second screen, frmThanhToanTM is also shown there, centred, with
                // its message cleared and both buttons hidden. Any earlier instance is closed
                // first.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat && screens.Count() > 1)
                {
                    if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                    {
                        _frmConfirm2.Close();
                    }
                    _frmConfirm2 = new frmThanhToanTM(_orderTicketItem, currListSation);
                    // Inside this branch the method is always cash, so the title takes the cash
                    // wording.
                    _frmConfirm2.Text = $"Xác nhận thanh toán {(_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản")}";
                    _frmConfirm2.lblConfirm.Text = string.Empty;
                    _frmConfirm2.btnDongY.Visible = false;
                    _frmConfirm2.btnNotDongY.Visible = false;
                    _frmConfirm2.StartPosition = FormStartPosition.Manual;
                    _frmConfirm2.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmConfirm2.Width) / 2,  // Căn giữa ngang
                            screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmConfirm2.Height) / 2); // Căn giữa dọc
                    _frmConfirm2.WindowState = FormWindowState.Normal; // Cửa sổ đảm bảo ở trạng thái bình thường
                    _frmConfirm2.Show();
                }
                // The shift ID is kept for _frmConfirmNFC_OnXacNhan, which creates the order under
                // it.
                CaBanVeId = res.Item.id;
                // An NFC window still open from an earlier attempt is closed before a new one is
                // created.
                if (_frmconfirmNFC != null && IsFormOpen("frmThanhToanNFC"))
                {
                    _frmconfirmNFC.Close();
                }
                _frmconfirmNFC = new frmThanhToanNFC(_orderTicketItem, currListSation, CaBanVeId, false);
                _frmconfirmNFC.Text = $"Xác nhận thanh toán {(_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản")}";
                // These subscriptions link the new window's outcomes to this form's handlers:
                // confirm, close, QR hand-over, and card write success or failure.
                _frmconfirmNFC.OnXacNhan += _frmConfirmNFC_OnXacNhan;
                _frmconfirmNFC.OnCloseForm += _frmConfirmNFC_OnCloseForm;
                _frmconfirmNFC.OnFormThanhToanQR += _frmconfirmNFC_OnFormThanhToanQR;
                _frmconfirmNFC.OnGhiNFC_OK += _frmconfirmNFC_OnGhiNFC_OK;
                _frmconfirmNFC.OnGhiNFC_NotOK += _frmconfirmNFC_OnGhiNFC_NotOK;
                // With at least one screen, the window is centred on the first; StartPosition
                // Manual makes Show keep that Location.
                if (screens.Count() > 0)
                {
                    _frmconfirmNFC.Location = new Point(screens[0].Bounds.X + (screens[0].Bounds.Width - _frmconfirmNFC.Width) / 2,  // Căn giữa ngang
                            screens[0].Bounds.Y + (screens[0].Bounds.Height - _frmconfirmNFC.Height) / 2); // Căn giữa dọc
                    _frmconfirmNFC.StartPosition = FormStartPosition.Manual;
                }
                else
                {
                    _frmconfirmNFC.StartPosition = FormStartPosition.CenterScreen;
                }
                _frmconfirmNFC.Show();
                _frmconfirmNFC.BringToFront();
                // TopMost is set after Show, keeping the card prompt above the sale form.
                _frmconfirmNFC.TopMost = true;
                _frmconfirmNFC.Activate();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Transfer NFC sale: the payment QR window takes over from the NFC window, which is closed;
        /// the card is written once the payment arrives.
        /// </summary>
        private void _frmconfirmNFC_OnFormThanhToanQR(object sender, EventArgs e)
        {
            if (_frmconfirmNFC != null && IsFormOpen("frmThanhToanNFC"))
            {
                _frmconfirmNFC.Close();
            }
            // The QR window is only raised here if one named frmThanhToanQR is open; it is never
            // created in this handler.
            if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
            {
                _frmQR.BringToFront();
                _frmQR.Activate();
            }
        }

        /// <summary>
        /// The card holds the ticket: no paper ticket is printed and the NFC window and its customer
        /// copy are closed.
        /// </summary>
        private void _frmconfirmNFC_OnGhiNFC_OK(object sender, EventArgs e)
        {
            // Setting true stops btnPrint_Click from printing paper tickets for this order.
            _bNFCPrint = true;
            if (_frmconfirmNFC != null && IsFormOpen("frmThanhToanNFC"))
            {
                _frmconfirmNFC.Close();
            }
            if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
            {
                _frmConfirm2.Close();
            }
        }

        /// <summary>
        /// Writing the card failed: the NFC window and its customer copy are closed and step two
        /// offers to print the ticket (btnPrint) or to write a card again (btnPrintNFC).
        /// </summary>
        private void _frmconfirmNFC_OnGhiNFC_NotOK(object sender, EventArgs e)
        {
            // Setting false lets btnPrint_Click print paper tickets again.
            _bNFCPrint = false;
            if (_frmconfirmNFC != null && IsFormOpen("frmThanhToanNFC"))
            {
                _frmconfirmNFC.Close();
            }
            if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
            {
                _frmConfirm2.Close();
            }
            // The print and rewrite buttons are shown only when the cash step-two control exists
            // and has not been disposed.
            if (ucStepTwoTM != null && !ucStepTwoTM.IsDisposed)
            {
                ucStepTwoTM.btnPrint.Visible = ucStepTwoTM.btnPrint.Enabled = true;
                ucStepTwoTM.btnPrintNFC.Visible = ucStepTwoTM.btnPrintNFC.Enabled = true;
            }
        }

        /// <summary>
        /// "Ghi lại NFC": writes the order's NFC ticket to a card again through frmPrintNFC.
        /// </summary>
        private void BtnPrintNFC_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first ticket with an NFC payload is handed on. A null ListTicket, or
                // one where no ticket has a payload, ends in the message instead.
                var ticket = ListTicket?.FirstOrDefault(m => m != null && !string.IsNullOrEmpty(m.qrCodeArrayNFC));
                if (ticket == null)
                {
                    MessageBox.Show("Không có dữ liệu vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A new frmPrintNFC is created on each click, and _frmNFC points to the latest
                // one.
                _frmNFC = new frmPrintNFC();
                _frmNFC._ticket = ticket;
                _frmNFC.TopMost = true;
                _frmNFC.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
    }

}
