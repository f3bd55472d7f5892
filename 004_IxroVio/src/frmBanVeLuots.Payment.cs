/*
 * Confirms a counter ticket sale: it checks the order data on screen, submits it through
 * QuayVeBll.XacNhanXuatVe, reads the created order back, and then moves the form to its second
 * step. XacNhanThanhToan does the checks and the submit and returns the new order id, or 0; both
 * confirm handlers call it, and the CCCD handler first checks and stores a 12-character CCCD
 * value. For PaymentMethod.TienMat the step-two view loads at once. For PaymentMethod.ChuyenKhoan,
 * a payment request returns a QR URL, and a background task then polls the order once a second
 * until its status turns positive. XacNhanThanhToan, the confirm handlers and the poll all read or
 * write the shared _orderTicketItem field, while the close handlers only shut dialogs and bring
 * this form back to the front.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.LoginDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        /// <summary>
        /// Builds a QuayVeXacNhanXuatVeInput from _orderTicketItem and the global settings, checks
        /// it and submits it. It returns the order id taken from res.isOK, or 0 after any failed
        /// check or refused submit, so callers test the result with &gt; 0. Every failed check
        /// shows its own warning first. The exception is a null result or a null isOK from the
        /// server, which returns 0 silently.
        /// </summary>
        private long XacNhanThanhToan(int CaBanVe, int TicketTypeID = (int)TicketType.LuotVe)
        {
            long OrderId = 0;
            // The two station items are checked before param is built, because the initializer
            // reads their id properties.
            if (_orderTicketItem.GaDiItem == null)
            {
                MessageBox.Show("Bạn chưa ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            if (_orderTicketItem.GaDenItem == null)
            {
                MessageBox.Show("Bạn chưa ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            // CCCD becomes an empty string when it is null or empty. DeviceID is filled from
            // NFC_DeviceID only when TicketTypeID is 3, and every other type sends an empty
            // string. A null ProductPriceId falls back to 0, and oldTicketId and inOut are always
            // 0 here.
            QuayVeXacNhanXuatVeInput param = new QuayVeXacNhanXuatVeInput
            {
                paymentMethod = _orderTicketItem.PaymentMethod,
                stationId = _orderTicketItem.GaDiItem.id,
                stationToId = _orderTicketItem.GaDenItem.id,
                price = _orderTicketItem.Price,
                amountPaid = _orderTicketItem.Money,
                categoryTypeId = _orderTicketItem.CategoryItem.categoryTypeId,
                productTypeId = _orderTicketItem.ProductTypeItem.id,
                productPriceId = (int)(_orderTicketItem.ProductPriceId ?? 0),
                nguoiThanhToan = GlobalData._LoginData.data.user.userName,
                soBanIn = _orderTicketItem.SoBanIn,
                validFrom = _orderTicketItem.ValidFrom,
                validUntil = _orderTicketItem.ValidUntil,
                oldTicketId = 0,
                inOut = 0,
                CaBanVe = CaBanVe,
                Quay_Number = GlobalData._setting.QUAYNUM,
                CCCD = string.IsNullOrEmpty(_orderTicketItem.CCCD) ? "" : _orderTicketItem.CCCD,
                isKhachCKTKCongTy = _orderTicketItem.IsKhachCKTKCongTy,
                DeviceID = TicketTypeID == 3 ? _orderTicketItem.NFC_DeviceID : "",
                TicketTypeID = TicketTypeID,
            };
            // A configured StationID above 0 replaces the departure station chosen on screen, so
            // the later stationId check then tests the configured value.
            if (GlobalData._setting.StationID != null && (int)GlobalData._setting.StationID > 0)
            {
                param.stationId = GlobalData._setting.StationID;
            }

            // Joins the ids of ListGa into a comma-separated string. For ids 3, 7 and 9 the loop
            // yields "3,7,9," and the trailing comma is then cut, giving "3,7,9". When ListGa is
            // null or empty, listStations is left unset.
            string Ids = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                foreach (var item in _orderTicketItem.ListGa)
                {
                    Ids = Ids + item.id + ",";
                }
                if (Ids.LastIndexOf(",") > 0)
                {
                    Ids = Ids.Substring(0, Ids.Length - 1);
                }
                param.listStations = Ids;
            }
            // These checks run in a fixed order and stop at the first failure, so the operator
            // sees one warning at a time.
            if (param.categoryTypeId == null || param.categoryTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn đối tượng mua vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            if (param.productTypeId == null || param.productTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn loại sản phẩm vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            if (param.paymentMethod == null)
            {
                MessageBox.Show("Bạn chưa chọn phương thức thanh toán", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            if (param.stationId == null || param.stationId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            if (param.stationToId == null || param.stationToId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return OrderId;
            }
            // The amount rules depend on the category. Any non-Free category needs amountPaid
            // above 1000, so 1000 is rejected, 1001 is accepted and a null amount is rejected. For
            // Free the amount must not be above 0, and a null amount passes because the lifted
            // comparison null > 0 is false.
            if (param.categoryTypeId != CategoryType.Free)
            {
                if (param.amountPaid == null || param.amountPaid <= 1000)
                {
                    MessageBox.Show("Đối tượng mua vé là thường hoặc ưu đãi số tiền không thể nhỏ hơn 1.000 VNĐ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return OrderId;
                }
            }
            if (param.categoryTypeId == CategoryType.Free)
            {
                if (param.amountPaid > 0)
                {
                    MessageBox.Show("Đối tượng mua vé là miễn phí số tiền không thể lớn hơn không", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return OrderId;
                }
            }
            // A positive isOK is also the created order id. A value of 0 or below means the server
            // refused, and msg carries its reason.
            QuayVeLongResult res = QuayVeBll.XacNhanXuatVe(param);
            if (res == null || res.isOK == null || res.isOK <= 0)
            {
                if (res != null && res.isOK <= 0)
                {
                    MessageBox.Show(res.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                return OrderId;
            }
            OrderId = (long)res.isOK;
            return OrderId;
        }

        /// <summary>
        /// Confirm handler for the payment dialog. It submits through XacNhanThanhToan with the
        /// current CaBanVeId and stores the returned id on _orderTicketItem. It then reloads the
        /// order by id to get its tickets, status and station list before switching steps. Any
        /// exception is logged and shown in a message box.
        /// </summary>
        private void _frmConfirm_OnXacNhan(object sender, DialogResult e)
        {
            try
            {
                _orderTicketItem.OrderId = XacNhanThanhToan(CaBanVeId);
                long? OrderId = _orderTicketItem.OrderId;
                if (OrderId > 0)
                {
                    QuayVeListTicketInput param = new QuayVeListTicketInput
                    {
                        ticketId = 0,
                        orderId = OrderId,
                        username = GlobalData._LoginData.data.user.userName
                    };
                    // The order is read back from the server rather than built locally, so the
                    // tickets passed on are the ones the server created.
                    QuayVeOrderOutput resOrder = QuayVeBll.GetOrderByOrderId(param);
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        string strMsg = string.Format("Không lấy được thông tin yêu cầu {0} thành công", OrderId);
                        if (resOrder != null && resOrder.isOK <= 0)
                        {
                            strMsg = strMsg + " do: " + resOrder.msg;
                        }
                        MessageBox.Show(strMsg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    // Status and station list are copied only when the returned order's id matches
                    // the stored id.
                    if (_orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        _orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        _orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }
                    // The second screen gets the tickets only when it exists and is still open.
                    if (_frmScreen2 != null && IsFormOpen("frmScreen2"))
                    {
                        _frmScreen2.LoadTicketOrderToPrint(resOrder.OrderItem.tickets);
                    }

                    // Thanh toán tiền mặt
                    if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                    {
                        // Invoke runs the step change on the UI thread and blocks until it
                        // finishes. ucStepOne is disposed before LoadStepTwoTM receives the
                        // tickets.
                        this.Invoke(new Action(() =>
                        {
                            //Load bước 2
                            ucStepOne.Dispose();
                            LoadStepTwoTM(resOrder.OrderItem.tickets, true);
                        }));
                    }
                    else if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                    {

                        this.Invoke(new Action(() =>
                        {
                            //Load bước 2
                            LoadStepTwo();
                        }));
                        // The payment request uses amountPaid from the server's order, not the
                        // locally entered Money. For order 123 with amount 50000, the orderInfo
                        // text reads "Thanh toan yeu cau 123 so tien 50000".
                        QuayVeMoMoOrderInput objMoMoOrder = new QuayVeMoMoOrderInput();
                        objMoMoOrder.orderId = OrderId;
                        objMoMoOrder.amount = resOrder.OrderItem.amountPaid;
                        objMoMoOrder.orderInfo = string.Format("Thanh toan yeu cau {0} so tien {1}", objMoMoOrder.orderId, objMoMoOrder.amount);
                        objMoMoOrder.lang = "vi";

                        QuayVeMoMoOrderOutput resMoMo = QuayVeBll.RequestMoMoPayment(objMoMoOrder);
                        // On a null response the message names the order id. On a nonzero
                        // resultCode the message is replaced, not extended, by the response
                        // message. The form is then restored, and the handler returns without
                        // starting the poll.
                        if (resMoMo == null || resMoMo.resultCode != 0)
                        {
                            this.Invoke(new Action(() =>
                            {
                                string strMsg = string.Format("Không gửi yêu cầu thanh toán MoMo {0} thành công", OrderId);
                                if (resMoMo != null && resMoMo.resultCode != 0)
                                {
                                    strMsg = "Lỗi: " + resMoMo.message;
                                }
                                MessageBox.Show(strMsg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }));
                            this.BeginInvoke(new Action(() =>
                            {
                                this.WindowState = FormWindowState.Normal;
                                this.BringToFront();
                                this.Activate();
                                this.Focus();
                            }));

                            return;
                        }
                        //Window ngân hàng
                        string momoQRUrl = string.IsNullOrEmpty(resMoMo.qrCodeUrl) ? string.Empty : resMoMo.qrCodeUrl;
                        InitScreenThanhToanCK(momoQRUrl);
                        // Polls the order on a thread-pool thread once a second, at most 1000
                        // times. If the status never turns positive, it stops after roughly 1000
                        // seconds plus request time. The handler returns right away and does not
                        // wait for the task.
                        Task.Run(() =>
                        {
                            for (var i = 0; i < 1000; i++)
                            {
                                QuayVeListTicketInput inputOrder = new QuayVeListTicketInput
                                {
                                    ticketId = 0,
                                    orderId = OrderId,
                                    username = GlobalData._LoginData.data.user.userName
                                };
                                QuayVeOrderOutput RptOrder = QuayVeBll.GetOrderByOrderId(inputOrder);
                                // Payment counts as done when isOK is positive and the order's
                                // orderStatus is above 0. The null-conditional makes the
                                // comparison false when OrderItem is null.
                                if (RptOrder != null && RptOrder.isOK > 0 && RptOrder.OrderItem != null && RptOrder.OrderItem?.orderStatus > 0)
                                {
                                    _orderTicketItem.OrderStatus = RptOrder.OrderItem.tenStatus;
                                    // UI updates go through Invoke because this loop runs off the
                                    // UI thread. Setting i to 1000 inside the callback ends the
                                    // loop. The lambda captures the loop variable, and Invoke
                                    // waits for the callback to finish. After one last sleep, the
                                    // increment lifts i to 1001, past the bound.
                                    this.Invoke(new Action(() =>
                                    {
                                        LoadTicketOrderToPrint(RptOrder.OrderItem.tickets);
                                        if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
                                        {
                                            _frmQR.Close();
                                        }
                                        ucStepTwo.lblOrderStatusText.Text = _orderTicketItem.OrderStatus;
                                        i = 1000;
                                    }));
                                }
                                Thread.Sleep(1000);
                            }
                        });
                    }
                }
                else
                {
                    // Reached whenever XacNhanThanhToan returned 0, including after one of its own
                    // warnings, so the operator can see two messages in a row.
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Không xác nhận thanh toán thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Closes the cash confirm dialogs and restores this form. Both references are tested
        /// against the open form name "frmThanhToanTM". BeginInvoke queues the work on the UI
        /// thread and returns at once, so the caller is not blocked.
        /// </summary>
        private void _frmConfirm_OnCloseForm(object sender, DialogResult e)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (_frmConfirm != null && IsFormOpen("frmThanhToanTM"))
                {
                    _frmConfirm.Close();
                }
                if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                {
                    _frmConfirm2.Close();
                }
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
                this.Activate();
                this.Focus();
            }));
        }

        /// <summary>
        /// Same flow as the cash or transfer confirm handler, except that a citizen ID is checked
        /// first and stored with the order. The transfer poll here also announces success.
        /// </summary>
        private void _frmConfirmCCCD_OnXacNhan(object sender, string CCCD)
        {
            try
            {
                // Closes the second cash dialog through its own Invoke, which runs the close on
                // the thread that owns that form.
                if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                {
                    this._frmConfirm2.Invoke(new Action(() => { this._frmConfirm2.Close(); }));
                }

                // CCCD is cleared first, so a rejected value never leaves an earlier attempt's
                // value on _orderTicketItem.
                _orderTicketItem.CCCD = string.Empty;
                if (string.IsNullOrEmpty(CCCD))
                {
                    MessageBox.Show("Bạn chưa chọn căn cước công dân", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    _frmConfirmCCCD.Close();
                    return;
                }
                // A value must be exactly 12 characters and parse as a long. "0012345678" fails on
                // length, and "00123456789A" has 12 characters but fails to parse. Each rejection
                // closes _frmConfirmCCCD.
                if (CCCD.Length != 12)
                {
                    MessageBox.Show("Căn cước công dân khác đúng định dạng 12 chữ số", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    _frmConfirmCCCD.Close();
                    return;
                }
                long numCCCD = 0;
                if (!long.TryParse(CCCD, out numCCCD))
                {
                    MessageBox.Show("Căn cước công dân không đúng định dạng 12 chữ số", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    _frmConfirmCCCD.Close();
                    return;
                }
                // Only a value that passed both checks is stored. XacNhanThanhToan then copies it
                // into the submitted CCCD field.
                _orderTicketItem.CCCD = CCCD;
                _orderTicketItem.OrderId = XacNhanThanhToan(CaBanVeId);
                long? OrderId = _orderTicketItem.OrderId;
                if (OrderId > 0)
                {
                    QuayVeListTicketInput param = new QuayVeListTicketInput
                    {
                        ticketId = 0,
                        orderId = OrderId,
                        username = GlobalData._LoginData.data.user.userName
                    };
                    // The reloaded order supplies the tickets for the next step and the amount
                    // used in the payment request below.
                    QuayVeOrderOutput resOrder = QuayVeBll.GetOrderByOrderId(param);
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        string strMsg = string.Format("Không lấy được thông tin yêu cầu {0} thành công", OrderId);
                        if (resOrder != null && resOrder.isOK <= 0)
                        {
                            strMsg = strMsg + " do: " + resOrder.msg;
                        }
                        MessageBox.Show(strMsg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    if (_orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        _orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        _orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }
                    if (_frmScreen2 != null && IsFormOpen("frmScreen2"))
                    {
                        _frmScreen2.LoadTicketOrderToPrint(resOrder.OrderItem.tickets);
                    }

                    // Thanh toán tiền mặt
                    if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                    {
                        this.Invoke(new Action(() =>
                        {
                            //Load bước 2
                            ucStepOne.Dispose();
                            LoadStepTwoTM(resOrder.OrderItem.tickets, true);
                        }));
                    }
                    else if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                    {

                        this.Invoke(new Action(() =>
                        {
                            //Load bước 2
                            LoadStepTwo();
                        }));
                        QuayVeMoMoOrderInput objMoMoOrder = new QuayVeMoMoOrderInput();
                        objMoMoOrder.orderId = OrderId;
                        objMoMoOrder.amount = resOrder.OrderItem.amountPaid;
                        objMoMoOrder.orderInfo = string.Format("Thanh toan yeu cau {0} so tien {1}", objMoMoOrder.orderId, objMoMoOrder.amount);
                        objMoMoOrder.lang = "vi";

                        QuayVeMoMoOrderOutput resMoMo = QuayVeBll.RequestMoMoPayment(objMoMoOrder);
                        // Unlike the other confirm handler, this failure path returns without
                        // restoring or refocusing the main form.
                        if (resMoMo == null || resMoMo.resultCode != 0)
                        {
                            this.Invoke(new Action(() =>
                            {
                                string strMsg = string.Format("Không gửi yêu cầu thanh toán MoMo {0} thành công", OrderId);
                                if (resMoMo != null && resMoMo.resultCode != 0)
                                {
                                    strMsg = "Lỗi: " + resMoMo.message;
                                }
                                MessageBox.Show(strMsg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }));

                            return;
                        }
                        //Window ngân hàng
                        string momoQRUrl = string.IsNullOrEmpty(resMoMo.qrCodeUrl) ? string.Empty : resMoMo.qrCodeUrl;
                        InitScreenThanhToanCK(momoQRUrl);
                        // Runs the same one-second poll with a 1000-attempt limit, and on success
                        // also shows an information box with input.orderId. That box is modal
                        // inside Invoke, so the poll thread waits until the operator dismisses it.
                        // Only then does the QR form close and the loop end.
                        Task.Run(() =>
                        {
                            for (var i = 0; i < 1000; i++)
                            {
                                QuayVeListTicketInput input = new QuayVeListTicketInput
                                {
                                    ticketId = 0,
                                    orderId = OrderId,
                                    username = GlobalData._LoginData.data.user.userName
                                };
                                QuayVeOrderOutput RptOrder = QuayVeBll.GetOrderByOrderId(input);
                                if (RptOrder != null && RptOrder.isOK > 0 && RptOrder.OrderItem != null && RptOrder.OrderItem?.orderStatus > 0)
                                {
                                    _orderTicketItem.OrderStatus = RptOrder.OrderItem.tenStatus;
                                    this.Invoke(new Action(() =>
                                    {
                                        LoadTicketOrderToPrint(RptOrder.OrderItem.tickets);
                                        MessageBox.Show(string.Format("Thanh toán yêu câu {0} thành công!", input.orderId), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
                                        {
                                            _frmQR.Close();
                                        }
                                        ucStepTwo.lblOrderStatusText.Text = _orderTicketItem.OrderStatus;
                                        // Ends the loop the same way as the other handler: the
                                        // captured i is set inside the synchronous Invoke.
                                        i = 1000;
                                    }));
                                }
                                Thread.Sleep(1000);
                            }
                        });
                    }
                }
                else
                {
                    // Reached whenever XacNhanThanhToan returned 0, after any warning of its own.
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Không xác nhận thanh toán thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Closes the CCCD dialog, checked by the open form name "frmPrintCCCD3", and the second
        /// cash dialog, then restores and focuses this form. The work is queued with BeginInvoke,
        /// so the caller is not blocked.
        /// </summary>
        private void _frmConfirmCCCD_OnCloseForm(object sender, string CCCD)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (_frmConfirmCCCD != null && IsFormOpen("frmPrintCCCD3"))
                {
                    _frmConfirmCCCD.Close();
                }
                if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                {
                    _frmConfirm2.Close();
                }
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
                this.Activate();
                this.Focus();
            }));
        }
    }
}
