/*
 * Runs the counter screen for selling single-journey tickets. On load it creates one shared
 * `_orderTicketItem` with default payment and pricing choices. It builds the step-one entry
 * control, the left and header panels, then copies lines, zones and categories from the business
 * layer into `GlobalData` and presets the departure station. Step one wires its controls to this
 * form's handlers. `LoadStepTwo` or `LoadStepTwoTM` then disposes the step-one and left-panel
 * controls and shows the order summary. `_orderTicketItem` must exist before any Load method runs,
 * because each one reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.LineDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using IxroVio.Properties;
using System.Drawing.Printing;
using System.Text.Json;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        private Form currentChildForm;
        public bool _bNFCPrint = false;
        /// <summary>
        /// Filled once in the constructor from `Screen.AllScreens`, so it holds the monitors
        /// present when the form was created.
        /// </summary>
        Screen[] screens;
        /// <summary>
        /// Cash-payment confirm dialog for single-journey tickets; the second field is a
        /// read-only copy of it shown on the second (customer) screen.
        /// </summary>
        private frmThanhToanTM? _frmConfirm; // vé lượt
        private frmThanhToanTM? _frmConfirm2; // bản hiển thị trên màn hình 2
        private frmPrintCCCD3 _frmConfirmCCCD;
        private frmPrintCCCD3 _frmConfirmCCCD2;
        private frmThanhToanNFC? _frmconfirmNFC;
        private frmThanhToanQR? _frmQR;
        private frmScreen2 _frmScreen2;
        private int CaBanVeId;

        private System.ComponentModel.IContainer components;
        private Panel pLuotHeader;
        private Panel pBody;
        private Panel pBodyLeft;
        private Panel pBodyCenter;

        /// <summary>
        /// Keeps the passed second-screen form for later use; `InitializeComponent` runs first so
        /// the designer panels exist before any step control is added to them.
        /// </summary>
        public frmBanVeLuots(frmScreen2 frm2)
        {
            InitializeComponent();
            screens = Screen.AllScreens;
            _frmScreen2 = frm2;
        }

        private DateTime _lastKeyDown = new DateTime(2000, 1, 1);

        int buttonWidth = 80;
        int buttonHeight = 40;
        int margin = 10; // Khoảng cách giữa các nút
        List<CategoryType> currLstCatogryTypes;
        CategoryType currCategoryType;
        List<ProductType?> currLstProductTypes; //list loại vé
        List<Station> currListSation;
        List<QuayVeZone> currListZone;
        List<Line> currListLine;
        List<long> currListPrices;
        #region vé theo thời gian bán từng lượt
        /// <summary>
        /// Order state shared by every step: created in the load handler, filled by step one's
        /// handlers and read back by `LoadStepTwo` and `LoadStepTwoTM` to build the summary.
        /// </summary>
        OrderTicketItem _orderTicketItem;
        /// <summary>
        /// Only one step control is shown in `pBodyCenter` at a time; each Load method clears the
        /// panel and creates a fresh instance.
        /// </summary>
        ucVeLuotStep1 ucStepOne = null;
        ucVeLuotStep2 ucStepTwo = null;
        ucVeLuotStep2TM ucStepTwoTM = null;
        ucPanelHeader ucPanelDau = null;
        ucPanelLeftLuots ucPanelTrai = null;

        /// <summary>
        /// Set to null by `LoadStepOne` and `LoadStepTwo` but not by `LoadStepTwoTM`.
        /// </summary>
        public List<QuayVeTicket> ListTicket;

        #endregion
        public frmPrintNFC _frmNFC;
        /// <summary>
        /// Builds the whole screen; any exception thrown in the steps below shows a message, is
        /// logged and closes the form.
        /// </summary>
        private void frmBanVeLuot_Load(object sender, EventArgs e)
        {
            try
            {
                // Starting defaults: cash payment, `KieuTinhTien` 0 (station lists built by
                // purchase mode in `LoadStepOne`) and route-based purchase.
                _orderTicketItem = new OrderTicketItem();
                _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;
                _orderTicketItem.KieuTinhTien = 0;
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_TUYEN;
                _orderTicketItem.IsKhachCKTKCongTy = false;

                // Must follow the order creation above, since `LoadStepOne` reads `KieuTinhTien`
                // and `HinhThucMua` from `_orderTicketItem`.
                LoadStepOne();
                LoadPanelLeft();
                LoadPanelHeader();

                // Assigning a List copies only the reference, so this field and
                // `GlobalData.ListGaTuyen2A` are the same list.
                currListSation = GlobalData.ListGaTuyen2A;
                
                var lines = DanhMucBll.GetAllLines();
                // On a null or empty result `GlobalData.ListTuyen` keeps whatever it held before.
                if (lines != null && lines.lineEntities != null && lines.lineEntities.Any())
                {
                    GlobalData.ListTuyen = lines.lineEntities;
                }

                #region khởi tạo danh mục zone
                var zoneOutput = QuayVeBll.GetListZone();
                if (zoneOutput != null && zoneOutput.ZoneItems != null && zoneOutput.ZoneItems.Any())
                {
                    GlobalData.ListZone = zoneOutput.ZoneItems;
                }
                else
                {
                    // An empty zone list is an error only when `isOK` is zero or below. Otherwise
                    // loading goes on with the previous `GlobalData.ListZone`. The return leaves
                    // the form open with step one shown but no category buttons.
                    if (zoneOutput.isOK <= 0)
                    {
                        MessageBox.Show("Lỗi: " + zoneOutput.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                #endregion

                var output = DanhMucBll.GetAllCategoryType();

                // Category and purchase-mode buttons are built only when categories came back. An
                // empty but successful result skips them silently and still reaches the station
                // preset below.
                if (output != null && output.Items != null && output.Items.Any())
                {
                    InitButtonCategory(output);

                    if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                    {
                        InitButtonZone();
                    }
                    else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                    {
                        InitButtonGa();
                    }
                    else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                    {
                        InitButtonTuyen();
                    }
                    InitOrderTicketData();
                }
                else
                {
                    // A failed or null result stops loading here, so the departure station is not
                    // preset and focus is not moved.
                    if (output == null || !output.successed)
                    {
                        MessageBox.Show("Lỗi: " + output?.errorMessage, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }


                if (currListSation != null && currListSation.Any())
                {
                    // Matches the configured station ID. When none matches, `GaDiItem` is left as
                    // it was.
                    var ga = currListSation.Where(m => m.id == GlobalData._setting.StationID).FirstOrDefault();
                    if (ga != null)
                    {
                        _orderTicketItem.GaDiItem = ga;
                    }
                }

                // Puts keyboard input straight into the cash-received box once loading succeeds.
                ucStepOne.txtNhanTienMat.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi: load bán vé lượt " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                this.Close();
            }
        }

        /// <summary>
        /// Rebuilds the entry step from scratch, attaching all handlers to the new instance. It
        /// also picks how the station list is filled from the current order settings.
        /// </summary>
        public void LoadStepOne()
        {

            // Drops tickets from a previous order so they cannot be reused by the new one.
            ListTicket = null;
            // Clearing removes the old step control from the panel without disposing it.
            pBodyCenter.Controls.Clear();

            ucStepOne = new ucVeLuotStep1(this);
            ucStepOne.Dock = DockStyle.Fill;

            ucStepOne.rdPhuongThucTM.CheckedChanged += RadioButtonPhuongThucTT_CheckedChanged;
            ucStepOne.rdPhuongThucCK.CheckedChanged += RadioButtonPhuongThucTT_CheckedChanged;
            ucStepOne.txtSoBanIn.TextChanged += txtSoBanIn_TextChanged;
            ucStepOne.txtTicketPrice.TextChanged += txtTicketPrice_TextChanged;
            ucStepOne.btnXacNhan.Click += BtnXacNhan_Click;
            ucStepOne.lblCategoryText.Text = "Vé thời gian";
            ucStepOne.btnXacNhan.Enabled = false;
            ucStepOne.btnXacNhanCCCD.Enabled = true;
            ucStepOne.btnXacNhanCCCD.Click += BtnXacNhanCCCD_Click;
            ucStepOne.txtNhanTienMat.TextChanged += TxtNhanTienMat_TextChanged;
            ucStepOne.grpDanhSachGaLenXuong.Resize += grpDanhSachGaLenXuong_Resize;
            ucStepOne.chkKhachCKTKCongTy.CheckedChanged += ChkKhachCKTKCongTy_CheckedChanged;
            ucStepOne.txtSoBanIn.Enabled = false;

            #region cấu hình style button
            ucStepOne.chkKhachCKTKCongTy.FlatStyle = FlatStyle.Flat;
            ucStepOne.chkKhachCKTKCongTy.FlatAppearance.BorderSize = 2;
            ucStepOne.chkKhachCKTKCongTy.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.chkKhachCKTKCongTy.BackColor = Color.White;
            ucStepOne.chkKhachCKTKCongTy.ForeColor = Color.Black;
            // The same handler is also attached to `CheckedChanged`, so a click runs it twice. It
            // only copies `Checked`, so the repeat has no further effect.
            ucStepOne.chkKhachCKTKCongTy.Click += ChkKhachCKTKCongTy_CheckedChanged;

            ucStepOne.btnXacNhan.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXacNhan.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXacNhan.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXacNhan.BackColor = Color.White;
            ucStepOne.btnXacNhan.ForeColor = Color.Black;
            // The plain confirm button is hidden; confirmation goes through the CCCD and NFC
            // buttons below.
            ucStepOne.btnXacNhan.Visible = false;


            ucStepOne.btnXacNhanCCCD.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXacNhanCCCD.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXacNhanCCCD.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXacNhanCCCD.BackColor = Color.White;
            ucStepOne.btnXacNhanCCCD.ForeColor = Color.Black;

            // Puts the NFC button in the horizontal slot of the hidden confirm button.
            ucStepOne.btnXuatVeNFC.Left = ucStepOne.btnXacNhan.Left;
            ucStepOne.btnXuatVeNFC.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXuatVeNFC.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXuatVeNFC.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXuatVeNFC.BackColor = Color.White;
            ucStepOne.btnXuatVeNFC.ForeColor = Color.Black;
            ucStepOne.btnXuatVeNFC.Click += BtnXacNhanNFC_Click;
            #endregion

            pBodyCenter.Controls.Add(ucStepOne);
            InitOrderTicketData();

            // With `KieuTinhTien` 0 the station list follows the purchase mode: zone, station pair
            // or route. Any other value lists stations by price, with no price given.
            if (_orderTicketItem.KieuTinhTien == 0)
            {
                if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                {
                    InitDanhSachGaLenXuongByZone();
                }
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                {
                    InitDanhSachGaLenXuongByGaDiDen();
                }
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN)
                {
                    InitDanhSachGaLenXuongByTuyen();
                }
            }
            else
            {
                InitDanhSachGaLenXuongByPrice(null);
            }
        }

        /// <summary>
        /// Copies the checkbox state onto the order so later steps see it.
        /// </summary>
        private void ChkKhachCKTKCongTy_CheckedChanged(object? sender, EventArgs e)
        {
            _orderTicketItem.IsKhachCKTKCongTy = ucStepOne.chkKhachCKTKCongTy.Checked;
        }

        /// <summary>
        /// Switches to the summary step. It disposes the left panel, its user control and step one,
        /// then shows the order fields. Tickets come from the database or from the passed list.
        /// </summary>
        public void LoadStepTwo(List<QuayVeTicket> tickets = null, bool bIsXuatVe = false)
        {
            #region hủy và xóa control cũ
            if (ucPanelTrai != null)
            {
                ucPanelTrai.Visible = false;
                ucPanelTrai.Dispose();
                ucPanelTrai = null;
            }
            if (pBodyLeft != null)
            {
                pBodyLeft.Visible = false;
                pBodyLeft.Dispose();
                // The field is set to null after disposal, so the left column no longer exists for
                // this form.
                pBodyLeft = null;
            }
            if (ucStepOne != null)
            {
                ucStepOne.Visible = false;
                ucStepOne.Dispose();
                ucStepOne = null;
            }
            #endregion
            ListTicket = null;
            pBodyCenter.Controls.Clear();

            ucStepTwo = new ucVeLuotStep2(this);
            ucStepTwo.Dock = DockStyle.Fill;
            ucStepTwo.AutoScroll = true;

            #region khởi tạo button
            ucStepTwo.btnOrderSearch.Click += btnOrderSearch_Click;
            ucStepTwo.btnQuayLai.Click += BtnQuayLai_Click;
            ucStepTwo.btnPrint.Click += btnPrint_Click;
            ucStepTwo.btnPrint.Enabled = false;
            ucStepTwo.btnOrderSearch.Visible = true;
            ucStepTwo.btnPrint.Visible = false;
            ucStepTwo.btnPrintNFC.Visible = false;

            ucStepTwo.btnPrint.FlatStyle = FlatStyle.Flat;
            ucStepTwo.btnPrint.FlatAppearance.BorderSize = 2;
            ucStepTwo.btnPrint.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwo.btnPrint.BackColor = Color.White;
            ucStepTwo.btnPrint.ForeColor = Color.Black;

            ucStepTwo.btnPrint.Enabled = false;

            ucStepTwo.btnPrintNFC.FlatStyle = FlatStyle.Flat;
            ucStepTwo.btnPrintNFC.FlatAppearance.BorderSize = 2;
            ucStepTwo.btnPrintNFC.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwo.btnPrintNFC.BackColor = Color.White;
            ucStepTwo.btnPrintNFC.ForeColor = Color.Black;
            ucStepTwo.btnPrintNFC.Enabled = false;
            ucStepTwo.btnPrintNFC.Click += BtnPrintNFC_Click;

            ucStepTwo.btnOrderSearch.FlatStyle = FlatStyle.Flat;
            ucStepTwo.btnOrderSearch.FlatAppearance.BorderSize = 2;
            ucStepTwo.btnOrderSearch.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwo.btnOrderSearch.BackColor = Color.White;
            ucStepTwo.btnOrderSearch.ForeColor = Color.Black;
            #endregion

            pBodyCenter.Controls.Add(ucStepTwo);

            ucStepTwo.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwo.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;

            ucStepTwo.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwo.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwo.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwo.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;

            var tenGa = ConvertTenGaByListStation(_orderTicketItem.listStations);
            // A non-empty name built from `listStations` replaces the destination label set on the
            // line above.
            ucStepTwo.lblGaDenText.Text = string.IsNullOrEmpty(tenGa) ? ucStepTwo.lblGaDenText.Text : tenGa;

            // Total = unit price × copies. For example, `Money` 15000 and `SoBanIn` 2 give 30000,
            // shown as "30.000" with vi-VN grouping. A null `Money` makes the comparison false, so
            // "0" is shown.
            if (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1)
            {
                ucStepTwo.lblAmountPaid.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN"));
            }
            else
            {
                ucStepTwo.lblAmountPaid.Text = "0";
            }
            // Zero copies shows "0", and a negative count shows "1".
            ucStepTwo.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";

            // Without `bIsXuatVe` the order is reloaded by `OrderId.Value`, so `OrderId` must be
            // set. Otherwise the passed tickets are prepared for printing.
            if (!bIsXuatVe)
            {
                LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value);
            }
            else
            {
                LoadTicketOrderToPrint(tickets, bIsXuatVe);
            }
        }
        /// <summary>
        /// Same flow as `LoadStepTwo` but with the `ucVeLuotStep2TM` control. It applies no button
        /// styling and leaves `ListTicket` untouched.
        /// </summary>
        public void LoadStepTwoTM(List<QuayVeTicket> tickets = null, bool bIsXuatVe = false)
        {
            #region hủy và xóa control cũ
            if (ucPanelTrai != null)
            {
                ucPanelTrai.Visible = false;
                ucPanelTrai.Dispose();
                ucPanelTrai = null;
            }

            if (pBodyLeft != null)
            {
                pBodyLeft.Visible = false;
                pBodyLeft.Dispose();
                pBodyLeft = null;
            }

            if (ucStepOne != null)
            {
                ucStepOne.Visible = false;
                ucStepOne.Dispose();
                ucStepOne = null;
            }
            #endregion
            // Unlike `LoadStepTwo`, `ListTicket` is not reset before the new control is added.
            pBodyCenter.Controls.Clear();

            ucStepTwoTM = new ucVeLuotStep2TM(this);
            ucStepTwoTM.Dock = DockStyle.Fill;
            ucStepTwoTM.AutoScroll = true;

            #region khởi tạo button
            ucStepTwoTM.btnOrderSearch.Click += btnOrderSearch_Click;
            ucStepTwoTM.btnQuayLai.Click += BtnQuayLai_Click;
            ucStepTwoTM.btnPrint.Click += btnPrint_Click;
            ucStepTwoTM.btnPrint.Enabled = false;
            ucStepTwoTM.btnPrintNFC.Enabled = false;
            ucStepTwoTM.btnPrintNFC.Click += BtnPrintNFC_Click;
            ucStepTwoTM.btnPrint.Visible = false;
            ucStepTwoTM.btnPrintNFC.Visible = false;
            ucStepTwoTM.btnOrderSearch.Visible = true;
            #endregion
            pBodyCenter.Controls.Add(ucStepTwoTM);

            ucStepTwoTM.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwoTM.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;

            ucStepTwoTM.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwoTM.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwoTM.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwoTM.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;

            var tenGa = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwoTM.lblGaDenText.Text = string.IsNullOrEmpty(tenGa) ? ucStepTwoTM.lblGaDenText.Text : tenGa;


            if (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1)
            {
                ucStepTwoTM.lblAmountPaid.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN"));
            }
            else
            {
                ucStepTwoTM.lblAmountPaid.Text = "0";
            }

            ucStepTwoTM.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";

            if (!bIsXuatVe)
            {
                LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value);
            }
            else
            {
                LoadTicketOrderToPrint(tickets, bIsXuatVe);
            }
        }

        public void LoadPanelHeader()
        {
            // Replaces any existing header control; the old one is removed from the panel, not
            // disposed.
            this.pLuotHeader.Controls.Clear();

            ucPanelDau = new ucPanelHeader(this);
            ucPanelDau.Dock = DockStyle.Fill;
            this.pLuotHeader.Controls.Add(ucPanelDau);
        }

        /// <summary>
        /// Builds the left panel with one row of three purchase-mode radio buttons: route, zone and
        /// station. Each button's left edge is derived from the measured width of the previous
        /// label.
        /// </summary>
        public void LoadPanelLeft()
        {
            pBodyLeft.Controls.Clear();
            ucPanelTrai = new ucPanelLeftLuots(this);
            ucPanelTrai.Dock = DockStyle.Fill;
            // Removes any children already in the group so only the three buttons built here
            // remain.
            ucPanelTrai.grpChonMuaTheo.Controls.Clear();

            #region cái này set giao diện = mẫu
            RadioButton rdTuyen = new RadioButton();
            rdTuyen.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            rdTuyen.AutoSize = true;
            rdTuyen.Text = "Tuyến";
            rdTuyen.Top = 25;
            rdTuyen.Left = 10;
            // Checked is set before the `CheckedChanged` handler is attached, so this first
            // selection does not run `RdTuyen_CheckedChanged`.
            rdTuyen.Checked = true;
            rdTuyen.UseCompatibleTextRendering = true;
            rdTuyen.CheckedChanged += RdTuyen_CheckedChanged;

            Size textSize1 = TextRenderer.MeasureText(rdTuyen.Text, rdTuyen.Font);
            ucPanelTrai.grpChonMuaTheo.Controls.Add(rdTuyen);

            RadioButton rdZone = new RadioButton();
            rdZone.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // Unlike the other two buttons, Zone keeps a fixed size, so its measured text width
            // only feeds the next button's position.
            rdZone.AutoSize = false;
            rdZone.Text = "Zone";
            rdZone.Top = 25;
            // Left edge = previous left + measured text width + 20 px gap. For example, a 40 px
            // label at left 10 puts Zone at 70.
            rdZone.Left = rdTuyen.Left + textSize1.Width + 20;
            rdZone.Checked = false;
            rdZone.UseCompatibleTextRendering = true;
            rdZone.CheckedChanged += RdZone_CheckedChanged;

            Size textSize2 = TextRenderer.MeasureText(rdZone.Text, rdZone.Font);
            ucPanelTrai.grpChonMuaTheo.Controls.Add(rdZone);

            RadioButton rdGa = new RadioButton();
            rdGa.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            rdGa.AutoSize = true;
            rdGa.Text = "Ga";
            rdGa.Top = 25;
            // Station is placed after Zone using Zone's measured text width plus the same 20 px
            // gap.
            rdGa.Left = rdZone.Left + textSize2.Width + 20;
            rdGa.Checked = false;
            rdGa.UseCompatibleTextRendering = true;
            rdGa.CheckedChanged += RdGa_CheckedChanged;
            ucPanelTrai.grpChonMuaTheo.Controls.Add(rdGa);
            #endregion

            this.pBodyLeft.Controls.Add(ucPanelTrai);
        }
        private int NFCHienThi;
    }
}
