/*
 * Runs a two-step ticket sale. Step one gathers a 12-digit CCCD, a MaVeNFC code, a category, a
 * product type, origin and destination lines (or zones or stations) and a validity range; step two
 * shows the resulting order as ticket cards. Every choice lives in the one shared
 * _orderTicketItem: the button handlers write to it and InitOrderTicketData partly resets it.
 * HinhThucMua picks which button grid and station list are built, and KieuTinhTien chooses between
 * that list and a price-based one. Confirming checks the user's CaBanVe record, posts the order
 * through QuayVeBll.XacNhanXuatVe, reads it back and, for cash, swaps step one for the printable
 * step, while a raw-input scanner set up at the end of Load can fill the CCCD box.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Entities;
using SelviDex.QuayVe;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace IxroVio
{
    public partial class frmBanVeChuyenDoi : Form
    {
        private Form currentChildForm;
        /// <summary>
        /// Second-screen form passed in by the constructor; after a confirmed order it is given the
        /// tickets, but only while a form named frmScreen2 is open.
        /// </summary>
        private frmScreen2 _frmScreen2 = null;
        /// <summary>
        /// Array of displays taken once in the constructor; it is not refreshed afterwards.
        /// </summary>
        private Screen[] screens;
        /// <summary>
        /// Categories from the last InitButtonCategory call; the same objects sit in the Tag of
        /// each category button.
        /// </summary>
        private List<CategoryType> currLstCatogryTypes;
        private CategoryType currCategoryType;
        /// <summary>
        /// Product types from the last non-empty GetProductTypesByLoaiVe(1) reply; an empty reply
        /// leaves this and the chosen ProductTypeItem as they were.
        /// </summary>
        private List<ProductType> currLstProductTypes;
        /// <summary>
        /// Station lists taken from GlobalData in Load. InitButtonGa refreshes the first, and
        /// ConvertTenGaByListStation searches both, so both must be non-null before a step-two
        /// screen is shown.
        /// </summary>
        private List<Station> currStationTuyen2A;
        private List<Station> currStationTuyen31;
        /// <summary>
        /// Zone and line lists last used to build the zone and line grids; the grid loops
        /// themselves index GlobalData directly, so these hold the same list references.
        /// </summary>
        private List<SelviDex.Dto.QuayVeSettingDto.QuayVeZone> currListZone;
        private List<SelviDex.Entities.Line> currListLine;
        private List<long> currListPrices;
        /// <summary>
        /// Single mutable order record shared by every handler here: selections, payment method,
        /// money, copies, order id, status and station list. Load creates it and the handlers only
        /// change its members, so each click reads what earlier clicks wrote.
        /// </summary>
        private SelviDex.Dto.StationDto.OrderTicketItem _orderTicketItem;
        /// <summary>
        /// Current step-one control; LoadStepOne replaces it, and every handler that reads the CCCD
        /// box, MaVeNFC box, date pickers or station group goes through this field.
        /// </summary>
        private ucVeLuotStep1ChuyenDoi ucStepOne;
        /// <summary>
        /// Step-two controls: ucStepTwo is used for non-cash payment and ucStepTwoTM for cash. Both
        /// card builders write into whichever one matches PaymentMethod, so that one must already
        /// exist when they run.
        /// </summary>
        private ucVeLuotStep2 ucStepTwo;
        private ucVeLuotStep2TM ucStepTwoTM;
        /// <summary>
        /// Header control holding the category buttons and product-type radio buttons; it must
        /// exist before InitButtonCategory runs.
        /// </summary>
        private ucPanelHeader ucPanelDau;
        /// <summary>
        /// Left panel control holding the origin grid (grpGaDi), the destination grid (grpGaDen)
        /// and the purchase-mode group.
        /// </summary>
        private ucPanelLeftLuots ucPanelTrai;
        /// <summary>
        /// Right panel control; the form's resize handler adjusts it only when this field is set.
        /// </summary>
        private ucPanelRight ucPanelPhai;
        /// <summary>
        /// Used by InitButtonCategory: button n sits at n * buttonWidth + margin, so with 80 and 10
        /// the third button (n = 2) starts at x = 170, and neighbouring buttons touch because the
        /// margin is added once, not per gap.
        /// </summary>
        private int buttonWidth = 80; // Chiều rộng của mỗi button
        private int buttonHeight = 40; // Chiều cao của mỗi button
        private int margin = 10; // Khoảng cách giữa các button
        /// <summary>
        /// Tickets last laid out as cards; btnPrint_Click prints exactly this list. LoadStepOne and
        /// LoadStepTwo set it to null, and the two card builders fill it only when they have
        /// tickets to draw.
        /// </summary>
        private List<SelviDex.Dto.QuayVeSettingDto.QuayVeTicket> ListTicket = null;
        /// <summary>
        /// Raw-input reader created at the end of a successful Load; while it is set, WndProc hands
        /// it WM_INPUT messages and its ScannerRead event can fill the CCCD box.
        /// </summary>
        private RawInputHandler _rawInput;
        public string _lastCCCD = string.Empty;
        public DateTime _lastCCCDTime = DateTime.MinValue;
        /// <summary>
        /// Time of the last key that ProcessCmdKey let through; it starts far in the past, so the
        /// first key press is never taken for a repeat.
        /// </summary>
        public DateTime _lastKeyDown = new DateTime(2000, 1, 1);

        /// <summary>
        /// Builds the designer layout and keeps the second-screen form; panels and data are loaded
        /// later, in Load, once the window handle exists.
        /// </summary>
        public frmBanVeChuyenDoi(frmScreen2 frm2)
        {
            InitializeComponent();
            screens = Screen.AllScreens;
            _frmScreen2 = frm2;
        }

        private void frmBanVeChuyenDoi_Load(object sender, EventArgs e)
        {
            // Any exception in the steps below shows a message, is logged and closes the form, so
            // a half-built screen is not left open.
            try
            {
                // Fresh order state: cash payment, KieuTinhTien 0 and zone mode. LoadStepOne reads
                // these at once, and with zone mode and no zone picked its station list comes out
                // empty.
                _orderTicketItem = new SelviDex.Dto.StationDto.OrderTicketItem();
                _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;

                // KieuTinhTien 0 makes LoadStepOne build the station list from the chosen
                // stations, zones or lines; any other value switches it to the price-based list.
                _orderTicketItem.KieuTinhTien = 0;
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_ZONE;

                // Order matters: LoadStepOne creates ucStepOne, LoadPanelLeft creates ucPanelTrai
                // and LoadPanelHeader creates ucPanelDau, and InitButtonCategory, InitButtonTuyen
                // and the station builders all write into those controls. Called the other way
                // round, they would throw and Load would close the form.
                LoadStepOne();
                LoadPanelLeft();
                LoadPanelRight();
                LoadPanelHeader();

                // The line-based builder reads GlobalData directly, while
                // ConvertTenGaByListStation and the station-range builder read these fields.
                currStationTuyen2A = GlobalData.ListGaTuyen2A;
                currStationTuyen31 = GlobalData.ListGaTuyen31;

                // The line list is replaced only when the service returns at least one line;
                // otherwise GlobalData.ListTuyen keeps its earlier value and InitButtonTuyen uses
                // that.
                var lnLines = DanhMucBll.GetAllLines();
                if (lnLines != null && lnLines.lineEntities != null && lnLines.lineEntities.Any()) GlobalData.ListTuyen = lnLines.lineEntities;
                // Zones are fetched on every load, and a non-empty reply replaces
                // GlobalData.ListZone.
                var lstZones = QuayVeBll.GetListZone();
                if (lstZones != null && lstZones.ZoneItems != null && lstZones.ZoneItems.Any())
                {
                    GlobalData.ListZone = lstZones.ZoneItems;
                }
                else
                {
                    // Reached when no zones came back. The form stops loading only if the service
                    // gave no reply or reported a failure (isOK <= 0). An empty but successful
                    // reply carries on with the current GlobalData.ListZone.
                    if (lstZones == null || lstZones.isOK <= 0)
                    {
                        MessageBox.Show("Lỗi: " + lstZones?.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }


                // Categories drive the header buttons; product types are fetched inside
                // InitButtonCategory.
                var lstCatogryType = SelviDex.Business.DanhMucBll.GetAllCategoryType();

                // This overrides the value set earlier, so on load the purchase mode is always
                // THEO_TUYEN and only the line buttons (InitButtonTuyen) are built. The THEO_ZONE
                // and THEO_GA branches below are reached only if this line changes.
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_TUYEN;
                if (lstCatogryType != null && lstCatogryType.Items != null && lstCatogryType.Items.Any())
                {
                    // Builds the category buttons and product-type radio buttons, and stores the
                    // first category and a default product type in _orderTicketItem.
                    InitButtonCategory(lstCatogryType);

                    // THEO_ZONE builds zone buttons, THEO_GA builds station buttons, and THEO_TUYEN
                    // builds line buttons.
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

                    // Runs after the grids have set their selections: copies back to 1, order id
                    // to 0, status to empty and both validity times to now.
                    InitOrderTicketData();
                }
                else
                {
                    // A failed category call (no reply or not successed) stops loading; an empty
                    // but successful category list still goes on to register the scanner.
                    if (lstCatogryType == null || !lstCatogryType.successed)
                    {
                        MessageBox.Show("Lỗi: " + lstCatogryType?.errorMessage, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                // Scanner hookup comes last, so an early return or an exception above leaves
                // _rawInput null and WndProc ignores WM_INPUT. this.Handle is usable here because
                // Load runs after the window is created.
                _rawInput = new RawInputHandler(this.Handle);
                _rawInput.ScannerRead += RawInput_ScannerRead;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi: load bán vé lượt " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                this.Close();
            }
        }

        /// <summary>
        /// Replaces the centre panel's content with a new step-one control, wires its events, sets
        /// default dates and rebuilds the station list. Called from Load and from step two's back
        /// button, so it also clears ListTicket to keep a later print from using an older order's
        /// tickets.
        /// </summary>
        public void LoadStepOne()
        {
            ListTicket = null;
            // Clearing takes the previous step control out of the panel; the handlers below are
            // attached to the new instance only.
            pBodyCenter.Controls.Clear();
            ucStepOne = new ucVeLuotStep1ChuyenDoi(this);
            ucStepOne.Dock = DockStyle.Fill;
            ucStepOne.txtCCCD.KeyDown += this.TxtCCCD_KeyDown;
            ucStepOne.txtCCCD.Validating += this.TxtCCCD_Validating;
            ucStepOne.btnXacNhan.Click += BtnXacNhan_Click;
            ucStepOne.grpDanhSachGaLenXuong.Resize += grpDanhSachGaLenXuong_Resize;
            pBodyCenter.Controls.Add(ucStepOne);

            // Default validity runs from today at midnight to one month later minus a day. From
            // day 15 the end is day 14 of the next month; from day 31 followed by a 30-day month,
            // AddMonths clamps to day 30, so the end is day 29.
            DateTime t_now = DateTime.Now;
            DateTime t_start = new DateTime(t_now.Year, t_now.Month, t_now.Day);
            ucStepOne.ucNgayHieuLuc.SelectedDate = t_start;
            DateTime t_end = t_start.AddMonths(1).AddDays(-1);
            ucStepOne.ucNgayHetHieuLuc.SelectedDate = t_end;
            // Focus goes to the CCCD box, so typing or the scanner feeds it straight away.
            ucStepOne.txtCCCD.Focus();
            ucStepOne.btnQuetCCCD.Click += BtnQuetCCCD_Click;
            // The order fields are reset before the station list is built, so the previous order's
            // id and status do not carry into the new step one.
            InitOrderTicketData();
            // With KieuTinhTien 0 the list follows the mode: zone union, station range or line
            // stations. Otherwise InitDanhSachGaLenXuongByPrice(null) asks the service, which
            // needs GaDiItem, CategoryItem and ProductTypeItem to be set.
            if (_orderTicketItem.KieuTinhTien == 0)
            {
                if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE) InitDanhSachGaLenXuongByZone();
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA) InitDanhSachGaLenXuongByGaDiDen();
                else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_TUYEN) InitDanhSachGaLenXuongByTuyen();
            }
            else
            {
                InitDanhSachGaLenXuongByPrice(null);
            }

        }

        /// <summary>
        /// Opens the CCCD dialog and, on OK, copies its number into the order and the box, then
        /// looks up the passenger. Unlike the Enter and Validating paths, it stores the number in
        /// _orderTicketItem.CCCD and fills only name and birth date.
        /// </summary>
        private void BtnQuetCCCD_Click(object sender, EventArgs e)
        {
            try
            {
                using frmPrintCCCD3 frmPrintCCCD3 = new frmPrintCCCD3();
                frmPrintCCCD3.ShowDialog();
                // Any dialog result other than OK leaves the box and the order untouched.
                if (frmPrintCCCD3.DialogResult == DialogResult.OK)
                {
                    _orderTicketItem.CCCD = frmPrintCCCD3._CCCD;
                    ucStepOne.txtCCCD.Text = _orderTicketItem.CCCD;
                    if (!string.IsNullOrEmpty(ucStepOne.txtCCCD.Text))
                    {
                        ucStepOne.txtCCCD.Text = ucStepOne.txtCCCD.Text.Trim();
                    }
                    long lCCCD;
                    // The lookup runs only for a 12-character value that parses as a long, such as
                    // 12 digits. Any other value stays in the box with no message here;
                    // BtnXacNhan_Click checks it again.
                    if (!string.IsNullOrEmpty(ucStepOne.txtCCCD.Text) && ucStepOne.txtCCCD.Text.Length == 12 && long.TryParse(ucStepOne.txtCCCD.Text, out lCCCD))
                    {
                        var userDbo = QuayVeBll.GetPassengerAccountByCCCD(new SelviDex.Dto.QuayVeSettingDto.PassengerAccountInput { CCCD = ucStepOne.txtCCCD.Text });
                        // A passenger counts as found only with a positive passengerId; each label
                        // keeps its current text when the reply's matching field is empty or null.
                        if (userDbo != null && userDbo.passengerId.HasValue && userDbo.passengerId > 0)
                        {
                            ucStepOne.lblHoTen.Text = !string.IsNullOrEmpty(userDbo.fullName) ? userDbo.fullName : ucStepOne.lblHoTen.Text;
                            ucStepOne.lblNgaySinh.Text = userDbo.birthDate != null ? userDbo.birthDate.Value.ToString("dd/MM/yyyy") : ucStepOne.lblNgaySinh.Text;

                        }
                        else

                        {
                            MessageBox.Show(string.Format("CCCD {0} chưa được định danh. Vui lòng định danh trên Mobile app trước.", ucStepOne.txtCCCD.Text) , "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Runs when focus leaves the CCCD box. An empty box passes silently; other text is
        /// trimmed, checked for 12 digits and looked up. e.Cancel is not set, so focus moves on
        /// even after an error message.
        /// </summary>
        private void TxtCCCD_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                long lCCCD = 0;
                if (string.IsNullOrEmpty(ucStepOne.txtCCCD.Text))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(ucStepOne.txtCCCD.Text))
                {
                    ucStepOne.txtCCCD.Text = ucStepOne.txtCCCD.Text.Trim();
                }
                // After trimming, text such as "  0123  " becomes "0123", which fails the length
                // test and shows the format message without a lookup.
                if (string.IsNullOrEmpty(ucStepOne.txtCCCD.Text) || ucStepOne.txtCCCD.Text.Length != 12 || !long.TryParse(ucStepOne.txtCCCD.Text, out lCCCD))
                {

                    MessageBox.Show(string.Format("CCCD {0} không đúng định dạng. Vui lòng định danh trên Mobile app trước.", ucStepOne.txtCCCD.Text), "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The reply is read the same way as in the Enter handler: a positive passengerId
                // fills name, address and birth date, and anything else shows the not-identified
                // message.
                var userDbo = QuayVeBll.GetPassengerAccountByCCCD(new SelviDex.Dto.QuayVeSettingDto.PassengerAccountInput { CCCD = ucStepOne.txtCCCD.Text });
                if (userDbo != null && userDbo.passengerId.HasValue && userDbo.passengerId > 0)
                {
                    ucStepOne.lblHoTen.Text = !string.IsNullOrEmpty(userDbo.fullName) ? userDbo.fullName : ucStepOne.lblHoTen.Text;
                    ucStepOne.lblAddress.Text = !string.IsNullOrEmpty(userDbo.address) ? userDbo.address : ucStepOne.lblAddress.Text;
                    ucStepOne.lblNgaySinh.Text = userDbo.birthDate != null ? userDbo.birthDate.Value.ToString("dd/MM/yyyy") : ucStepOne.lblNgaySinh.Text;
                }
                else
                {
                    MessageBox.Show(string.Format("CCCD {0} chưa được định danh. Vui lòng định danh trên Mobile app trước.", ucStepOne.txtCCCD.Text), "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Enter or Tab runs the same trim, format check and passenger lookup as Validating; other
        /// keys pass through. A key that ProcessCmdKey dropped as a repeat never reaches this
        /// handler.
        /// </summary>
        private void TxtCCCD_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    if (!string.IsNullOrEmpty(ucStepOne.txtCCCD.Text))
                    {
                        ucStepOne.txtCCCD.Text = ucStepOne.txtCCCD.Text.Trim();
                    }
                    long lCCCD = 0;
                    // Eleven digits, thirteen digits or any letter fails here, shows the format
                    // message and skips the lookup.
                    if (string.IsNullOrEmpty(ucStepOne.txtCCCD.Text) || ucStepOne.txtCCCD.Text.Length != 12 || !long.TryParse(ucStepOne.txtCCCD.Text, out lCCCD))
                    {
                        MessageBox.Show(string.Format("CCCD {0} không đúng định dạng. Vui lòng định danh trên Mobile app trước.", ucStepOne.txtCCCD.Text), "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // On a match, name, address and birth date (as dd/MM/yyyy) are filled, each
                    // label keeping its old text when the reply's value is empty.
                    var userDbo = QuayVeBll.GetPassengerAccountByCCCD(new SelviDex.Dto.QuayVeSettingDto.PassengerAccountInput { CCCD = ucStepOne.txtCCCD.Text });
                    if (userDbo != null && userDbo.passengerId.HasValue && userDbo.passengerId > 0)
                    {
                        ucStepOne.lblHoTen.Text = !string.IsNullOrEmpty(userDbo.fullName) ? userDbo.fullName : ucStepOne.lblHoTen.Text;
                        ucStepOne.lblAddress.Text = !string.IsNullOrEmpty(userDbo.address) ? userDbo.address : ucStepOne.lblAddress.Text;
                        ucStepOne.lblNgaySinh.Text = userDbo.birthDate != null ? userDbo.birthDate.Value.ToString("dd/MM/yyyy") : ucStepOne.lblNgaySinh.Text;
                    }
                    else
                    {
                        MessageBox.Show(string.Format("CCCD {0} chưa được định danh. Vui lòng định danh trên Mobile app trước.", ucStepOne.txtCCCD.Text), "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Shows the non-cash second step for the order in _orderTicketItem: summary labels from
        /// the stored choices, then ticket cards fetched by order id. OrderId must have a value,
        /// because .Value is read at the end.
        /// </summary>
        public void LoadStepTwo(bool bIsXuatVe = false)
        {
            ListTicket = null;
            pBodyCenter.Controls.Clear();
            ucStepTwo = new ucVeLuotStep2(this);
            ucStepTwo.Dock = DockStyle.Fill;
            ucStepTwo.AutoScroll = true;
            // On this variant the print button starts disabled and hidden, though its click
            // handler is still attached.
            ucStepTwo.btnPrint.Enabled = false;
            ucStepTwo.btnOrderSearch.Click += new System.EventHandler(this.btnOrderSearch_Click);
            ucStepTwo.btnQuayLai.Click += new System.EventHandler(this.BtnQuayLai_Click);
            ucStepTwo.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            ucStepTwo.btnPrint.Visible = false;
            pBodyCenter.Controls.Add(ucStepTwo);

            ucStepTwo.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwo.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwo.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwo.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwo.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwo.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            // When the order carries a station list, the first-last names replace the destination
            // name in the label.
            var strGaDaiHan = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwo.lblGaDenText.Text = string.IsNullOrEmpty(strGaDaiHan) ? ucStepTwo.lblGaDenText.Text : strGaDaiHan;
            // The amount is money times copies in vi-VN grouping, so 20000 and 2 copies show
            // 40.000. Negative money or fewer than one copy shows 0.
            if (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1)
            {
                ucStepTwo.lblAmountPaid.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN"));
            }
            else
            {
                ucStepTwo.lblAmountPaid.Text = "0";
            }
            ucStepTwo.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";
            // An order id of 0 or less makes the card loader return without drawing.
            LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value);
        }
        /// <summary>
        /// Cash second step: the same summary labels as LoadStepTwo, then cards built from the
        /// tickets passed in rather than fetched again. BtnXacNhan_Click calls it with the tickets
        /// of the order it just read back.
        /// </summary>
        public void LoadStepTwoTM(List<SelviDex.Dto.QuayVeSettingDto.QuayVeTicket> tickets = null, bool bIsXuatVe = false)
        {
            // ListTicket is not cleared here; LoadTicketOrderToPrint replaces it when tickets are
            // given, otherwise the previous value stays.
            pBodyCenter.Controls.Clear();
            ucStepTwoTM = new ucVeLuotStep2TM(this);
            ucStepTwoTM.Dock = DockStyle.Fill;
            ucStepTwoTM.AutoScroll = true;
            ucStepTwoTM.btnOrderSearch.Click += new System.EventHandler(this.btnOrderSearch_Click);
            ucStepTwoTM.btnQuayLai.Click += new System.EventHandler(this.BtnQuayLai_Click);
            ucStepTwoTM.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            ucStepTwoTM.btnPrint.Enabled = false;
            pBodyCenter.Controls.Add(ucStepTwoTM);

            ucStepTwoTM.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwoTM.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwoTM.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwoTM.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwoTM.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwoTM.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            var strGaDaiHan = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwoTM.lblGaDenText.Text = string.IsNullOrEmpty(strGaDaiHan) ? ucStepTwoTM.lblGaDenText.Text : strGaDaiHan;

            // Same amount rule as the non-cash step: money times copies in vi-VN grouping, or 0.
            if (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1)
            {
                ucStepTwoTM.lblAmountPaid.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN"));
            }
            else
            {
                ucStepTwoTM.lblAmountPaid.Text = "0";
            }
            ucStepTwoTM.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";
            // Null or empty tickets leave the new card panel empty, because the loader returns
            // before drawing.
            LoadTicketOrderToPrint(tickets);
        }

        /// <summary>
        /// The header panel gets a new header control each time; its category and product-type
        /// groups are filled afterwards by InitButtonCategory.
        /// </summary>
        public void LoadPanelHeader()
        {
            pLuotHeader.Controls.Clear();
            ucPanelDau = new ucPanelHeader(this);
            ucPanelDau.Dock = DockStyle.Fill;
            pLuotHeader.Controls.Add(ucPanelDau);
        }
        /// <summary>
        /// The left panel is rebuilt with a purchase-mode group holding one checked radio button
        /// for lines.
        /// </summary>
        public void LoadPanelLeft()
        {
            pBodyLeft.Controls.Clear();
            ucPanelTrai = new ucPanelLeftLuots(this);
            ucPanelTrai.Dock = DockStyle.Fill;
            ucPanelTrai.grpChonMuaTheo.Controls.Clear();

            RadioButton radioButton = new RadioButton();
            // Thiết lập các thuộc tính của RadioButton
            radioButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            radioButton.AutoSize = true;
            radioButton.Text = "Tuyến";
            radioButton.Top = 25;
            radioButton.Left = 10;
            // Checked is set before CheckedChanged is attached, so building the panel does not
            // fire RdTuyen_CheckedChanged; Load builds the line grid itself.
            radioButton.Checked = true;
            radioButton.UseCompatibleTextRendering = true;
            radioButton.CheckedChanged += new EventHandler(RdTuyen_CheckedChanged);
            var s2 = TextRenderer.MeasureText(radioButton.Text, radioButton.Font);
            ucPanelTrai.grpChonMuaTheo.Controls.Add(radioButton);
            // Added only after its radio button is in place and before any origin or destination
            // grid is built into it.
            pBodyLeft.Controls.Add(ucPanelTrai);
        }
        /// <summary>
        /// The right panel is only emptied; no control is created here, so this method does not set
        /// ucPanelPhai.
        /// </summary>
        public void LoadPanelRight()
        {
            pnBodyRight.Controls.Clear();
        }

        /// <summary>
        /// Renders a ticket's Base64 payload as a 150-pixel Aztec image. The bytes are decoded,
        /// passed through Helper.EscapeChar, read as ISO-8859-1 text, encoded by ZXing with no
        /// margin and copied into a 32-bit bitmap. Invalid Base64 throws from
        /// Convert.FromBase64String; a failed pixel copy returns null.
        /// </summary>
        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            Bitmap bitmap = default;
            int size = 150; // pixels
            byte[] chunks = Convert.FromBase64String(qrCodeArrayByte);
            string hexEsString = BitConverter.ToString(chunks);
            List<byte> chunksDS = new List<byte>();
            SelviDex.QuayVe.reader.Helper.EscapeChar(chunks.ToList<byte>(), chunksDS);
            // ISO-8859-1 maps each byte 0 to 255 to the character with the same code, so every
            // escaped byte survives the trip into the string ZXing encodes.
            string textStringDS = Encoding.GetEncoding("ISO-8859-1").GetString(chunksDS.ToArray());
            var writer = new ZXing.BarcodeWriterPixelData
            {
                Format = BarcodeFormat.AZTEC,
                Options = new EncodingOptions
                {
                    Width = size,
                    Height = size,
                    Margin = 0,
                    PureBarcode = true
                }
            };

            // PureBarcode leaves the content text out of the image, and with margin 0 the output
            // is the symbol alone at the requested 150 by 150.
            var pixelData = writer.Write(textStringDS);

            // Convert ZXing.PixelData to Bitmap
            var bitmapData = new Bitmap(pixelData.Width, pixelData.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            var bitmapDataLock = bitmapData.LockBits(
                new Rectangle(0, 0, pixelData.Width, pixelData.Height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(pixelData.Pixels, 0, bitmapDataLock.Scan0, pixelData.Pixels.Length);
            }
            catch (Exception ex)
            {
                return bitmap;
            }
            finally
            {
                // UnlockBits runs whether or not the copy succeeded, so the bitmap is never left
                // locked.
                bitmapData.UnlockBits(bitmapDataLock);
            }

            return bitmapData;
        }

        /// <summary>
        /// Fetches the order's tickets from the service and lays them out as cards in the step-two
        /// panel that matches the payment method: four per row for cash, three otherwise.
        /// </summary>
        public void LoadTicketOrderFromDatatabse(long OrderId, bool IsXuatVe = false)
        {
            // A non-positive id returns before the panel is cleared, so any cards already shown
            // stay on screen.
            if (OrderId <= 0)
            {
                return;
            }
            SelviDex.Dto.QuayVeSettingDto.QuayVeListTicketInput ticketInput = new SelviDex.Dto.QuayVeSettingDto.QuayVeListTicketInput();
            ticketInput.orderId = OrderId;
            ticketInput.ticketId = 0;
            // Tickets are requested for the whole order (ticketId 0) under the logged-in user's
            // name.
            ticketInput.username = GlobalData._LoginData.data.user.userName;
            #region Loa vé
            int w_Item = 200;
            int h_Item = 220;
            int pad = 20;
            int PadColumn = 5;
            int cardsPerRow = 3;
            int Topic = 10;
            // Cash writes into ucStepTwoTM.pListTicket and other methods into ucStepTwo.pWebView;
            // the matching step control must exist or this clear throws.
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                cardsPerRow = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }

            #endregion
            var ticketResult = QuayVeBll.ListTicketByOrderId(ticketInput);
            // Only a successful, non-empty reply draws cards and replaces ListTicket; otherwise
            // the cleared panel stays empty.
            if (ticketResult.isOK > 0 && ticketResult.tickets != null && ticketResult.tickets.Any())
            {
                int sumWidth = 0;
                ListTicket = ticketResult.tickets;
                // Rows are the ceiling of tickets / cardsPerRow: 5 tickets at 4 per row give 5 / 4
                // = 1, plus 1 for the remainder, so 2 rows.
                int maxRow = ticketResult.tickets.Count() / cardsPerRow;//so dong
                maxRow = ticketResult.tickets.Count() % cardsPerRow == 0 ? maxRow : maxRow + 1;
                for (int i = 0; i < maxRow; i++)//i la dong, j la cot
                {
                    // Each card is 200 by 220; row i starts at y = i * 220 + 20 and column j at x
                    // = j * 200 + 10. Ticket index 4 in the cash layout lands in row 1, column 0,
                    // at (10, 240).
                    var y = i * h_Item + pad;
                    sumWidth += y > 0 ? h_Item : y;
                    for (int j = 0; j < cardsPerRow; j++)//j la cot
                    {
                        var index = (i * cardsPerRow + j);
                        // Cells past the last ticket in the final row are skipped, so that row can
                        // be short.
                        var ticket = index < ticketResult.tickets.Count() ? ticketResult.tickets[index] : null;
                        if (ticket != null)
                        {
                            var x0 = j * w_Item + Topic;
                            GroupBox groupBox = new GroupBox();
                            groupBox.Size = new Size(w_Item, h_Item);
                            groupBox.Location = new Point(x0, y);

                            #region
                            Label label1 = new Label();
                            // Centring uses the label's width before its text is set and before
                            // AutoSize resizes it, so the offset comes from that default width,
                            // not the text's.
                            int x_label1 = (groupBox.ClientSize.Width - label1.Width) / 2;
                            int y_label1 = Topic;
                            string strLable = @"Mã vé: " + ticket.ticketId;
                            // Suffix (B) marks a positive oldTicketId and (R) a positive inOut;
                            // when both are set, only (B) appears.
                            if (ticket.oldTicketId > 0)
                            {
                                strLable = strLable + @" (B)";
                            }
                            else if (ticket.inOut > 0)
                            {
                                strLable = strLable + @" (R)";
                            }
                            label1.Text = strLable;
                            label1.AutoSize = true;
                            label1.Location = new Point(x_label1, y_label1);
                            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label1);
                            #endregion

                            #region
                            int w_pictureBox = 150; // pixels
                            int h_pictureBox = 150; // pixels
                            PictureBox pictureBox = new PictureBox();
                            // The 150-pixel image box is centred by taking 150 from the card's
                            // client width and halving the rest, and sits 20 pixels from the top.
                            int x_pictureBox = (groupBox.ClientSize.Width - w_pictureBox) / 2;
                            int y_pictureBox = (2 * Topic);
                            pictureBox.Size = new Size(w_pictureBox, h_pictureBox);
                            pictureBox.Location = new Point(x_pictureBox, y_pictureBox);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            // The image is drawn only when qrCodeArrayByte is non-empty, but its
                            // content is qrCodeData, encoded by QRCoder at error-correction level
                            // Q with 5 pixels per module.
                            if (ticket.qrCodeArrayByte != null && ticket.qrCodeArrayByte.Any())
                            {
                                QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator();
                                QRCoder.QRCodeData qrCodeData = qrGenerator.CreateQrCode(ticket.qrCodeData, QRCoder.QRCodeGenerator.ECCLevel.Q);
                                QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);
                                Bitmap qrCodeImage = qrCode.GetGraphic(5);
                                pictureBox.Image = qrCodeImage;
                                pictureBox.Refresh();
                            }
                            groupBox.Controls.Add(pictureBox);
                            #endregion

                            #region
                            Label label2 = new Label();
                            label2.AutoSize = true;
                            int x_label2 = PadColumn;
                            int y_label2 = h_pictureBox + (2 * Topic) + 10;
                            // Product type 1 shows only the start date; any other type shows
                            // start-end. validFrom must have a value, and validUntil too for types
                            // other than 1, or .Value throws.
                            string strLable2 = ticket.productTypeId != 1 ? ticket.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticket.validUntil.Value.ToString("dd/MM/yyyy") : ticket.validFrom.Value.ToString("dd/MM/yyyy");
                            label2.Font = new Font("Segoe UI", 8);
                            label2.Text = strLable2;
                            label2.Location = new Point(x_label2, y_label2);
                            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label2);

                            // Null money shows "..."; otherwise vi-VN grouping plus " VNĐ", so
                            // 15000 reads 15.000 VNĐ.
                            string strValueMoney = !ticket.money.HasValue ? "..." : ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ";
                            Label label3 = new Label();
                            label3.AutoSize = true;
                            int x_label3 = PadColumn;
                            int y_label3 = y_label2 + (2 * Topic);
                            label3.Font = new Font("Segoe UI", 8);
                            label3.Location = new Point(x_label3, y_label3);
                            label3.Text = "Loại: " + ticket.productTypeName + "-" + strValueMoney;
                            label3.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label3);
                            #endregion
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                ucStepTwoTM.pListTicket.Controls.Add(groupBox);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(groupBox);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same card grid as LoadTicketOrderFromDatatabse, but for tickets already in hand and with
        /// an Aztec image built from each ticket's qrCodeArrayByte. The title and image sit 10
        /// pixels lower; the two text rows keep the same positions.
        /// </summary>
        public void LoadTicketOrderToPrint(List<SelviDex.Dto.QuayVeSettingDto.QuayVeTicket> tickets, bool IsXuatVe = false)
        {
            // Null or empty input returns before any clearing, leaving the panel and ListTicket as
            // they were.
            if (tickets == null || !tickets.Any())
            {
                return;
            }
            #region Loa vé
            int w_Item = 200;
            int h_Item = 220;
            int pad = 20;
            int PadColumn = 5;
            int cardsPerRow = 3;
            int Topic = 10;
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                cardsPerRow = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }

            #endregion
            if (tickets != null && tickets.Any())
            {
                int sumWidth = 0;
                // These tickets become the print list, so btnPrint_Click prints what is drawn
                // here.
                ListTicket = tickets;
                int maxRow = ListTicket.Count() / cardsPerRow;
                maxRow = tickets.Count() % cardsPerRow == 0 ? maxRow : maxRow + 1;
                for (int i = 0; i < maxRow; i++)//i la dong, j la cot
                {
                    var y = i * h_Item + pad;
                    sumWidth += y > 0 ? h_Item : y;
                    for (int j = 0; j < cardsPerRow; j++)//j la cot
                    {
                        var index = (i * cardsPerRow + j);
                        var ticket = index < ListTicket.Count() ? ListTicket[index] : null;
                        if (ticket != null)
                        {
                            var x0 = j * w_Item + Topic;
                            GroupBox groupBox = new GroupBox();
                            groupBox.Size = new Size(w_Item, h_Item);
                            groupBox.Location = new Point(x0, y);

                            #region
                            Label label1 = new Label();
                            int x_label1 = (groupBox.ClientSize.Width - label1.Width) / 2;
                            // Title at y = 20 and image at 30, while the date stays at 150 + 30 =
                            // 180 and the type at 200.
                            int y_label1 = Topic + 10;
                            string strLable = "Mã vé:" + ticket.ticketId;
                            if (ticket.oldTicketId > 0)
                            {
                                strLable = strLable + @" (B)";
                            }
                            else if (ticket.inOut > 0)
                            {
                                strLable = strLable + @" (R)";
                            }
                            label1.Text = strLable;
                            label1.AutoSize = true;
                            label1.Location = new Point(x_label1, y_label1);
                            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label1);
                            #endregion

                            #region
                            int w_pictureBox = 150; // pixels
                            int h_pictureBox = 150; // pixels
                            PictureBox pictureBox = new PictureBox();
                            int x_pictureBox = (groupBox.ClientSize.Width - w_pictureBox) / 2;
                            int y_pictureBox = 2 * Topic + 10;
                            pictureBox.Size = new Size(w_pictureBox, h_pictureBox);
                            pictureBox.Location = new Point(x_pictureBox, y_pictureBox);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            // The image comes from TicketToAztechCode, so invalid Base64 in any
                            // ticket throws out of this method to its caller.
                            if (ticket.qrCodeArrayByte != null && ticket.qrCodeArrayByte.Any())
                            {
                                using var bitmap = TicketToAztechCode(ticket.qrCodeArrayByte);
                                // The image shown is a new Bitmap copied from the rendered one,
                                // which is then disposed.
                                pictureBox.Image = new Bitmap(bitmap);
                                pictureBox.Refresh();
                            }

                            groupBox.Controls.Add(pictureBox);
                            #endregion

                            #region
                            Label label2 = new Label();
                            label2.AutoSize = true;
                            int x_label2 = PadColumn;
                            int y_label2 = h_pictureBox + (2 * Topic + 10);
                            string strLable2 = ticket.productTypeId != 1 ? ticket.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticket.validUntil.Value.ToString("dd/MM/yyyy") : ticket.validFrom.Value.ToString("dd/MM/yyyy");
                            label2.Font = new Font("Segoe UI", 8);
                            label2.Text = strLable2;
                            label2.Location = new Point(x_label2, y_label2);
                            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label2);

                            // Same money text as the fetched layout: "..." for null, otherwise
                            // vi-VN grouping plus " VNĐ".
                            string strValueMoney = ticket.money.HasValue ? ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ" : "...";
                            Label label3 = new Label();
                            label3.AutoSize = true;
                            int x_label3 = PadColumn;
                            int y_label3 = y_label2 + 2 * Topic;
                            label3.Font = new Font("Segoe UI", 8);
                            label3.Location = new Point(x_label3, y_label3);
                            label3.Text = "Loại: " + ticket.productTypeName + "-" + strValueMoney;
                            label3.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(label3);
                            #endregion
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                ucStepTwoTM.pListTicket.Controls.Add(groupBox);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(groupBox);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the header with one button per category and stores the first as CategoryItem, then
        /// loads the product types from GetProductTypesByLoaiVe(1) and lays them out as radio
        /// buttons.
        /// </summary>
        private void InitButtonCategory(SelviDex.Dto.StationDto.ListCatoryTypeOutput lstCatogryTypes)
        {
            currLstCatogryTypes = lstCatogryTypes.Items;
            // Both header groups are emptied first; with no product types back, the product group
            // stays empty and ProductTypeItem keeps its old value.
            ucPanelDau.grpCategoryType.Controls.Clear();
            ucPanelDau.grpProductType.Controls.Clear();
            int index = 0;
            int left = 0;
            foreach (var v in lstCatogryTypes.Items)
            {
                Button button = new Button();
                button.Width = buttonWidth;
                button.Height = buttonHeight;
                // Buttons sit 80 pixels apart from x = 10 at y = 10. The names btncatorytype0,
                // btncatorytype1 and so on stay unique, which ButtonCatgoryType_Click relies on to
                // clear the other highlights.
                button.Left = index * buttonWidth + margin;
                button.Top = 10;
                button.Name = "btncatorytype" + index;
                left += button.Left;
                button.Text = v.categoryTypeName;
                button.Tag = v;
                // The first category is highlighted and stored without a click, so no grid is
                // rebuilt here.
                if (index == 0)
                {
                    button.BackColor = System.Drawing.SystemColors.ActiveCaption;
                    _orderTicketItem.CategoryItem = v;
                }
                button.Click += new EventHandler(ButtonCatgoryType_Click);
                ucPanelDau.grpCategoryType.Controls.Add(button);
                index++;
            }
            #region Loại sản phẩm
            var lnProductTypes = SelviDex.Business.DanhMucBll.GetProductTypesByLoaiVe(1);
            if (lnProductTypes != null && lnProductTypes.Items != null && lnProductTypes.Items.Any())
            {
                // The first product type is the default, replaced below by the type with id 11
                // when the list has one; that type is also the checked radio button.
                _orderTicketItem.ProductTypeItem = lnProductTypes.Items[0];
                currLstProductTypes = lnProductTypes.Items;

                int horizontalPadding = 10;
                int verticalPadding = 10;
                int rbPadding = 20;
                int itemsPerRow = 10;
                // Ten radio buttons per row; 23 types give 23 / 10 = 2 rows, plus 1 for the
                // remainder, so 3 rows.
                int rowSum = lnProductTypes.Items.Count() / itemsPerRow;
                if (lnProductTypes.Items.Count() % itemsPerRow != 0)
                {
                    rowSum++;
                }

                for (int i = 0; i < rowSum; i++)
                {
                    // Each row's y grows from the previous row's value, not by a fixed step: from
                    // 10, row 0 is 1 * 10 + 8 = 18, row 1 is 2 * 18 + 8 = 44 and row 2 is 3 * 44 +
                    // 8 = 140.
                    verticalPadding = (i + 1) * verticalPadding + 8;
                    horizontalPadding = 10;
                    for (int j = 0; j < itemsPerRow; j++)
                    {
                        var index1 = i * itemsPerRow + j;
                        var productType = index1 < lnProductTypes.Items.Count() ? lnProductTypes.Items[index1] : null;
                        if (productType != null)
                        {
                            RadioButton rd = new RadioButton();
                            // Names use only the column index, so buttons in different rows share
                            // names; nothing here looks them up by name.
                            rd.Name = "rdProductType_" + j;
                            rd.AutoSize = true;
                            rd.Location = new System.Drawing.Point(horizontalPadding, verticalPadding);
                            rd.Font = new System.Drawing.Font(rd.Font.FontFamily, 8, rd.Font.Style);
                            rd.UseCompatibleTextRendering = true;
                            rd.Text = productType.typeName;
                            rd.Tag = productType;
                            // Checked is set before CheckedChanged is attached, so the default
                            // does not fire RadioButton_CheckedChanged. All the buttons share one
                            // group box, so checking one unchecks the rest.
                            rd.Checked = (productType.id == 11);
                            var s2 = TextRenderer.MeasureText(rd.Text, rd.Font);
                            _orderTicketItem.ProductTypeItem = productType.id == 11 ? productType : _orderTicketItem.ProductTypeItem;
                            rd.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
                            ucPanelDau.grpProductType.Controls.Add(rd);
                            // The next button starts after this one's measured text width plus 40
                            // pixels.
                            horizontalPadding += s2.Width + rbPadding + 20;
                        }
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Resets the per-order fields: both validity times to now, one copy, order id 0 and empty
        /// status. The dates actually sent come from the step-one pickers, read in
        /// XacNhanThanhToan.
        /// </summary>
        private void InitOrderTicketData()
        {
            _orderTicketItem.ValidFrom = DateTime.Now;
            _orderTicketItem.ValidUntil = DateTime.Now;
            _orderTicketItem.SoBanIn = 1;
            _orderTicketItem.OrderId = 0;
            _orderTicketItem.OrderStatus = string.Empty;
            string strGaDaiHan = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                strGaDaiHan = _orderTicketItem.ListGa[0].stationName + "-" + _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1].stationName;
            }
        }

        /// <summary>
        /// Fills ListGa with the currStationTuyen2A stations whose id lies between the origin and
        /// destination ids, in either order, and shows them as display-only buttons. Origin 5 and
        /// destination 2 give ids 2 to 5, in list order.
        /// </summary>
        private void InitDanhSachGaLenXuongByGaDiDen()
        {
            int w_Item = 60;
            int h_Item = 50;
            int pad = 20;
            if (_orderTicketItem == null)
            {
                return;
            }
            if (_orderTicketItem.ListGa == null)
            {
                _orderTicketItem.ListGa = new List<Station>();
            }
            // The list is emptied first, so with either station missing ListGa stays empty.
            _orderTicketItem.ListGa.Clear();
            if (currStationTuyen2A != null && currStationTuyen2A.Any() && _orderTicketItem.GaDiItem != null && _orderTicketItem.GaDenItem != null)
            {
                if (_orderTicketItem.GaDiItem.id <= _orderTicketItem.GaDenItem.id)
                {
                    _orderTicketItem.ListGa = currStationTuyen2A.Where(m => m.id >= _orderTicketItem.GaDiItem.id && m.id <= _orderTicketItem.GaDenItem.id).ToList();
                }
                else
                {
                    _orderTicketItem.ListGa = currStationTuyen2A.Where(m => m.id >= _orderTicketItem.GaDenItem.id && m.id <= _orderTicketItem.GaDiItem.id).ToList();
                }
            }
            // An empty list skips the block, including the clear below, so buttons from an earlier
            // build stay visible.
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                // Columns follow the group's width: below 333 gives 4, 334 to 1000 gives 8, above
                // 1000 gives 12. A width of exactly 333 fails both tests and gets 12.
                int maxCols = 4;
                if (ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    maxCols = 4;
                }
                else if (ucStepOne.grpDanhSachGaLenXuong.Width > 333 && ucStepOne.grpDanhSachGaLenXuong.Width <= 1000)
                {
                    maxCols = 8;
                }
                else
                {
                    maxCols = 12;
                }
                // Rows are the ceiling of stations / columns, and the group's height is rows * 50
                // + 40; 10 stations at 8 columns give 2 rows and a height of 140.
                int maxRow = _orderTicketItem.ListGa.Count() / maxCols;
                if (_orderTicketItem.ListGa.Count() % maxCols != 0)
                {
                    maxRow++;
                }

                ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                ucStepOne.grpDanhSachGaLenXuong.Height = maxRow * h_Item + 2 * pad;
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        if (index < _orderTicketItem.ListGa.Count())
                        {
                            Button button = new Button();
                            button.Width = w_Item;
                            button.Height = h_Item;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            // Button (i, j) sits at x = j * 60 + 20 and y = i * 50 + 20, so the
                            // tenth station in an 8-column grid, row 1 column 1, is at (80, 70).
                            // No click handler is attached.
                            button.Left = j > 0 ? j * w_Item + pad : pad;
                            button.Top = i > 0 ? i * h_Item + pad : pad;
                            button.Text = _orderTicketItem.ListGa[index].stationName;
                            ucStepOne.grpDanhSachGaLenXuong.Controls.Add(button);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds ListGa from the origin zone's stations followed by the destination zone's,
        /// skipping ids already present, then sets origin and destination to the first and last
        /// entries. Zones {1, 2, 3} and {3, 4} give 1, 2, 3, 4, with origin 1 and destination 4.
        /// </summary>
        private void InitDanhSachGaLenXuongByZone()
        {
            int w_Item = 60;
            int h_Item = 50;
            int pad = 20;
            if (_orderTicketItem == null)
            {
                return;
            }
            if (_orderTicketItem.ListGa == null)
            {
                _orderTicketItem.ListGa = new List<Station>();
            }
            _orderTicketItem.ListGa.Clear();

            // Both zones must be chosen and the origin zone must list stations; the destination
            // zone is then expected to carry a station list as well.
            if (_orderTicketItem.ZoneDiItem != null && _orderTicketItem.ZoneDenItem != null && _orderTicketItem.ZoneDiItem.listStation != null && _orderTicketItem.ZoneDiItem.listStation.Any())
            {

                foreach (var v in _orderTicketItem.ZoneDiItem.listStation)
                {
                    // Duplicates are matched by id, and the first occurrence keeps its place.
                    var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id);
                    if (exist == null || exist.Count() <= 0)
                    {
                        _orderTicketItem.ListGa.Add(v);
                    }
                }
                foreach (var v in _orderTicketItem.ZoneDenItem.listStation)
                {
                    var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id);
                    if (exist == null || exist.Count() <= 0)
                    {
                        _orderTicketItem.ListGa.Add(v);
                    }
                }
            }
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                // Origin and destination stations are overwritten from the zone union on every
                // build, replacing any station chosen before.
                _orderTicketItem.GaDiItem = _orderTicketItem.ListGa[0];
                _orderTicketItem.GaDenItem = _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1];
                // Same column rule and grid as the station-range builder: 4, 8 or 12 columns by
                // width, 60 by 50 buttons, 20-pixel padding.
                int maxCols = 4;
                if (ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    maxCols = 4;
                }
                else if (ucStepOne.grpDanhSachGaLenXuong.Width > 333 && ucStepOne.grpDanhSachGaLenXuong.Width <= 1000)
                {
                    maxCols = 8;
                }
                else
                {
                    maxCols = 12;
                }
                int maxRow = _orderTicketItem.ListGa.Count() / maxCols;
                if (_orderTicketItem.ListGa.Count() % maxCols != 0)
                {
                    maxRow++;
                }

                ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                ucStepOne.grpDanhSachGaLenXuong.Height = maxRow * h_Item + 2 * pad;
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        if (index < _orderTicketItem.ListGa.Count())
                        {
                            Button button = new Button();
                            button.Width = w_Item;
                            button.Height = h_Item;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * w_Item + pad : pad;
                            button.Top = i > 0 ? i * h_Item + pad : pad;
                            button.Text = _orderTicketItem.ListGa[index].stationName;
                            ucStepOne.grpDanhSachGaLenXuong.Controls.Add(button);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds ListGa from the origin line's stations, then the destination line's, without
        /// repeats, and sets origin and destination to the first and last entries. Line id 8 adds
        /// GlobalData.ListGaTuyen2A and id 9 GlobalData.ListGaTuyen31; other ids add nothing.
        /// </summary>
        private void InitDanhSachGaLenXuongByTuyen()
        {
            int w_Item = 60;
            int h_Item = 50;
            int pad = 20;
            if (_orderTicketItem == null)
            {
                return;
            }
            if (_orderTicketItem.ListGa == null)
            {
                _orderTicketItem.ListGa = new List<Station>();
            }
            _orderTicketItem.ListGa.Clear();

            // Both lines are required; with only the origin line set, as right after
            // InitButtonTuyen, the list stays empty.
            if (_orderTicketItem.TuyenDiItem != null && _orderTicketItem.TuyenDenItem != null)
            {

                if (_orderTicketItem.TuyenDiItem != null)
                {
                    if (_orderTicketItem.TuyenDiItem.id == 8)
                    {
                        foreach (var v in GlobalData.ListGaTuyen2A)
                        {
                            var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id).FirstOrDefault();
                            if (exist == null)
                            {
                                _orderTicketItem.ListGa.Add(v);
                            }
                        }
                    }
                    if (_orderTicketItem.TuyenDiItem.id == 9)
                    {
                        foreach (var v in GlobalData.ListGaTuyen31)
                        {
                            var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id).FirstOrDefault();
                            if (exist == null)
                            {
                                _orderTicketItem.ListGa.Add(v);
                            }
                        }
                    }
                }
                if (_orderTicketItem.TuyenDenItem != null)
                {
                    if (_orderTicketItem.TuyenDenItem.id == 8)
                    {
                        foreach (var v in GlobalData.ListGaTuyen2A)
                        {
                            var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id).FirstOrDefault();
                            if (exist == null)
                            {
                                _orderTicketItem.ListGa.Add(v);
                            }
                        }
                    }
                    if (_orderTicketItem.TuyenDenItem.id == 9)
                    {
                        foreach (var v in GlobalData.ListGaTuyen31)
                        {
                            var exist = _orderTicketItem.ListGa.Where(m => m.id == v.id).FirstOrDefault();
                            if (exist == null)
                            {
                                _orderTicketItem.ListGa.Add(v);
                            }
                        }
                    }
                }
            }
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                // With origin 8 and destination 9, origin becomes the first 2A station and
                // destination the last 3.1 station not already in the list.
                _orderTicketItem.GaDiItem = _orderTicketItem.ListGa[0];
                _orderTicketItem.GaDenItem = _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1];
                // Same column rule and grid as the other station builders; each build clears the
                // group and resizes it to rows * 50 + 40.
                int maxCols = 4;
                if (ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    maxCols = 4;
                }
                else if (ucStepOne.grpDanhSachGaLenXuong.Width > 333 && ucStepOne.grpDanhSachGaLenXuong.Width <= 1000)
                {
                    maxCols = 8;
                }
                else
                {
                    maxCols = 12;
                }
                int maxRow = _orderTicketItem.ListGa.Count() / maxCols;
                if (_orderTicketItem.ListGa.Count() % maxCols != 0)
                {
                    maxRow++;
                }

                ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                ucStepOne.grpDanhSachGaLenXuong.Height = maxRow * h_Item + 2 * pad;
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        if (index < _orderTicketItem.ListGa.Count())
                        {
                            Button button = new Button();
                            button.Width = w_Item;
                            button.Height = h_Item;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * w_Item + pad : pad;
                            button.Top = i > 0 ? i * h_Item + pad : pad;
                            button.Text = _orderTicketItem.ListGa[index].stationName;
                            ucStepOne.grpDanhSachGaLenXuong.Controls.Add(button);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows the stations for the current money: uses lst when given, otherwise calls
        /// StationBll.GetListGaByPrice with the origin station, category, product type, payment
        /// method as LoaiBangGia and money. Only the tuyen2A part is used, and origin and
        /// destination are left alone.
        /// </summary>
        private void InitDanhSachGaLenXuongByPrice(List<Station> lst)
        {
            int w_Item = 60;
            int h_Item = 50;
            int pad = 20;
            if (_orderTicketItem == null)
            {
                return;
            }
            if (_orderTicketItem.ListGa == null)
            {
                _orderTicketItem.ListGa = new List<Station>();
            }
            _orderTicketItem.ListGa.Clear();
            if (lst == null || !lst.Any())
            {
                // GaDiItem, CategoryItem and ProductTypeItem must be set, since their ids are read
                // to build the request.
                var stationsByPrice = SelviDex.Business.StationBll.GetListGaByPrice(new SelviDex.Dto.StationDto.ListGaPriceInput()
                {
                    StationID = _orderTicketItem.GaDiItem.id,
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod,
                    Price = _orderTicketItem.Money
                });
                if (stationsByPrice.tuyen2A != null && stationsByPrice.tuyen2A.Any())
                {
                    lst = stationsByPrice.tuyen2A;
                }
            }
            // ListGa takes lst as it is, which stays null when the service returns no 2A stations;
            // the grid is then skipped.
            _orderTicketItem.ListGa = lst;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                int maxCols = 4;
                if (ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    maxCols = 4;
                }
                else if (ucStepOne.grpDanhSachGaLenXuong.Width > 333 && ucStepOne.grpDanhSachGaLenXuong.Width <= 1000)
                {
                    maxCols = 8;
                }
                else
                {
                    maxCols = 12;
                }
                int maxRow = _orderTicketItem.ListGa.Count() / maxCols;
                if (_orderTicketItem.ListGa.Count() % maxCols != 0)
                {
                    maxRow++;
                }
                ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                ucStepOne.grpDanhSachGaLenXuong.Height = maxRow * h_Item + 2 * pad;
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        if (index < _orderTicketItem.ListGa.Count())
                        {
                            Button button = new Button();
                            button.Width = w_Item;
                            button.Height = h_Item;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * w_Item + pad : pad;
                            button.Top = i > 0 ? i * h_Item + pad : pad;
                            button.Text = _orderTicketItem.ListGa[index].stationName;
                            ucStepOne.grpDanhSachGaLenXuong.Controls.Add(button);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns the order's comma-separated station ids into "first-last" station names from the
        /// 2A and 3.1 lists. For example, "3,4,7" gives name(3)-name(7). A single id with no comma, or ids
        /// not found in the list, give an empty string. A non-numeric id makes int.Parse throw.
        /// </summary>
        public string ConvertTenGaByListStation(string ListSations)
        {
            string strGaDaiHan = string.Empty;
            // Reads _orderTicketItem.listStations, which BtnXacNhan_Click copies from the order it
            // reads back.
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                var lastIndex = _orderTicketItem.listStations.LastIndexOf(@",");
                // lastIndex > 0 needs a comma after at least one character, so a lone id or a
                // value starting with its only comma returns the empty string.
                if (lastIndex > 0)
                {
                    // Only the id before the first comma and the one after the last comma are
                    // used; ids between them are ignored.
                    var idFirstStaion = _orderTicketItem.listStations.Substring(0, _orderTicketItem.listStations.IndexOf(@","));
                    var len = _orderTicketItem.listStations.Length - (lastIndex + 1);
                    var idLastStaion = _orderTicketItem.listStations.Substring(lastIndex + 1, len);
                    int StationId = int.Parse(idFirstStaion);
                    int StationToId = int.Parse(idLastStaion);

                    if (StationId > 0)
                    {
                        // Both lists are searched as one, 2A first, so an id found in both
                        // resolves to the 2A station; both lists must be non-null.
                        var GaDiItem = currStationTuyen2A.Concat(currStationTuyen31).Where(m => m.id == StationId).FirstOrDefault();
                        if (GaDiItem != null)
                        {
                            strGaDaiHan = GaDiItem.stationName;
                        }
                    }
                    if (StationToId > 0)
                    {
                        var GaDenItem = currStationTuyen2A.Concat(currStationTuyen31).Where(m => m.id == StationToId).FirstOrDefault();
                        if (GaDenItem != null)
                        {
                            // If the first id is not found but the last is, the result starts with
                            // "-" followed by the last station's name.
                            strGaDaiHan = strGaDaiHan + @"-" + GaDenItem.stationName;
                        }
                    }
                }
            }
            return strGaDaiHan;
        }

        /// <summary>
        /// Resets every station and zone selection and builds matching origin and destination zone
        /// grids, 4 per row. The zone that holds the current station is pre-selected as the
        /// origin.
        /// </summary>
        private void InitButtonZone()
        {
            // Every zone-dependent selection is cleared before the rebuild, so no old origin,
            // destination or station list carries over.
            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();
            _orderTicketItem.ListGa = null;
            _orderTicketItem.GaDiItem = null;
            _orderTicketItem.GaDenItem = null;
            _orderTicketItem.ZoneDiItem = null;
            _orderTicketItem.ZoneDenItem = null;

            int width = 80;
            int height = 50;
            int pad = 20;

            if (GlobalData.ListZone != null && GlobalData.ListZone.Any())
            {

                currListZone = GlobalData.ListZone;
                int maxCols = 4;
                // Zones go 4 per row: 9 zones give 2 + 1 = 3 rows, with 80 by 50 buttons at x = j
                // * 80 + 20, y = i * 50 + 20.
                int maxRow = currListZone.Count / maxCols;
                if (currListZone.Count % maxCols != 0)
                {
                    maxRow++;
                }

                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        var _zone = index < GlobalData.ListZone.Count() ? GlobalData.ListZone[index] : null;
                        if (_zone != null)
                        {
                            Button button = new Button();
                            button.Width = width;
                            button.Height = height;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * width + pad : pad;
                            button.Top = i > 0 ? i * height + pad : pad;
                            button.Name = "btnZoneDi_" + index;
                            button.Text = _zone != null ? _zone.zoneName : "...";
                            button.Tag = _zone;
                            // Every zone holding GlobalData._station is highlighted; if several
                            // match, ZoneDiItem ends up as the last of them in list order.
                            if (_zone != null && _zone.listStation != null && _zone.listStation.Any(m => m.id == GlobalData._station.id))
                            {
                                button.BackColor = System.Drawing.SystemColors.ActiveCaption;
                                _orderTicketItem.ZoneDiItem = _zone;
                            }
                            button.Click += new EventHandler(ButtonZoneDi_Click);
                            ucPanelTrai.grpGaDi.Controls.Add(button);
                        }
                    }
                }

                // The destination grid mirrors the origin grid with nothing pre-selected, so
                // ZoneDenItem stays null until a destination zone is clicked.
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        var _zone = index < GlobalData.ListZone.Count() ? GlobalData.ListZone[index] : null;
                        if (_zone != null)
                        {
                            Button button = new Button();
                            button.Width = width;
                            button.Height = height;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * width + pad : pad;
                            button.Top = i > 0 ? i * height + pad : pad;
                            button.Name = "btnZoneDen_" + index;
                            button.Text = _zone != null ? _zone.zoneName : "...";
                            button.Tag = _zone;
                            button.Click += new EventHandler(ButtonZoneDen_Click);
                            ucPanelTrai.grpGaDen.Controls.Add(button);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Resets the selections and builds origin and destination line grids, 4 per row. The
        /// current station's line is pre-selected as the boarding line.
        /// </summary>
        private void InitButtonTuyen()
        {
            // Line choices are cleared too, so after this only TuyenDiItem can be set, by the
            // match below.
            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();
            _orderTicketItem.ListGa = null;
            _orderTicketItem.GaDiItem = null;
            _orderTicketItem.GaDenItem = null;
            _orderTicketItem.TuyenDiItem = null;
            _orderTicketItem.TuyenDenItem = null;

            int width = 80;
            int height = 50;
            int pad = 20;

            if (GlobalData.ListTuyen != null && GlobalData.ListTuyen.Any())
            {
                currListLine = GlobalData.ListTuyen;
                int maxCols = 4;
                // Lines go 4 per row: 6 lines give 1 + 1 = 2 rows.
                int maxRow = currListLine.Count / maxCols;
                if (currListLine.Count % maxCols != 0)
                {
                    maxRow++;
                }

                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        var _line = index < GlobalData.ListTuyen.Count() ? GlobalData.ListTuyen[index] : null;
                        if (_line != null)
                        {
                            Button button = new Button();
                            button.Width = width;
                            button.Height = height;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * width + pad : pad;
                            button.Top = i > 0 ? i * height + pad : pad;
                            button.Name = "btnTuyenDi_" + index;
                            button.Text = _line != null ? _line.lineName : "...";
                            button.Tag = _line;
                            // The origin line is the one whose id equals
                            // GlobalData._station.lineId; no match leaves TuyenDiItem null.
                            if (_line != null && _line.id == GlobalData._station.lineId)
                            {
                                button.BackColor = System.Drawing.SystemColors.ActiveCaption;
                                _orderTicketItem.TuyenDiItem = _line;
                            }
                            button.Click += new EventHandler(ButtonTuyenDi_Click);
                            ucPanelTrai.grpGaDi.Controls.Add(button);
                        }
                    }
                }

                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        int index = i * maxCols + j;
                        var _line = index < GlobalData.ListTuyen.Count() ? GlobalData.ListTuyen[index] : null;
                        if (_line != null)
                        {
                            Button button = new Button();
                            button.Width = width;
                            button.Height = height;
                            button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                            button.UseCompatibleTextRendering = true;
                            button.Left = j > 0 ? j * width + pad : pad;
                            button.Top = i > 0 ? i * height + pad : pad;
                            button.Name = "btnTuyenDen_" + index;
                            button.Text = _line != null ? _line.lineName : "...";
                            button.Tag = _line;
                            // Destination buttons carry the same Line objects in Tag but start
                            // unselected.
                            button.Click += new EventHandler(ButtonTuyenDen_Click);
                            ucPanelTrai.grpGaDen.Controls.Add(button);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds origin and destination station grids from the 2A list, 3 per row, and highlights
        /// GlobalData._station as the origin. GaDiItem and GaDenItem are not cleared first, so
        /// earlier choices remain unless that station is found.
        /// </summary>
        private void InitButtonGa()
        {
            int width = 60;
            int height = 50;
            int pad = 20;
            ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
            ucPanelTrai.grpGaDi.Controls.Clear();
            ucPanelTrai.grpGaDen.Controls.Clear();
            if (GlobalData.ListGaTuyen2A != null && GlobalData.ListGaTuyen2A.Any())
            {
                currStationTuyen2A = GlobalData.ListGaTuyen2A;
                int maxCols = 3;
                // The grid always fills whole rows: 10 stations give 4 rows and 12 buttons, the
                // last two showing "..." with a null Tag.
                int maxRow = currStationTuyen2A.Count() / maxCols;
                if (currStationTuyen2A.Count() % maxCols != 0)
                {
                    maxRow++;
                }
                // Group heights are rows * 50 + 20 for the origin and rows * 50 + 100 for the
                // destination, so 4 rows give 220 and 300.
                ucPanelTrai.grpGaDi.Height = maxRow * height + pad;
                ucPanelTrai.grpGaDen.Height = maxRow * height + 100;
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        Button button = new Button();
                        button.Width = width;
                        button.Height = height;
                        button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                        button.UseCompatibleTextRendering = true;
                        button.Left = j > 0 ? j * width + pad : pad;
                        button.Top = i > 0 ? i * height + pad : pad;
                        int index = (i * maxCols + j);
                        button.Name = "btnGaDi_" + index;
                        var _station = index < currStationTuyen2A.Count() ? currStationTuyen2A[index] : null;
                        button.Text = _station != null ? _station.stationName : "...";
                        // A "..." button's Tag is null, and clicking it stores that null as the
                        // origin or destination station.
                        button.Tag = _station;
                        if (_station != null && _station.id == GlobalData._station.id)
                        {
                            button.BackColor = System.Drawing.SystemColors.ActiveCaption;
                            _orderTicketItem.GaDiItem = _station;
                        }
                        button.Click += new EventHandler(ButtonGaDi_Click);
                        ucPanelTrai.grpGaDi.Controls.Add(button);
                    }
                }
                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < maxCols; j++)
                    {
                        Button button = new Button();
                        button.Width = width;
                        button.Height = height;
                        button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                        button.UseCompatibleTextRendering = true;
                        button.Left = j > 0 ? j * width + pad : pad;
                        button.Top = i > 0 ? i * height + pad : pad;
                        int index = (i * maxCols + j);
                        button.Name = "btnGaDen_" + index;
                        var _station = index < currStationTuyen2A.Count() ? currStationTuyen2A[index] : null;
                        button.Text = _station != null ? _station.stationName : "...";
                        button.Tag = _station;
                        button.Click += new EventHandler(ButtonGaDen_Click);
                        ucPanelTrai.grpGaDen.Controls.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the clicked category, rebuilds the grids it affects and moves the highlight to
        /// the clicked button.
        /// </summary>
        private void ButtonCatgoryType_Click(object sender, EventArgs e)
        {
            try
            {
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.CategoryItem = clickedButton.Tag as CategoryType;
                        // A free category forces money to 0 and rebuilds the line grid, which also
                        // clears the chosen lines and stations.
                        if (_orderTicketItem.CategoryItem.categoryTypeId == CategoryType.Free)
                        {
                            _orderTicketItem.Money = 0;//Doi tuong mien phi
                            InitButtonTuyen();
                        }
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
                        // Zone mode rebuilds the zone grid and zeroes money, station mode rebuilds
                        // the station grid, and line mode changes nothing more here apart from the
                        // free case.
                        if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_ZONE)
                        {
                            InitButtonZone();
                            _orderTicketItem.Money = 0;
                        }
                        else if (_orderTicketItem.HinhThucMua == (int)_PriceRule.THEO_GA)
                        {
                            InitButtonGa();
                        }
                        InitOrderTicketData();

                        foreach (var control in ucPanelDau.grpCategoryType.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                // The other buttons are reset by comparing Name, which is unique
                                // per category button.
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi: " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Fires both for the button being unchecked and for the one being checked; only the
        /// checked one acts.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton.Checked)
            {
                // A new product type rebuilds the grid for the current mode, clearing the station,
                // zone or line choices, and money goes back to 0.
                _orderTicketItem.ProductTypeItem = radioButton.Tag as ProductType;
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
                _orderTicketItem.Money = 0;

                _orderTicketItem.ValidFrom = DateTime.Now;
                // Days win over months, and with neither set the end equals the start: a 30-day
                // type ends 30 days from now, a 1-month type one calendar month from now.
                if (_orderTicketItem.ProductTypeItem.days > 0)
                {

                    _orderTicketItem.ValidUntil = DateTime.Now.AddDays(_orderTicketItem.ProductTypeItem.days.Value);
                }
                else if (_orderTicketItem.ProductTypeItem.months > 0)
                {

                    _orderTicketItem.ValidUntil = DateTime.Now.AddMonths(_orderTicketItem.ProductTypeItem.months.Value);
                }
                else
                {
                    _orderTicketItem.ValidUntil = _orderTicketItem.ValidFrom;
                }
                // InitOrderTicketData then sets both times back to now, so the dates sent with the
                // order come from the step-one pickers.
                InitOrderTicketData();
            }
        }
        /// <summary>
        /// Switches to station mode: clears the line choices, station list and money, and rebuilds
        /// the station grids.
        /// </summary>
        private void RdGa_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_GA;
                _orderTicketItem.TuyenDiItem = null;
                _orderTicketItem.TuyenDenItem = null;
                _orderTicketItem.ListGa = null;
                _orderTicketItem.Money = 0;
                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();
                InitButtonGa();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Switches to zone mode: clears the chosen stations and list and rebuilds the zone grids;
        /// money is not reset here.
        /// </summary>
        private void RdZone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_ZONE;
                _orderTicketItem.GaDiItem = null;
                _orderTicketItem.GaDenItem = null;
                _orderTicketItem.ListGa = null;

                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();
                InitButtonZone();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        /// <summary>
        /// Switches to line mode and rebuilds the line grids; it is attached in LoadPanelLeft after
        /// the initial check, so only a later change runs it.
        /// </summary>
        private void RdTuyen_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.HinhThucMua = (int)_PriceRule.THEO_TUYEN;
                _orderTicketItem.GaDiItem = null;
                _orderTicketItem.GaDenItem = null;
                _orderTicketItem.ListGa = null;

                ucPanelTrai.grpGaDi.Controls.Clear();
                ucPanelTrai.grpGaDen.Controls.Clear();
                InitButtonTuyen();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Origin station click: selects selection-based pricing, stores the station, rebuilds the
        /// range list and moves the highlight.
        /// </summary>
        private void ButtonGaDi_Click(object sender, EventArgs e)
        {
            try
            {
                // KieuTinhTien 0 makes the next LoadStepOne build its list from the selections
                // rather than by price.
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.GaDiItem = clickedButton.Tag as Station;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        // The range list is rebuilt at once; with no destination yet it stays
                        // empty.
                        InitDanhSachGaLenXuongByGaDiDen();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDi.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Destination counterpart of the origin handler, with the same steps on grpGaDen.
        /// </summary>
        private void ButtonGaDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.GaDenItem = clickedButton.Tag as Station;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        InitDanhSachGaLenXuongByGaDiDen();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDen.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Origin zone click: clears the zone first, so a button whose Tag is not a zone leaves
        /// ZoneDiItem null, then rebuilds the union and the highlight. Errors are only logged, with
        /// no message box.
        /// </summary>
        private void ButtonZoneDi_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.ZoneDiItem = null;
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.ZoneDiItem = clickedButton.Tag as SelviDex.Dto.QuayVeSettingDto.QuayVeZone;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        InitDanhSachGaLenXuongByZone();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDi.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Destination zone click with the same steps as the origin handler; here errors also show
        /// a message.
        /// </summary>
        private void ButtonZoneDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.ZoneDenItem = null;
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.ZoneDenItem = clickedButton.Tag as SelviDex.Dto.QuayVeSettingDto.QuayVeZone;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        InitDanhSachGaLenXuongByZone();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDen.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Origin line click: stores the line, rebuilds the line stations (empty until a
        /// destination line is set) and moves the highlight; errors are only logged.
        /// </summary>
        private void ButtonTuyenDi_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.TuyenDiItem = null;
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.TuyenDiItem = clickedButton.Tag as SelviDex.Entities.Line;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        InitDanhSachGaLenXuongByTuyen();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDi.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Destination line click; once both lines are set, the station list and the origin and
        /// destination stations are rebuilt from them.
        /// </summary>
        private void ButtonTuyenDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.TuyenDenItem = null;
                _orderTicketItem.KieuTinhTien = 0;
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.TuyenDenItem = clickedButton.Tag as SelviDex.Entities.Line;
                        clickedButton.BackColor = System.Drawing.SystemColors.ActiveCaption;

                        InitDanhSachGaLenXuongByTuyen();
                        InitOrderTicketData();

                        foreach (var control in ucPanelTrai.grpGaDen.Controls)
                        {
                            if (control is Button)
                            {
                                Button button = control as Button;
                                if (button.Name != clickedButton.Name)
                                {
                                    button.BackColor = System.Drawing.SystemColors.Window;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Copies the clicked button's Tag as the number of copies; a Tag that is not an integer
        /// throws FormatException, which is shown and logged, and SoBanIn keeps its value.
        /// </summary>
        private void ButtonSoBanIn_Click(object sender, EventArgs e)
        {
            try
            {
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    if (clickedButton != null)
                    {
                        _orderTicketItem.SoBanIn = int.Parse(clickedButton.Tag.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Re-lays out the station list for the new width. THEO_GA uses the station range,
        /// THEO_TUYEN the lines; every other mode uses the zones.
        /// </summary>
        private void grpDanhSachGaLenXuong_Resize(object sender, EventArgs e)
        {
            try
            {
                // Each builder reads the group's new Width to choose 4, 8 or 12 columns.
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
        /// Confirms the sale: asks the user, checks the CaBanVe record, checks the CCCD and MaVeNFC
        /// boxes, creates the order, reads it back and moves cash sales to the printing step.
        /// </summary>
        private void BtnXacNhan_Click(object sender, EventArgs e)
        {
            try
            {
                // The prompt always names 1 ticket; answering No returns with nothing changed.
                string msg = string.Format("Bạn thực sự muốn xác nhận thanh toán cho yêu cầu {0} vé?", 1);
                if (MessageBox.Show(msg, "Xác nhận", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                #region Kiểm tra tài khoản mở ca bán vé
                SelviDex.Dto.QuayVeSettingDto.QuayVeDongCaInput caBanVeInput = new SelviDex.Dto.QuayVeSettingDto.QuayVeDongCaInput();
                caBanVeInput.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                caBanVeInput.id = 0;
                caBanVeInput.lyDo = string.Empty;
                caBanVeInput.createdBy = GlobalData._LoginData.data.user.userName;
                caBanVeInput.tienMatCuoiCa = 0;

                // The record is looked up with the logged-in user name as nguoiMoCa; no reply,
                // isOK <= 0 or no item stops the sale.
                var checkCashier = SelviDex.Business.QuayVeBll.CaBanVe_GetItemByNguoiMoCa(caBanVeInput);
                if (checkCashier == null || checkCashier.isOK <= 0 || checkCashier.Item == null)
                {
                    MessageBox.Show(string.Format("Tài khoản {0} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", caBanVeInput.nguoiMoCa), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // A record in state DongCa or HuyCa, or one whose quayVe_Number differs from
                // GlobalData._setting.QUAYNUM, also stops the sale.
                if (checkCashier.Item.trangThai == (int)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show(string.Format("Tài khoản {0} được giao ca bán vé {1} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", caBanVeInput.nguoiMoCa, checkCashier.Item.caBanVeSo), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (checkCashier.Item.trangThai == (int)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show(string.Format("Tài khoản {0} được giao ca bán vé {1} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", caBanVeInput.nguoiMoCa, checkCashier.Item.caBanVeSo), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!checkCashier.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show(string.Format("Tài khoản {0} được giao ca bán vé {1} không thuộc quầy {2}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", caBanVeInput.nguoiMoCa, checkCashier.Item.caBanVeSo, GlobalData._setting.QUAYNUM), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                #endregion Kiểm tra tài khoản mở ca bán vé
                // Both boxes are trimmed in place before the checks, so the trimmed text is what
                // XacNhanThanhToan sends.
                ucStepOne.txtMaVeNFC.Text = !string.IsNullOrEmpty(ucStepOne.txtMaVeNFC.Text) ? ucStepOne.txtMaVeNFC.Text.Trim() : ucStepOne.txtMaVeNFC.Text;
                ucStepOne.txtCCCD.Text = !string.IsNullOrEmpty(ucStepOne.txtCCCD.Text) ? ucStepOne.txtCCCD.Text.Trim() : ucStepOne.txtCCCD.Text;
                long lCCCD = 0;
                // Same rule as the CCCD box handlers: 12 characters that parse as a long.
                if (string.IsNullOrEmpty(ucStepOne.txtCCCD.Text) || ucStepOne.txtCCCD.Text.Length != 12 || !long.TryParse(ucStepOne.txtCCCD.Text, out lCCCD))
                {
                    MessageBox.Show(string.Format("căn cước {0} thuộc quầy {1} không hợp lệ. Vui lòng kiểm tra lại", ucStepOne.txtCCCD.Text, GlobalData._setting.QUAYNUM), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (string.IsNullOrEmpty(ucStepOne.txtMaVeNFC.Text))
                {
                    MessageBox.Show(string.Format("Mã vé NFC {0} thuộc quầy {1} không được trống. Vui lòng kiểm tra lại", ucStepOne.txtMaVeNFC.Text, GlobalData._setting.QUAYNUM), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                _orderTicketItem.OrderId = 0;
                // Reset to 0 first, so a failed call leaves no earlier id; XacNhanThanhToan
                // returns 0 on any failed check, usually after its own message.
                _orderTicketItem.OrderId = XacNhanThanhToan(checkCashier.Item.id);

                if (_orderTicketItem.OrderId == null || _orderTicketItem.OrderId <= 0)
                {
                    MessageBox.Show("Không xác nhận được yêu cầu xuất vé. Vui lòng kiểm tra lại", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The new order is read back by id to get its status, station list and tickets.
                var checkOut = SelviDex.Business.QuayVeBll.GetOrderByOrderId(new SelviDex.Dto.QuayVeSettingDto.QuayVeListTicketInput
                {
                    ticketId = 0,
                    orderId = _orderTicketItem.OrderId,
                    username = GlobalData._LoginData.data.user.userName
                });
                if (checkOut == null || checkOut.OrderItem == null)
                {
                    msg = string.Format("Không lấy được thông tin yêu cầu {0} thành công", _orderTicketItem.OrderId);
                    if (checkOut != null && checkOut.isOK <= 0)
                    {
                        msg += " do: " + checkOut.msg;
                    }
                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Status and listStations are copied only when the returned order has the same id.
                if (_orderTicketItem.OrderId == checkOut.OrderItem.orderId)
                {
                    _orderTicketItem.OrderStatus = checkOut.OrderItem.tenStatus;
                    _orderTicketItem.listStations = checkOut.OrderItem.listStations;
                }
                // The second screen is updated only if it was passed in and a form named
                // frmScreen2 is open.
                if (_frmScreen2 != null && IsFormOpen("frmScreen2"))
                {
                    _frmScreen2.LoadTicketOrderToPrint(checkOut.OrderItem.tickets);
                }
                // Only cash moves to the printing step; for other payment methods step one stays
                // on screen.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                {
                    // Dispose also takes the control out of pBodyCenter before the next step is
                    // built.
                    this.ucStepOne.Dispose();
                    LoadStepTwoTM(checkOut.OrderItem.tickets, true);
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates the order and posts it; returns the order id taken from result.isOK on
        /// success, or 0 after a message for the first failed check.
        /// </summary>
        private long XacNhanThanhToan(int CaBanVe)
        {
            long kq = 0;
            if (_orderTicketItem.GaDiItem == null)
            {
                MessageBox.Show("Bạn chưa ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (_orderTicketItem.GaDenItem == null)
            {
                MessageBox.Show("Bạn chưa ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            // Dates are read from the pickers here, replacing what InitOrderTicketData or the
            // product-type handler stored.
            _orderTicketItem.ValidFrom = ucStepOne.ucNgayHieuLuc.SelectedDate;
            _orderTicketItem.ValidUntil = ucStepOne.ucNgayHetHieuLuc.SelectedDate;
            var inp = new SelviDex.Dto.QuayVeSettingDto.QuayVeXacNhanXuatVeInput();
            inp.paymentMethod = _orderTicketItem.PaymentMethod;
            inp.stationId = _orderTicketItem.GaDiItem.id;
            inp.stationToId = _orderTicketItem.GaDenItem.id;
            inp.validFrom = _orderTicketItem.ValidFrom;
            inp.validUntil = _orderTicketItem.ValidUntil;
            inp.inOut = 0;
            inp.oldTicketId = 0;
            inp.amountPaid = _orderTicketItem.Money;
            inp.categoryTypeId = _orderTicketItem.CategoryItem.categoryTypeId;
            inp.productTypeId = _orderTicketItem.ProductTypeItem.id;
            inp.productPriceId = 0;
            inp.nguoiThanhToan = GlobalData._LoginData.data.user.userName;
            inp.soBanIn = _orderTicketItem.SoBanIn;
            inp.CaBanVe = CaBanVe;
            inp.Quay_Number = GlobalData._setting.QUAYNUM;
            inp.CCCD = ucStepOne.txtCCCD.Text;
            inp.MaVeNFC = ucStepOne.txtMaVeNFC.Text;
            string strGaDungAn = string.Empty;
            // Station ids are joined with commas and the trailing comma cut: stations 3, 4, 7
            // become "3,4,7". An empty list leaves listStations unset.
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                foreach (var v in _orderTicketItem.ListGa)
                {
                    strGaDungAn = strGaDungAn + v.id.ToString() + @",";
                }
                if (strGaDungAn.LastIndexOf(@",") > 0)
                {
                    strGaDungAn = strGaDungAn.Substring(0, strGaDungAn.Length - 1);
                }
                inp.listStations = strGaDungAn;
            }

            // Checks run in order: category, product type, payment method, origin, destination,
            // free category with money, then dates; the first failure returns 0.
            if (inp.categoryTypeId == null || inp.categoryTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn đối tượng mua vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (inp.productTypeId == null || inp.productTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn loại sản phẩm vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (inp.paymentMethod == null)
            {
                MessageBox.Show("Bạn chưa chọn phương thức thanh toán", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (inp.stationId == null || inp.stationId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (inp.stationToId == null || inp.stationToId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }

            // A free category needs money of 0 or less.
            if (inp.categoryTypeId == CategoryType.Free && inp.amountPaid > 0)
            {
                MessageBox.Show("Đối tượng mua vé là miễn phí số tiền không thể lớn hơn không", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            //ngày đầu và ngày cuối
            if (inp.validFrom == null)
            {
                MessageBox.Show("Ngày hiệu lực trống", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            if (inp.validUntil == null)
            {
                MessageBox.Show("Ngày hết hiệu lực trống", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            // A start after the end is rejected; equal dates pass.
            if (inp.validFrom > inp.validUntil)
            {
                MessageBox.Show("Ngày hết hiệu lực nhỏ hơn ngày hiệu lực", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                kq = 0;
                return kq;
            }
            var result = SelviDex.Business.QuayVeBll.XacNhanXuatVe(inp);
            // A positive isOK is taken as the new order id.
            if (result != null && result.isOK > 0)
            {
                kq = result.isOK.Value;
            }
            else
            {
                if (result.isOK <= 0)
                {
                    MessageBox.Show(result.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    kq = 0;
                    return kq;
                }
            }
            return kq;
        }
        /// <summary>
        /// Shows a URL in a WebView2 inside the non-cash step panel; an empty URL does nothing.
        /// </summary>
        private void InitWebBrowserThanhToanCK(string Url)
        {
            if (!string.IsNullOrEmpty(Url))
            {
                ucStepTwo.pWebView.Controls.Clear();
                var webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
                webBrowser.Dock = DockStyle.Fill;
                ucStepTwo.pWebView.Controls.Add(webBrowser);
                // Navigation waits for CoreWebView2InitializationCompleted, because CoreWebView2
                // is null until initialization finishes; the zoom is set there too.
                webBrowser.CoreWebView2InitializationCompleted += (s, e) =>
                {
                    // Tải URL khi CoreWebView2 đã sẵn sàng
                    webBrowser.CoreWebView2.Navigate(Url);

                    // Set zoom factor
                    webBrowser.ZoomFactor = 0.7;
                };

                // Ensure WebView2 is fully initialized
                webBrowser.EnsureCoreWebView2Async(null);
            }
        }

        /// <summary>
        /// Back button: disposes the step-two control for the current payment method and rebuilds
        /// step one, which resets ListTicket, the dates and the station list.
        /// </summary>
        private void BtnQuayLai_Click(object sender, EventArgs e)
        {
            try
            {
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                {
                    this.ucStepTwoTM.Dispose();
                }
                else
                {
                    this.ucStepTwo.Dispose();
                }
                LoadStepOne();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Looks up the order id typed in step two, shows its status and redraws its ticket cards.
        /// </summary>
        private void btnOrderSearch_Click(object sender, EventArgs e)
        {
            try
            {
                long orderid = 0;
                // Transfer payment reads the non-cash box, any other method the cash box;
                // long.Parse throws on empty or non-numeric text, and the message is shown and
                // logged.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    orderid = long.Parse(ucStepTwo.txtOrderSearch.Text);
                }
                else
                {
                    orderid = long.Parse(ucStepTwoTM.txtOrderSearch.Text);
                }

                if (orderid <= 0) return;
                var orderInput = new SelviDex.Dto.QuayVeSettingDto.QuayVeListTicketInput();
                orderInput.ticketId = 0;
                orderInput.orderId = orderid;
                orderInput.username = GlobalData._LoginData.data.user.userName;
                var checkOut = SelviDex.Business.QuayVeBll.GetOrderByOrderId(orderInput);
                if (checkOut == null || checkOut.OrderItem == null)
                {
                    var msg = string.Format("Không lấy được thông tin yêu cầu {0} thành công", orderid);
                    if (checkOut != null && checkOut.isOK <= 0)
                    {
                        msg += " do: " + checkOut.msg;
                    }
                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    ucStepTwo.lblOrderStatusText.Text = checkOut.OrderItem.tenStatus;
                }
                else
                {
                    ucStepTwoTM.lblOrderStatusText.Text = checkOut.OrderItem.tenStatus;
                }

                // Cards are fetched again by id, and the loader picks its panel by whether payment
                // is cash.
                LoadTicketOrderFromDatatabse(orderInput.orderId.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Keeps the card panels and the price group sized against the buttons below them when the
        /// form resizes.
        /// </summary>
        private void frmBanVeChuyenDoi_Resize(object sender, EventArgs e)
        {
            try
            {
                if (ucPanelPhai != null)
                {
                    ucPanelPhai.grpProductPrice.Height = ucPanelPhai.grpSoBanIn.Top - 70;
                    ucPanelPhai.grpProductPrice.AutoScroll = true;
                }
                if (ucStepTwoTM != null)
                {
                    // Panel height is the back button's bottom minus 100, so a bottom at 600 gives
                    // a 500-pixel panel.
                    ucStepTwoTM.pListTicket.Height = (ucStepTwoTM.btnQuayLai.Bottom - 100);
                }
                if (ucStepTwo != null)
                {
                    ucStepTwo.pWebView.Height = (ucStepTwo.btnQuayLai.Bottom - 100);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Prints each ticket in ListTicket on the configured ticket printer, after checking that a
        /// printer name and tickets exist.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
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
                foreach (var v in ListTicket)
                {
                    // A printer error inside print is caught per ticket, so the loop goes on;
                    // invalid Base64 throws before print's own try block and stops the remaining
                    // tickets.
                    this.print(v.qrCodeArrayByte);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Decodes the Base64 payload the same way as TicketToAztechCode, escaped and then read as
        /// ISO-8859-1 text, and sends that text to QRAztechPrinter for the printer named in
        /// settings.
        /// </summary>
        private void print(string strContentQR)
        {
            string strPrinterName = "";
            byte[] bytes = Convert.FromBase64String(strContentQR);
            string hexEsString = BitConverter.ToString(bytes);
            List<byte> chunksDS = new List<byte>();
            SelviDex.QuayVe.reader.Helper.EscapeChar(bytes.ToList<byte>(), chunksDS);
            var textStringBytes = chunksDS.ToArray();
            string textStringDS = Encoding.GetEncoding("ISO-8859-1").GetString(textStringBytes);

            try
            {
                strPrinterName = GlobalData._setting.TicketPrinterName;
                QRAztechPrinter qRAztechPrinter = new QRAztechPrinter(textStringDS, strPrinterName);
                qRAztechPrinter.Print();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Matches on Form.Name, not on type, and returns true at the first open form with that
        /// name.
        /// </summary>
        bool IsFormOpen(string formName)
        {
            // Duyệt qua tất cả các form đang mở trong ứng dụng
            foreach (Form form in Application.OpenForms)
            {
                // Kiểm tra nếu tên form giống với tên cần kiểm tra
                if (form.Name == formName)
                {
                    return true; // Form đang mở
                }
            }
            return false; // Form không mở
        }

        /// <summary>
        /// Returning true marks the key as handled, so it never reaches the focused control. Only
        /// keys let through update _lastKeyDown: with a key repeating every 30 ms, those at 30 and
        /// 60 ms are dropped and the one at 90 ms passes.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Debounce: chặn keydown lặp lại trong vòng 0.09 giây
            if ((DateTime.Now - _lastKeyDown).TotalMilliseconds < 90)
            {
                return true; // chặn lặp phím
            }

            _lastKeyDown = DateTime.Now;

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// WM_INPUT messages are handed to the raw-input handler while there is one (Load creates
        /// it, FormClosing drops it) and then still passed to the base procedure, so normal
        /// message handling continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == RawInputHandler.WM_INPUT && _rawInput != null)
            {
                // The lParam of WM_INPUT is the handle of the raw-input data, which the handler
                // reads.
                _rawInput.ProcessRawInput(m.LParam);
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Scanner data is handled later on the UI thread through BeginInvoke, and fills fields
        /// only when step one is the active control and its CCCD box has focus.
        /// </summary>
        private void RawInput_ScannerRead(string data)
        {
            BeginInvoke(new Action(() =>
            {
                var currentControl = this.ActiveControl;
                if (currentControl != null && currentControl.Name == "ucVeLuotStep1ChuyenDoi")
                {
                    var uc = this.ActiveControl as ucVeLuotStep1ChuyenDoi;
                    if (uc != null)
                    {
                        var focusedControl = uc.GetFocusedControl();
                        if (focusedControl != null && focusedControl.Name == "txtCCCD")
                        {
                            // Trailing spaces and non-breaking spaces are removed, then the text
                            // is split on "|"; fewer than four fields are ignored. "A|B|C|D" puts
                            // A in the box and "C-D" in the name label.
                            string temp = Regex.Replace(data, @"[\s\u00A0]+$", "");
                            string[] parts = temp.Split('|');
                            if (parts == null || parts.Count() < 4)
                            {
                                return;
                            }
                            // Setting Text does not run the passenger lookup; that happens when
                            // the box is validated or Enter is pressed.
                            focusedControl.Text = parts[0];
                            uc.lblHoTen.Text = parts[2] + "-" + parts[3];
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Unsubscribes from the scanner and drops the handler, so WndProc stops forwarding
        /// WM_INPUT; any exception here is ignored so closing goes on.
        /// </summary>
        private void frmBanVeChuyenDoi_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_rawInput != null)
                {
                    _rawInput.ScannerRead -= RawInput_ScannerRead;
                    _rawInput = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
