/*
 * Looks up an earlier ticket, prices a new order against it, creates that order and then shows,
 * pays for and prints its tickets. The earlier ticket is found through the search box, which the
 * raw-input scanner can fill, or through an NFC or QR read; EMV reads open a transaction log
 * instead. The found ticket is kept in _oldTicketItem, whose station and money set the price,
 * while category, product, station and payment choices collect in the shared _orderTicketItem. The
 * confirm handlers send that order from a pool thread and then replace step one with the TienMat
 * or ChuyenKhoan step-two view. Load must build step one and the header and left panels before the
 * buttons that fill them, and Shown then opens the readers and the WMI device watchers.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZXing;
using ZXing.Rendering;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using QuayVeSettingDto = SelviDex.Dto.QuayVeSettingDto;

namespace IxroVio
{
    public partial class frmTraCuu : Form
    {
        private Form currentChildForm;

        /// <summary>
        /// Holds every category type returned at load, Free included, although InitButtonCategory
        /// gives Free no button.
        /// </summary>
        private List<CategoryType> currLstCatogryTypes;
        private CategoryType currCategoryType;
        /// <summary>
        /// Holds the product types that InitButtonCategory turns into radio buttons, one per type.
        /// </summary>
        private List<ProductType> currLstProductTypes;
        /// <summary>
        /// Station list taken from GlobalData.ListGaTuyen2A. Station-name lookups and the ListGa
        /// filter search this list by id.
        /// </summary>
        private List<Station> currStationTuyen2A;
        private List<Station> currStationTuyen31;
        private List<long> currListPrices;
        /// <summary>
        /// Holds the tickets last drawn in a step-two grid. btnPrint_Click prints exactly this
        /// list, and LoadStepOne sets it back to null.
        /// </summary>
        private List<QuayVeSettingDto.QuayVeTicket> ListTicket;

        /// <summary>
        /// Gives the size of each category button and the x offset of the first one.
        /// InitButtonCategory uses them to lay the buttons out edge to edge.
        /// </summary>
        private int buttonWidth = 80;
        private int buttonHeight = 40;
        private int margin = 10;
        /// <summary>
        /// Full path of TabTip.exe. It stays null when InitKeyboardPath finds the file in neither
        /// Program Files folder.
        /// </summary>
        private string _keyboardPath;
        /// <summary>
        /// The ticket found by the last search. Its stationId and money set the price difference in
        /// InitOrderMoneyByGaDiDen, and its ticketId is sent as oldTicketId by XacNhanThanhToan.
        /// </summary>
        QuayVeSettingDto.QuayVeTicket _oldTicketItem;
        /// <summary>
        /// The order being built. Station, category, product and payment handlers write into it.
        /// InitOrderTicketData, XacNhanThanhToan and both step-two views read from it.
        /// </summary>
        OrderTicketItem _orderTicketItem;

        /// <summary>
        /// These child controls are rebuilt by the Load* methods. Each call makes a new instance,
        /// so its event handlers are wired onto that new instance.
        /// </summary>
        ucSearchTicket ucTraCuu;
        ucVeLuotStep1BoSung ucStepOne;
        ucVeLuotStep2 ucStepTwo;
        ucVeLuotStep2TM ucStepTwoTM;
        ucPanelHeader ucPanelDau;
        ucPanelLeft ucPanelTrai;
        ucPanelRight ucPanelPhai;

        /// <summary>
        /// Receives the WM_INPUT messages that WndProc forwards and raises ScannerRead for them.
        /// </summary>
        private RawInputHandler _rawInput;


        /// <summary>
        /// The serial readers. InitReaderDevice creates them only when a port was resolved, and
        /// unplugging or closing disposes them and sets them to null.
        /// </summary>
        private QRReader qrReader;
        private EmvReader emvReader;

        /// <summary>
        /// WMI watchers for device arrival and removal. Shown starts them and FormClosing stops
        /// them.
        /// </summary>
        private ManagementEventWatcher PluginReaderWatcher;
        private ManagementEventWatcher PlugoutReaderWatcher;

        /// <summary>
        /// These are static, so the two-second debounce timestamps are shared by every instance of
        /// this form.
        /// </summary>
        private static DateTime lastInsertTime = DateTime.MinValue;
        private static DateTime lastRemoveTime = DateTime.MinValue;
        private static readonly TimeSpan debounce = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Set when an NFC ticket card arrives and cleared by CardRemoved.
        /// </summary>
        private bool bIsExistCard = false;
        /// <summary>
        /// Bytes of the last accepted NFC, QR or EMV read. The QR and EMV handlers compare against
        /// it to drop repeats.
        /// </summary>
        private byte[] _lastRawData;
        /// <summary>
        /// Reference time for the 50 ms key filter in ProcessCmdKey. While it holds its year-2000
        /// start value, the filter lets every key through.
        /// </summary>
        private DateTime _lastKeyDown = new DateTime(2000, 1, 1);
        /// <summary>
        /// Length in seconds of the repeat window shared by all three readers.
        /// </summary>
        private int? _duplicateWindowSeconds = 3;
        private string _lastDeviceID = string.Empty;
        /// <summary>
        /// Time of the last accepted reader input. Its year-2000 start value lets the first read
        /// through.
        /// </summary>
        private DateTime _lastUpdate = new DateTime(2000, 1, 1);

        public frmTraCuu()
        {
            // Builds only the designer layout. The step views and their handlers are added later
            // in Load.
            InitializeComponent();
            // Resolves the keyboard path once. ShowVirtualKeyboard then only reads _keyboardPath.
            InitKeyboardPath();
        }

        private void frmTraCuu_Load(object sender, EventArgs e)
        {
            try
            {
                // _orderTicketItem is created first because LoadStepOne, through
                // InitOrderTicketData, already writes to it. TienMat is the starting payment
                // method, and KieuTinhTien 0 makes LoadStepOne build the ListGa grid.
                _orderTicketItem = new OrderTicketItem();
                _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;
                _orderTicketItem.KieuTinhTien = 0;
                _orderTicketItem.IsKhachCKTKCongTy = false;
                // The order of these calls matters. Step one must exist before the category and
                // station builders touch ucStepOne, and the left and header panels must exist
                // before InitButtonGa and InitButtonCategory fill their group boxes.
                LoadStepOne();
                LoadPanelLeft();
                LoadPanelHeader();
                // When there are no category types, no category, product or station buttons are
                // made, and the form stays open with empty panels.
                var listCatTypes = DanhMucBll.GetAllCategoryType();
                if (listCatTypes != null && listCatTypes.Items != null && listCatTypes.Items.Any())
                {
                    InitButtonCategory(listCatTypes);
                    InitButtonGa();
                    InitOrderTicketData();
                }

                // Set here as well because InitButtonGa, which also assigns it, only runs when
                // category types exist.
                this.currStationTuyen2A = GlobalData.ListGaTuyen2A;
                // Putting focus on the search box starts the touch keyboard through
                // TxtOldTicket_GotFocus.
                this.ucTraCuu.txtOldTicket.Focus();
                // The form's handle is passed in. WndProc forwards each WM_INPUT message to this
                // handler, which raises ScannerRead.
                _rawInput = new RawInputHandler(this.Handle);
                _rawInput.ScannerRead += RawInput_ScannerRead;
                // Only resolves the COM ports from the settings. The readers themselves are opened
                // in Shown.
                InitSettingEMV_QRCOMPORT();
            }
            catch (Exception ex)
            {
                // Any load failure closes the form after the message, so a half-built screen does
                // not stay open.
                MessageBox.Show("Lỗi: load bán vé lượt " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                this.Close();
            }

        }

        private void frmTraCuu_Shown(object sender, EventArgs e)
        {
            try
            {
                // Readers are opened once the form is first shown, using the ports resolved in
                // Load.
                InitReaderDevice();
                // EventType 2 of Win32_DeviceChangeEvent is device arrival. EventArrived is raised
                // on a WMI thread, not on the UI thread.
                var queryInsert = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2");
                PluginReaderWatcher = new ManagementEventWatcher(queryInsert);
                PluginReaderWatcher.EventArrived += PluginReaderWatcher_EventArrived;
                PluginReaderWatcher.Start();

                // EventType 3 is device removal.
                var queryRemove = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3");
                PlugoutReaderWatcher = new ManagementEventWatcher(queryRemove);
                PlugoutReaderWatcher.EventArrived += PlugoutReaderWatcher_EventArrived;
                PlugoutReaderWatcher.Start();

                // Each status button reflects its reader's state at the moment the form is first
                // shown. It is green with the on text when the reader exists and reports Status
                // true, and has the control colour otherwise.
                Button toggleBtnQR = new Button();
                toggleBtnQR.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                toggleBtnQR.Width = 80;
                toggleBtnQR.Height = 40;
                toggleBtnQR.Font = new Font("Segoe UI", 8f);
                toggleBtnQR.Text = qrReader != null && qrReader.Status ? "Qr bật" : "Qr tắt";
                // Placed 50 px above the bottom of the left panel, so the 40 px button leaves 10
                // px below it.
                toggleBtnQR.Location = new Point(ucPanelTrai.Left + 10, ucPanelTrai.Height - 50);
                toggleBtnQR.FlatStyle = FlatStyle.Flat;
                toggleBtnQR.FlatAppearance.BorderSize = 2;
                toggleBtnQR.FlatAppearance.BorderColor = Color.DimGray;
                toggleBtnQR.BackColor = (qrReader != null && qrReader.Status) ? Color.Green : SystemColors.Control;
                ucPanelTrai.Controls.Add(toggleBtnQR);

                Button toggleBtnEMV = new Button();
                toggleBtnEMV.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                toggleBtnEMV.Width = 80;
                toggleBtnEMV.Height = 40;
                toggleBtnEMV.Text = (emvReader != null && emvReader.Status) ? "Emv bật" : "Emv tắt";
                toggleBtnEMV.FlatStyle = FlatStyle.Flat;
                toggleBtnEMV.Font = new Font("Segoe UI", 8f);
                toggleBtnEMV.FlatAppearance.BorderSize = 2;
                toggleBtnEMV.FlatAppearance.BorderColor = Color.DimGray;
                toggleBtnEMV.BackColor = (emvReader != null && emvReader.Status) ? Color.Green : SystemColors.Control;
                // The x position is the QR button's width plus 20, which is 100. With the QR
                // button at 10 and 80 px wide, the gap between the two buttons is 10 px.
                toggleBtnEMV.Location = new Point(toggleBtnQR.Width + 20, ucPanelTrai.Height - 50);
                ucPanelTrai.Controls.Add(toggleBtnEMV);
            }
            catch (Exception ex)
            {
                // A failure here only raises a tray notice. The form stays usable without readers.
                ShowSystemNotification("Cảnh báo", ex.Message);
                GlobalData._log.Error(ex);
            }
        }

        private void frmTraCuu_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Each reader is released and its field cleared, so later code finds no reader.
                if (qrReader != null)
                {
                    qrReader.DisposeReader();
                    qrReader = null;
                }

                if (emvReader != null)
                {
                    emvReader.DisposeReader();
                    emvReader = null;
                }

                if (PluginReaderWatcher != null)
                {
                    // The handler is detached before Stop and Dispose, and the field is then set
                    // to null.
                    PluginReaderWatcher.EventArrived -= PluginReaderWatcher_EventArrived;
                    PluginReaderWatcher.Stop();
                    PluginReaderWatcher.Dispose();
                    PluginReaderWatcher = null;
                }
                if (PlugoutReaderWatcher != null)
                {
                    PlugoutReaderWatcher.EventArrived -= PlugoutReaderWatcher_EventArrived;
                    PlugoutReaderWatcher.Stop();
                    PlugoutReaderWatcher.Dispose();
                    PlugoutReaderWatcher = null;
                }
            }
            catch (Exception ex)
            {
                // Errors while closing are only logged and do not cancel the close.
                GlobalData._log.Error("Lỗi khi Dispose watcher: " + ex.Message);
            }
        }
        public void LoadStepOne()
        {
            // A fresh step one has no ticket grid, so printing has nothing until a step-two view
            // loads tickets again.
            ListTicket = null;
            // Clearing pBodyCenter also removes pBodyTop and pBodyUnder, which the designer put
            // there. Both are added back below, and that is what lets step one return after a
            // step-two view has replaced them.
            pBodyCenter.Controls.Clear();
            pBodyTop.Controls.Clear();
            pBodyUnder.Controls.Clear();
            // A new search control is made on each call, so these handlers are attached to a fresh
            // instance and not added a second time.
            ucTraCuu = new ucSearchTicket(this);
            ucTraCuu.Dock = DockStyle.Fill;
            ucTraCuu.txtOldTicket.KeyDown += new KeyEventHandler(TxtOldTicket_KeyDown);
            ucTraCuu.txtOldTicket.GotFocus += new EventHandler(TxtOldTicket_GotFocus);
            ucTraCuu.txtOldTicket.LostFocus += new EventHandler(TxtOldTicket_LostFocus);
            ucTraCuu.btnCCCD.Click += new EventHandler(BtnCCCD_Click);
            pBodyTop.Controls.Add(ucTraCuu);
            pBodyCenter.Controls.Add(pBodyTop);

            // Both payment radios share one handler, which tells them apart by Name.
            ucStepOne = new ucVeLuotStep1BoSung(this);
            ucStepOne.Dock = DockStyle.Fill;
            ucStepOne.rdPhuongThucTM.CheckedChanged += new EventHandler(RadioButtonPhuongThucTT_CheckedChanged);
            ucStepOne.rdPhuongThucCK.CheckedChanged += new EventHandler(RadioButtonPhuongThucTT_CheckedChanged);
            ucStepOne.txtSoBanIn.TextChanged += new EventHandler(txtSoBanIn_TextChanged);
            ucStepOne.txtTicketPrice.TextChanged += new EventHandler(txtTicketPrice_TextChanged);
            ucStepOne.btnXacNhan.Click += new EventHandler(BtnXacNhan_Click);
            ucStepOne.txtNhanTienMat.Validating += new System.ComponentModel.CancelEventHandler(TxtNhanTienMat_Validating);
            ucStepOne.chkKhachCKTKCongTy.CheckedChanged += new EventHandler(ChkKhachCKTKCongTy_CheckedChanged);
            // Confirm starts disabled. OldTicketSearch_Click enables it once a found ticket passes
            // its checks.
            ucStepOne.btnXacNhan.Enabled = false;
            pBodyUnder.Controls.Add(ucStepOne);
            pBodyCenter.Controls.Add(pBodyUnder);
            // Must run after the new ucTraCuu exists, because it clears that control's labels and
            // wires its search button.
            InitOldTicketSearch();
            // Resets the dates, SoBanIn, order id and status, and refreshes the step-one labels.
            // Category, product and station choices already in _orderTicketItem are kept.
            InitOrderTicketData();
            // Load and the station click handlers set KieuTinhTien to 0, and in that case the
            // ListGa grid is rebuilt here.
            if (_orderTicketItem.KieuTinhTien == 0)
            {
                InitDanhSachGaLenXuongByGaDiDen();
            }
        }

        private void BtnCCCD_Click(object sender, EventArgs e)
        {
            frmPrintCCCD3 frg = new frmPrintCCCD3();
            frg.ShowDialog();
            // A cancelled dialog leaves the search box untouched.
            if (frg.DialogResult != DialogResult.OK)
            {
                return;
            }
            // Only fills the search box. The search itself runs when the user presses Enter or
            // clicks the search button.
            this.ucTraCuu.txtOldTicket.Text = frg._CCCD;
        }

        private void ChkKhachCKTKCongTy_CheckedChanged(object sender, EventArgs e)
        {
            // Only records the flag. XacNhanThanhToan sends it with the order as
            // isKhachCKTKCongTy.
            _orderTicketItem.IsKhachCKTKCongTy = this.ucStepOne.chkKhachCKTKCongTy.Checked;
        }

        /// <summary>
        /// Step two for the e-wallet flow. The right and step-one panels are disposed and set to
        /// null, so any later code that touches them must check for null. The left panel is only
        /// hidden, and going back shows it again. Tickets are then loaded into pWebView.
        /// </summary>
        public void LoadStepTwo()
        {
            if (this.ucPanelPhai != null)
            {
                this.ucPanelPhai.Visible = false;
                this.ucPanelPhai.Dispose();
                this.ucPanelPhai = null;
            }
            if (this.ucPanelTrai != null)
            {
                this.ucPanelTrai.Visible = false;
            }

            if (this.pBodyLeft != null)
            {
                this.pBodyLeft.Visible = false;
            }

            if (this.ucStepOne != null)
            {
                this.ucStepOne.Visible = false;
                this.ucStepOne.Dispose();
                this.ucStepOne = null;
            }
            // Clearing pBodyCenter removes pBodyTop and pBodyUnder along with the search view.
            // LoadStepOne adds them back.
            pBodyCenter.Controls.Clear();
            // This view holds pWebView, which first shows the ticket grid and can later show the
            // payUrl page.
            ucStepTwo = new ucVeLuotStep2(this);
            ucStepTwo.Dock = System.Windows.Forms.DockStyle.Fill;
            ucStepTwo.AutoScroll = true;
            // The same three handlers are wired onto the TienMat view in LoadStepTwoTM.
            ucStepTwo.btnOrderSearch.Click += new System.EventHandler(this.btnOrderSearch_Click);
            ucStepTwo.btnQuayLai.Click += new System.EventHandler(this.BtnQuayLai_Click);
            ucStepTwo.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            pBodyCenter.Controls.Add(ucStepTwo);
            // OrderId is the value XacNhanThanhToan returned, so the search box starts on the
            // order just made.
            ucStepTwo.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwo.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwo.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwo.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwo.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwo.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            // The argument is not used. The station names come from listStations, which the
            // confirm flow copied from the order it read back.
            var ConvertListStationName = ConvertTenGaByListStation(_orderTicketItem.listStations);
            // A non-empty first-last station text replaces the GaDen name in this label.
            ucStepTwo.lblGaDenText.Text = string.IsNullOrEmpty(ConvertListStationName) ? ucStepTwo.lblGaDenText.Text : ConvertListStationName;
            // Uses nullable arithmetic, so a null Money fails the test and the label shows 0.
            // Example: Money 15000 and SoBanIn 2 show 30.000 in vi-VN grouping.
            ucStepTwo.lblAmountPaid.Text = (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1) ? (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) : "0";
            ucStepTwo.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";
            // OrderId must have a value at this point. The grid goes into pWebView because
            // PaymentMethod is not TienMat.
            LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value);
        }

        public void LoadStepTwoTM()
        {
            // Tears down the same panels as LoadStepTwo. The right panel and step one are
            // disposed, and the left panel is only hidden.
            if (this.ucPanelPhai != null)
            {
                this.ucPanelPhai.Visible = false;
                this.ucPanelPhai.Dispose();
                this.ucPanelPhai = null;
            }
            if (this.ucPanelTrai != null)
            {
                this.ucPanelTrai.Visible = false;
            }

            if (this.pBodyLeft != null)
            {
                this.pBodyLeft.Visible = false;
            }

            if (this.ucStepOne != null)
            {
                this.ucStepOne.Visible = false;
                this.ucStepOne.Dispose();
                this.ucStepOne = null;
            }
            pBodyCenter.Controls.Clear();
            // The TienMat view lists tickets in pListTicket, four per row instead of three.
            // LoadTicketOrderFromDatatabse chooses the view with the same PaymentMethod test.
            ucStepTwoTM = new ucVeLuotStep2TM(this);
            ucStepTwoTM.Dock = System.Windows.Forms.DockStyle.Fill;
            ucStepTwoTM.AutoScroll = true;
            ucStepTwoTM.btnOrderSearch.Click += new System.EventHandler(this.btnOrderSearch_Click);
            ucStepTwoTM.btnQuayLai.Click += new System.EventHandler(this.BtnQuayLai_Click);
            ucStepTwoTM.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            pBodyCenter.Controls.Add(ucStepTwoTM);
            ucStepTwoTM.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwoTM.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwoTM.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwoTM.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwoTM.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwoTM.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            var ConvertListStationName = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwoTM.lblGaDenText.Text = string.IsNullOrEmpty(ConvertListStationName) ? ucStepTwoTM.lblGaDenText.Text : ConvertListStationName;

            ucStepTwoTM.lblAmountPaid.Text = (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1) ? (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) : "0";
            ucStepTwoTM.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";
            // Draws the order's tickets right away. This view gets no payUrl page and no status
            // poll.
            LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value);
        }
        public void LoadPanelHeader()
        {
            // Replaces the header control. Category and product buttons must be built after this,
            // into ucPanelDau's group boxes.
            pLuotHeader.Controls.Clear();
            ucPanelDau = new ucPanelHeader(this);
            ucPanelDau.Dock = DockStyle.Fill;
            pLuotHeader.Controls.Add(ucPanelDau);
        }

        public void LoadPanelLeft()
        {
            // Replaces the left panel. InitButtonGa fills its station groups, and Shown adds the
            // reader status buttons to it.
            pBodyLeft.Controls.Clear();
            ucPanelTrai = new ucPanelLeft(this);
            ucPanelTrai.Dock = DockStyle.Fill;
            pBodyLeft.Controls.Add(ucPanelTrai);
        }

        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            // Target size in pixels of the square Aztec image, the same as the 150 px picture
            // boxes.
            int size = 150;
            // The ticket payload arrives Base64-encoded. A malformed string throws FormatException
            // to the caller.
            byte[] byteArray = System.Convert.FromBase64String(qrCodeArrayByte);
            var RemoveEscapeChar = new List<byte>();
            // Helper.EscapeChar reads the decoded bytes and fills RemoveEscapeChar, which becomes
            // the text that gets encoded.
            Helper.EscapeChar(byteArray.ToList(), RemoveEscapeChar);
            // ISO-8859-1 maps each byte from 0 to 255 to the character with the same code, so the
            // barcode writer receives the byte values unchanged.
            string dataConvert = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(RemoveEscapeChar.ToArray());

            // PureBarcode with a margin of 0 draws only the symbol, with no human-readable text
            // and no quiet zone.
            ZXing.BarcodeWriterPixelData writer = new ZXing.BarcodeWriterPixelData
            {
                Format = ZXing.BarcodeFormat.AZTEC,
                Options = new ZXing.Common.EncodingOptions
                {
                    Width = size,    // Aztec Code là mã 2D, dùng width
                    Height = size,
                    Margin = 0,
                    PureBarcode = true
                }
            };
            ZXing.Rendering.PixelData pixelData = writer.Write(dataConvert);

            // Format32bppRgb uses 4 bytes per pixel, so each row is exactly Width*4 bytes with no
            // padding. That lets the writer's flat pixel array be copied in one block.
            Bitmap barcodeBitmap = new Bitmap(pixelData.Width, pixelData.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            System.Drawing.Imaging.BitmapData bitmapData = barcodeBitmap.LockBits(
                new Rectangle(0, 0, pixelData.Width, pixelData.Height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppRgb
            );

            try
            {
                Marshal.Copy(pixelData.Pixels, 0, bitmapData.Scan0, pixelData.Pixels.Length);
            }
            catch
            {
                // A failed copy returns null. The finally block below still unlocks the bitmap.
                return null;
            }
            finally
            {
                // UnlockBits runs on both the success and the failure path.
                barcodeBitmap.UnlockBits(bitmapData);
            }
            return barcodeBitmap;
        }

        public void LoadTicketOrderFromDatatabse(long OrderId, bool IsXuatVe = false)
        {
            // With no order yet (id 0 or less), the method returns before clearing anything, so
            // the current grid stays.
            if (OrderId <= 0) return;
            QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
            input2.orderId = OrderId;
            input2.ticketId = 0;
            // The logged-in user name is sent with every ticket query in this form.
            input2.username = GlobalData._LoginData.data.user.userName;
            // Grid geometry in pixels: each cell is 200x220, the first row starts at y 20 and the
            // first column at x 10.
            int widthBox = 200;
            int heightBox = 220;
            int topY = 20;
            int marginY = 5;
            int marginX = 10;

            int itemsPerRow = 3;
            // TienMat orders use the pListTicket view with four tickets per row, and other payment
            // methods use pWebView with three. The matching step-two view must already exist.
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                itemsPerRow = 4;
                // The panel is cleared before drawing, so a reload from the search button or from
                // the payment poll replaces the grid instead of stacking on it.
                this.ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                this.ucStepTwo.pWebView.Controls.Clear();
            }
            // Success needs isOK above 0 and at least one ticket. Otherwise the cleared panel
            // stays empty and ListTicket keeps its previous value.
            var resOrder = QuayVeBll.ListTicketByOrderId(input2);
            if (resOrder.isOK > 0 && resOrder.tickets != null && resOrder.tickets.Any())
            {
                int totalHBox = 0;
                // Kept so that btnPrint_Click can print these tickets.
                ListTicket = resOrder.tickets;
                // The row count is the ceiling of tickets divided by tickets per row. Example: 5
                // tickets at 4 per row give 5/4 = 1, plus 1 for the remainder, so 2 rows.
                int rowTicketCount = resOrder.tickets.Count() / itemsPerRow;
                rowTicketCount = (resOrder.tickets.Count() % itemsPerRow) != 0 ? rowTicketCount + 1 : rowTicketCount;
                for (int i = 0; i < rowTicketCount; i++)
                {
                    // Rows are 220 px apart starting at y 20, so row 0 is at 20 and row 1 at 240.
                    int currentY = ((i * heightBox) + topY);
                    totalHBox += currentY > 0 ? heightBox : currentY;
                    for (int j = 0; j < itemsPerRow; j++)
                    {
                        // Tickets fill a row from left to right and then move down. Example at 4
                        // per row: index 5 is row 1, column 1, drawn at x 210 and y 240. Cells
                        // past the last ticket are skipped.
                        int indexTicket = (i * itemsPerRow) + j;
                        var item = indexTicket < resOrder.tickets.Count() ? resOrder.tickets[indexTicket] : null;
                        if (item != null)
                        {
                            int currentX = (j * widthBox) + marginX;
                            GroupBox groupBox = new GroupBox();
                            groupBox.Size = new System.Drawing.Size(widthBox, heightBox);
                            groupBox.Location = new System.Drawing.Point(currentX, currentY);

                            Label lb1 = new Label();
                            int lb1X = (groupBox.ClientSize.Width - lb1.Width) / 2;
                            int lb1Y = marginX;
                            string ticketIdText = "Mã vé: ";
                            ticketIdText += item.ticketId;
                            // A ticket with an oldTicketId above 0 is marked (B). Otherwise a
                            // ticket with inOut above 0 is marked (R). When both hold, (B) wins.
                            if (item.oldTicketId > 0)
                            {
                                ticketIdText += " (B)";
                            }
                            else if (item.inOut > 0)
                            {
                                ticketIdText += " (R)";
                            }
                            lb1.Text = ticketIdText;
                            lb1.AutoSize = true;
                            lb1.Location = new System.Drawing.Point(lb1X, lb1Y);
                            lb1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb1);

                            int pictureWidth = 150; // Kích thước pictureBox
                            int pictureHeight = 150;
                            PictureBox pictureBox = new PictureBox();
                            // Centres the 150 px picture horizontally inside the group box.
                            int pictureX = (groupBox.ClientSize.Width - pictureWidth) / 2;
                            int pictureY = 2 * marginX;
                            pictureBox.Size = new System.Drawing.Size(pictureWidth, pictureHeight);
                            pictureBox.Location = new System.Drawing.Point(pictureX, pictureY);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            {
                                // The picture is only filled when qrCodeArrayByte is non-empty.
                                // The image itself is a QR code of qrCodeData at error-correction
                                // level Q, 5 pixels per module, shrunk to fit by Zoom.
                                if (item.qrCodeArrayByte != null && item.qrCodeArrayByte.Any())
                                {
                                    QRCoder.QRCodeGenerator qrcg = new QRCoder.QRCodeGenerator();
                                    QRCode qRCode = new QRCode(qrcg.CreateQrCode(item.qrCodeData, QRCoder.QRCodeGenerator.ECCLevel.Q));
                                    Bitmap qrCodeAsBitmap = qRCode.GetGraphic(5);
                                    pictureBox.Image = qrCodeAsBitmap;
                                    pictureBox.Refresh();
                                }
                            }
                            groupBox.Controls.Add(pictureBox);

                            Label lb2 = new Label();
                            lb2.AutoSize = true;
                            int lb2X = marginY;
                            int lb2Y = pictureHeight + (2 * marginX) + 10;
                            // Product type 1 shows only validFrom. Any other type shows
                            // validFrom-validUntil, both in dd/MM/yyyy form.
                            string times = item.productTypeId != 1 ? $"{item.validFrom.Value.ToString("dd/MM/yyyy")}-{item.validUntil.Value.ToString("dd/MM/yyyy")}" : $"{item.validFrom.Value.ToString("dd/MM/yyyy")}";
                            lb2.Font = new Font("Segoe UI", 8);
                            lb2.Text = times;
                            lb2.Location = new System.Drawing.Point(lb2X, lb2Y);
                            lb2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb2);

                            // Example: money 15000 shows as 15.000 VNĐ under vi-VN grouping, and a
                            // null money shows "...".
                            string priceText = item.money.HasValue ? item.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...";
                            Label lb3 = new Label();
                            lb3.AutoSize = true;
                            int lb3X = marginY;
                            int lb3Y = lb2Y + marginX + 10;
                            lb3.Font = new Font("Segoe UI", 8);
                            lb3.Location = new System.Drawing.Point(lb3X, lb3Y);
                            lb3.Text = "Loại: " + item.productTypeName + "-" + priceText;
                            lb3.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb3);
                            // Uses the same PaymentMethod test as the clear above, so each cell
                            // lands in the panel that was just emptied.
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                this.ucStepTwoTM.pListTicket.Controls.Add(groupBox);
                            }
                            else
                            {
                                this.ucStepTwo.pWebView.Controls.Add(groupBox);
                            }
                        }
                    }
                }
            }
        }

        public void LoadTicketOrderToPrint(List<QuayVeSettingDto.QuayVeTicket> tickets, bool IsXuatVe = false)
        {
            // A null or empty list returns before clearing, so the current grid stays in place.
            if (tickets == null || !tickets.Any()) return;
            int widthBox = 200;
            int heightBox = 220;
            int topY = 20;
            int marginY = 5;
            int marginX = 10;
            // Draws the same grid as LoadTicketOrderFromDatatabse, but from the list passed in
            // rather than from a server query.
            int itemsPerRow = 3;
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                itemsPerRow = 4;
                this.ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                this.ucStepTwo.pWebView.Controls.Clear();
            }
            if (tickets != null && tickets.Any())
            {
                int totalHBox = 0;
                // This list becomes the one that btnPrint_Click prints.
                ListTicket = tickets;
                int rowTicketCount = ListTicket.Count() / itemsPerRow;
                rowTicketCount = (tickets.Count() % itemsPerRow) != 0 ? rowTicketCount + 1 : rowTicketCount;
                for (int i = 0; i < rowTicketCount; i++)
                {
                    int currentY = ((i * heightBox) + topY);
                    totalHBox += currentY > 0 ? heightBox : currentY;
                    for (int j = 0; j < itemsPerRow; j++)
                    {
                        int indexTicket = (i * itemsPerRow) + j;
                        var item = indexTicket < ListTicket.Count() ? ListTicket[indexTicket] : null;
                        if (item != null)
                        {
                            int currentX = (j * widthBox) + marginX;
                            GroupBox groupBox = new GroupBox();
                            groupBox.Size = new System.Drawing.Size(widthBox, heightBox);
                            groupBox.Location = new System.Drawing.Point(currentX, currentY);

                            Label lb1 = new Label();
                            int lb1X = (groupBox.ClientSize.Width - lb1.Width) / 2;
                            // The id label and the picture sit 10 px lower than in
                            // LoadTicketOrderFromDatatabse, at y 20 and 30. The date and type
                            // lines stay at y 180 and 200, so the 150 px picture ends exactly
                            // where the dates begin.
                            int lb1Y = marginX + 10;
                            string ticketIdText = "Mã vé:";
                            ticketIdText += item.ticketId;
                            if (item.oldTicketId > 0)
                            {
                                ticketIdText += " (B)";
                            }
                            else if (item.inOut > 0)
                            {
                                ticketIdText += " (R)";
                            }
                            lb1.Text = ticketIdText;
                            lb1.AutoSize = true;
                            lb1.Location = new System.Drawing.Point(lb1X, lb1Y);
                            lb1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb1);

                            int pictureWidth = 150; // Kích thước pictureBox
                            int pictureHeight = 150;
                            PictureBox pictureBox = new PictureBox();
                            int pictureX = (groupBox.ClientSize.Width - pictureWidth) / 2;
                            int pictureY = 2 * marginX + 10;
                            pictureBox.Size = new System.Drawing.Size(pictureWidth, pictureHeight);
                            pictureBox.Location = new System.Drawing.Point(pictureX, pictureY);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            {
                                // Draws an Aztec symbol from the Base64 payload in
                                // qrCodeArrayByte, decoded the same way that print decodes it.
                                if (item.qrCodeArrayByte != null && item.qrCodeArrayByte.Any())
                                {
                                    var bitmapAztech = TicketToAztechCode(item.qrCodeArrayByte);
                                    // The returned bitmap is copied into a new Bitmap for the
                                    // picture box.
                                    pictureBox.Image = new Bitmap(bitmapAztech);
                                    pictureBox.Refresh();
                                }
                            }
                            groupBox.Controls.Add(pictureBox);

                            Label lb2 = new Label();
                            lb2.AutoSize = true;
                            int lb2X = marginY;
                            int lb2Y = pictureHeight + (2 * marginX) + 10;
                            string times = item.productTypeId != 1 ? $"{item.validFrom.Value.ToString("dd/MM/yyyy")}-{item.validUntil.Value.ToString("dd/MM/yyyy")}" : $"{item.validFrom.Value.ToString("dd/MM/yyyy")}";
                            lb2.Font = new Font("Segoe UI", 8);
                            lb2.Text = times;
                            lb2.Location = new System.Drawing.Point(lb2X, lb2Y);
                            lb2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb2);

                            string priceText = item.money.HasValue ? item.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...";
                            Label lb3 = new Label();
                            lb3.AutoSize = true;
                            int lb3X = marginY;
                            int lb3Y = lb2Y + (2 * marginX);
                            lb3.Font = new Font("Segoe UI", 8);
                            lb3.Location = new System.Drawing.Point(lb3X, lb3Y);
                            lb3.Text = "Loại: " + item.productTypeName + "-" + priceText;
                            lb3.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            groupBox.Controls.Add(lb3);
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                this.ucStepTwoTM.pListTicket.Controls.Add(groupBox);
                            }
                            else
                            {
                                this.ucStepTwo.pWebView.Controls.Add(groupBox);
                            }
                        }
                    }
                }
            }

        }

        private void InitButtonCategory(ListCatoryTypeOutput lstCatogryTypes)
        {
            // Keeps every category type, Free included, even though Free gets no button below.
            currLstCatogryTypes = lstCatogryTypes.Items;
            // Both group boxes are emptied first, so running this again does not stack buttons.
            this.ucPanelDau.grpCategoryType.Controls.Clear();
            this.ucPanelDau.grpProductType.Controls.Clear();
            int buttonIndex = 0;
            int allWidth = 0;
            var nonFreeCategories = currLstCatogryTypes.Where(m => m.categoryTypeId != CategoryType.Free).ToList();
            foreach (var item in nonFreeCategories)
            {
                System.Windows.Forms.Button btn = new Button();
                btn.Width = this.buttonWidth;
                btn.Height = this.buttonHeight;
                // Buttons step by their own width of 80 px starting at x 10, so they sit edge to
                // edge at 10, 90 and 170.
                btn.Left = (buttonIndex * buttonWidth) + this.margin;
                btn.Top = 10;
                btn.Name = "btncatorytype" + buttonIndex.ToString();
                allWidth += btn.Left;

                int category = item.categoryTypeId.HasValue ? item.categoryTypeId.Value : 0;
                btn.Text = item.categoryTypeName;
                btn.Tag = item;
                // The first non-Free category is highlighted and preselected in the order.
                if (buttonIndex == 0)
                {
                    btn.BackColor = SystemColors.ActiveCaption;
                    _orderTicketItem.CategoryItem = item;
                }

                // The handler is wired after the highlight, and nothing here raises Click.
                btn.Click += new EventHandler(ButtonCatgoryType_Click);
                this.ucPanelDau.grpCategoryType.Controls.Add(btn);
                buttonIndex++;
            }
            // Product types are requested with argument 0 and shown as radio buttons, ten per row.
            var resItemCategory = DanhMucBll.GetProductTypesByLoaiVe(0);
            if (resItemCategory != null && resItemCategory.Items != null && resItemCategory.Items.Any())
            {
                currLstProductTypes = resItemCategory.Items;
                int widthPrice = 70;
                int marginXY = 5;
                int posX = 20;
                int buttonsPerRow = 10;
                // The row count is the ceiling of count divided by 10, so 12 types give 2 rows.
                int rowCat = resItemCategory.Items.Count() / buttonsPerRow;
                if (resItemCategory.Items.Count() % buttonsPerRow != 0) rowCat += 1;
                for (int i = 0; i < rowCat; i++)
                {
                    marginXY = i != 0 ? (i * marginXY) : 5;
                    for (int j = 0; j < buttonsPerRow; j++)
                    {
                        int indexPrice = (i * buttonsPerRow) + j;
                        var item = indexPrice < resItemCategory.Items.Count() ? resItemCategory.Items[indexPrice] : null;
                        if (item != null)
                        {
                            RadioButton rd = new RadioButton();
                            rd.Name = "rdProductType_" + j.ToString();
                            rd.AutoSize = true;
                            rd.Font = new Font(rd.Font.FontFamily, 8f, rd.Font.Style);
                            rd.UseCompatibleTextRendering = true;
                            // The x position steps 70 px from 20, so the tenth radio of a row sits
                            // at 650.
                            rd.Location = new System.Drawing.Point((widthPrice * j) + posX, marginXY);
                            rd.Top = 20;
                            rd.Text = item.typeName;
                            rd.Tag = item;
                            // Radio j = 0 starts checked and its type is stored as
                            // ProductTypeItem. This happens before CheckedChanged is wired, so the
                            // initial check does not run RadioButton_CheckedChanged.
                            rd.Checked = j > 0 ? false : true;
                            _orderTicketItem.ProductTypeItem = j > 0 ? _orderTicketItem.ProductTypeItem : item;
                            rd.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
                            // Thêm radio button vào GroupBox
                            this.ucPanelDau.grpProductType.Controls.Add(rd);
                        }
                    }
                }
            }
        }
        private void InitOldTicketSearch()
        {
            // Forgets the old ticket, so InitOrderMoneyByGaDiDen prices at 0 until a new search
            // succeeds.
            _oldTicketItem = null;
            _orderTicketItem.OldTicketId = 0;
            this.ucTraCuu.txtOldTicket.Text = string.Empty;
            this.ucTraCuu.lblValidDateText.Text = "...";
            this.ucTraCuu.lblGaDiText.Text = "...";
            this.ucTraCuu.lblMoney.Text = "...";
            this.ucTraCuu.lblOldTicketStatusText.Text = "...";
            // Wired onto the ucTraCuu that LoadStepOne just created, so each new instance gets
            // exactly one handler.
            ucTraCuu.btnOldTicketSearch.Click += new EventHandler(BtnOldTicketSearch_Click);
        }
        private void InitOrderTicketData()
        {
            // Both dates are reset to the current time. XacNhanThanhToan sends them as validFrom
            // and validUntil.
            _orderTicketItem.ValidFrom = DateTime.Now;
            _orderTicketItem.ValidUntil = DateTime.Now;
            // An OrderId of 0 and an empty status mean that no order has been made yet.
            _orderTicketItem.SoBanIn = 1;
            _orderTicketItem.OrderId = 0;
            _orderTicketItem.OrderStatus = string.Empty;
            // Changing this text runs txtSoBanIn_TextChanged, which recomputes lblThanhTien.
            this.ucStepOne.txtSoBanIn.Text = _orderTicketItem.SoBanIn.ToString();
            this.ucStepOne.lblValidDateText.Text = _orderTicketItem.ValidFrom.Value.ToString("dd-MM-yyyy");
            this.ucStepOne.lblPassengerCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            this.ucStepOne.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            // Builds GaDi-GaDen, or just whichever part is set.
            this.ucStepOne.lblGaDiText.Text += _orderTicketItem.GaDenItem != null ? "-" + _orderTicketItem.GaDenItem.stationName : string.Empty;
            string lblListSTation = string.Empty;
            // When ListGa has stations, its first and last names replace that text. ListGa keeps
            // the order of currStationTuyen2A, so these names are its two ends.
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                lblListSTation = _orderTicketItem.ListGa[0].stationName + "-" + _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1].stationName;
            }
            this.ucStepOne.lblGaDiText.Text = string.IsNullOrEmpty(lblListSTation) ? this.ucStepOne.lblGaDiText.Text : lblListSTation;
            // Writing the price box runs txtTicketPrice_TextChanged, which parses the text back
            // into Money. A null Money gives empty text, the parse fails, the box becomes 0, and
            // Money ends as 0.
            this.ucStepOne.txtTicketPrice.Text = _orderTicketItem.Money.ToString();
            // Shows Money in vi-VN grouping, so 5000 appears as 5.000, or 0 when Money is null.
            // This overwrites what the SoBanIn handler just wrote.
            this.ucStepOne.lblThanhTien.Text = _orderTicketItem.Money.HasValue ? _orderTicketItem.Money.Value.ToString("N0", new CultureInfo("vi-VN")) : "0";
        }
        private void InitOrderMoneyByGaDiDen()
        {
            // With no old ticket, or one without a known station, there is nothing to price
            // against, so the price is 0.
            if (_oldTicketItem == null || _oldTicketItem.stationId <= 0)
            {
                _orderTicketItem.Money = 0;
                this.ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
                return;
            }
            // All four choices are needed. If any of them is missing, nothing changes and the
            // previous Money stays.
            if (_orderTicketItem.CategoryItem != null && _orderTicketItem.ProductTypeItem != null && _orderTicketItem.GaDiItem != null && _orderTicketItem.GaDenItem != null)
            {
                // The start station is the old ticket's stationId, not GaDiItem. LoaiBangGia
                // carries the payment method, so the price returned depends on it.
                var res = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput()
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    StationFromId = _oldTicketItem.stationId,
                    StationToId = _orderTicketItem.GaDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                });
                if (res != null && res.item != null)
                {
                    var priceNew = res.item.price;
                    var pricOld = _oldTicketItem.money;
                    // The charge is the new price minus what the old ticket cost, floored at 0.
                    // Example: 20000 - 15000 = 5000. An old ticket of 25000 gives 0, and a null
                    // old money makes the difference null, which also gives 0.
                    var money = priceNew - pricOld;
                    _orderTicketItem.Money = money > 0 ? money : 0;
                    _orderTicketItem.Price = money > 0 ? money : 0;
                    _orderTicketItem.ProductPriceId = res.item.id;
                    // The full new price is shown next to the difference.
                    this.ucStepOne.lblTienToanChangText.Text = res.item.price > 0 ? res.item.price.ToString() : "0";
                    // Writing the box runs txtTicketPrice_TextChanged, which sets Money again from
                    // this same text.
                    this.ucStepOne.txtTicketPrice.Text = _orderTicketItem.Money.ToString();
                    // Shown unformatted here: 5000 with SoBanIn 2 shows 10000.
                    this.ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
                }
                else
                {
                    // When no price is found, every amount field shows 0.
                    _orderTicketItem.Money = 0;
                    this.ucStepOne.txtTicketPrice.Text = "0";
                    this.ucStepOne.lblThanhTien.Text = "0";
                    this.ucStepOne.lblTienToanChangText.Text = "0";
                }
            }
        }
        private void InitDanhSachGaLenXuongByGaDiDen()
        {
            // This local margin of 20 hides the 10 px field with the same name.
            int widthStation = 60;
            int hightStation = 50;
            int margin = 20;
            if (this._orderTicketItem == null)
            {
                return;
            }
            if (this._orderTicketItem.ListGa == null)
            {
                this._orderTicketItem.ListGa = new List<Station>();
            }
            // The list is emptied first, so it stays empty when either station or the station list
            // is missing.
            this._orderTicketItem.ListGa.Clear();
            if (this.currStationTuyen2A != null && this.currStationTuyen2A.Any()
                && this._orderTicketItem.GaDiItem != null && this._orderTicketItem.GaDenItem != null)
            {
                // Takes the ids between the two stations, both ends included, in either direction.
                // Example: GaDi 5 and GaDen 2 give the stations with ids 2 to 5, in list order.
                // The filter compares id values, not positions in the list.
                if (this._orderTicketItem.GaDiItem.id <= this._orderTicketItem.GaDenItem.id)
                {
                    this._orderTicketItem.ListGa =
                        currStationTuyen2A.Where(m => m.id >= this._orderTicketItem.GaDiItem.id
                        && m.id <= this._orderTicketItem.GaDenItem.id).ToList();
                }
                else
                {
                    this._orderTicketItem.ListGa =
                       currStationTuyen2A.Where(m => m.id >= this._orderTicketItem.GaDenItem.id
                        && m.id <= this._orderTicketItem.GaDiItem.id).ToList();
                }
            }
            if (this._orderTicketItem.ListGa != null && this._orderTicketItem.ListGa.Any())
            {
                // Buttons per row: 4 when the group box is narrower than 333 px, 8 up to 1000 px,
                // and 12 above that.
                int buttonsPerRow = 4;
                if (this.ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    buttonsPerRow = 4;
                }
                else if (this.ucStepOne.grpDanhSachGaLenXuong.Width > 333 && this.ucStepOne.grpDanhSachGaLenXuong.Width <= 1000)
                {
                    buttonsPerRow = 8;
                }
                else
                {
                    buttonsPerRow = 12;
                }
                // Ceiling division again: 10 stations at 8 per row make 2 rows, so the group box
                // becomes 2 * 50 + 40 = 140 px tall.
                int rowButton = this._orderTicketItem.ListGa.Count() / buttonsPerRow;
                if (this._orderTicketItem.ListGa.Count() % buttonsPerRow != 0)
                {
                    rowButton += 1;
                }
                this.ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                this.ucStepOne.grpDanhSachGaLenXuong.Height = (rowButton * hightStation) + (margin * 2);
                for (int i = 0; i < rowButton; i++)
                {
                    for (int j = 0; j < buttonsPerRow; j++)
                    {
                        int indexStation = (i * buttonsPerRow) + j;
                        if (indexStation < this._orderTicketItem.ListGa.Count())
                        {

                            Button btn = new Button();
                            btn.Width = widthStation;
                            btn.Height = hightStation;
                            btn.Font = new Font(btn.Font.FontFamily, 8f, btn.Font.Style);
                            btn.UseCompatibleTextRendering = true;
                            // Buttons are 60x50 and start at x 20 and y 20 with no gap, so column
                            // 1 begins at 80, where column 0 ends.
                            btn.Left = (j > 0) ? (j * widthStation) + margin : margin;
                            btn.Top = (i > 0) ? (i * hightStation) + margin : margin;
                            btn.Text = this._orderTicketItem.ListGa[indexStation].stationName;
                            // These buttons get no Click handler here. They only list the stations
                            // in ListGa.
                            this.ucStepOne.grpDanhSachGaLenXuong.Controls.Add(btn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds "from-to" names from the comma list in _orderTicketItem.listStations. The
        /// parameter is ignored.
        /// </summary>
        public string ConvertTenGaByListStation(string ListSations)
        {
            string TenGaBanDi = string.Empty;
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                // Example: "3,4,5,6" takes 3 from before the first comma and 6 from after the
                // last, and joins the two station names with "-". A single id has no comma, so the
                // result stays empty.
                var index = _orderTicketItem.listStations.LastIndexOf(",");
                if (index > 0)
                {
                    // A non-numeric id makes int.Parse throw to the caller.
                    int StationId = int.Parse(_orderTicketItem.listStations.Substring(0, _orderTicketItem.listStations.IndexOf(",")));
                    int LenIndex = (_orderTicketItem.listStations.Length - (index + 1));
                    var lastStationIdText = _orderTicketItem.listStations.Substring((index + 1), LenIndex);
                    int StationToId = int.Parse(lastStationIdText);
                    if (StationId > 0)
                    {
                        var GaBanDi = currStationTuyen2A.Where(m => m.id == StationId).FirstOrDefault();
                        if (GaBanDi != null)
                        {
                            TenGaBanDi = GaBanDi.stationName;
                        }
                    }
                    if (StationToId > 0)
                    {
                        var GaBanDen = currStationTuyen2A.Where(m => m.id == StationToId).FirstOrDefault();
                        if (GaBanDen != null)
                        {
                            // If only the last station is found, the result starts with "-".
                            TenGaBanDi = TenGaBanDi + "-" + GaBanDen.stationName;
                        }
                    }
                }
            }
            return TenGaBanDi;
        }

        private void InitButtonGa()
        {
            int widthStation = 60;
            int hightStation = 50;
            int margin = 20;
            // Without stations, neither station grid is built.
            if (GlobalData.ListGaTuyen2A != null && GlobalData.ListGaTuyen2A.Any())
            {
                this.currStationTuyen2A = GlobalData.ListGaTuyen2A;
                // Three buttons per row. Example: 10 stations make 4 rows, so each group box
                // becomes 4 * 50 + 20 = 220 px tall and the last row holds two filler buttons.
                int buttonsPerRow = 3;
                int rowButton = this.currStationTuyen2A.Count() / buttonsPerRow;
                if (this.currStationTuyen2A.Count() % buttonsPerRow != 0)
                {
                    rowButton += 1;
                }
                this.ucPanelTrai.grpGaDi.Height = (rowButton * hightStation) + margin;
                this.ucPanelTrai.grpGaDen.Height = (rowButton * hightStation) + margin;
                for (int i = 0; i < rowButton; i++)
                {
                    for (int j = 0; j < buttonsPerRow; j++)
                    {

                        Button btn = new Button();
                        btn.Width = widthStation;
                        btn.Height = hightStation;
                        btn.Font = new Font(btn.Font.FontFamily, 8f, btn.Font.Style);
                        btn.UseCompatibleTextRendering = true;
                        // Same placement as the ListGa grid, with columns at x 20, 80 and 140.
                        btn.Left = (j > 0) ? (j * widthStation) + margin : margin;
                        btn.Top = (i > 0) ? (i * hightStation) + margin : margin;
                        int indexStation = (i * buttonsPerRow) + j;
                        // Names carry the cell index. ButtonGaDi_Click compares names to reset the
                        // colour of the other buttons.
                        btn.Name = "btnGaDi_" + indexStation.ToString();
                        Station station = indexStation < this.currStationTuyen2A.Count() ? this.currStationTuyen2A[indexStation] : null;
                        // Cells past the last station get the text "..." and a null Tag.
                        btn.Text = station != null ? station.stationName : "...";
                        btn.Tag = station;
                        // The GaDi grid gets no Click handler here. OldTicketSearch_Click
                        // highlights and selects its station instead.
                        this.ucPanelTrai.grpGaDi.Controls.Add(btn);
                    }
                }
                for (int i = 0; i < rowButton; i++)
                {
                    for (int j = 0; j < buttonsPerRow; j++)
                    {

                        Button btn = new Button();
                        btn.Width = widthStation;
                        btn.Height = hightStation;
                        btn.Font = new Font(btn.Font.FontFamily, 8f, btn.Font.Style);
                        btn.UseCompatibleTextRendering = true;
                        btn.Left = (j > 0) ? (j * widthStation) + margin : margin;
                        btn.Top = (i > 0) ? (i * hightStation) + margin : margin;
                        int indexStation = (i * buttonsPerRow) + j;
                        btn.Name = "btnGaDen_" + indexStation.ToString();
                        Station station = indexStation < this.currStationTuyen2A.Count() ? this.currStationTuyen2A[indexStation] : null;
                        btn.Text = station != null ? station.stationName : "...";
                        btn.Tag = station;
                        // The station whose id matches GlobalData._station is highlighted and
                        // preselected as GaDen.
                        if (station != null && station.id == GlobalData._station.id)
                        {
                            btn.BackColor = SystemColors.ActiveCaption;
                            _orderTicketItem.GaDenItem = station;
                        }
                        // Filler buttons get the handler as well. Clicking one sets GaDenItem to
                        // null from its null Tag, and XacNhanThanhToan then rejects the order.
                        btn.Click += new EventHandler(ButtonGaDen_Click);
                        this.ucPanelTrai.grpGaDen.Controls.Add(btn);
                    }
                }
            }
        }
        private void ButtonCatgoryType_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
                if (b != null)
                {
                    // The Tag holds the CategoryType that InitButtonCategory stored.
                    _orderTicketItem.CategoryItem = (CategoryType)b.Tag;
                    // Reprices with the new category before any Free override is applied.
                    InitOrderMoneyByGaDiDen();
                    // For Free, Money is set to zero and the TienMat radio is checked. If that
                    // radio was not already checked, this runs
                    // RadioButtonPhuongThucTT_CheckedChanged.
                    if (_orderTicketItem.CategoryItem.categoryTypeId == CategoryType.Free)
                    {
                        _orderTicketItem.Money = 0;
                        if (this.ucPanelPhai != null)
                        {
                            this.ucPanelPhai.rdBangGiaTienMat.Checked = true;
                            this.ucPanelPhai.rdBangGiaCK.Checked = false;
                        }
                        this.ucStepOne.rdPhuongThucTM.Checked = true;
                        this.ucStepOne.rdPhuongThucCK.Checked = false;
                    }
                    b.BackColor = System.Drawing.SystemColors.ActiveCaption;
                    bool IsBangGiaTienMat = this.ucPanelPhai != null && !this.ucPanelPhai.rdBangGiaTienMat.Checked ? false : true;
                    bool IsBangGiaCK = this.ucPanelPhai != null && !this.ucPanelPhai.rdBangGiaCK.Checked ? false : true;
                    // Refreshes the labels and the price box from the updated order.
                    InitOrderTicketData();
                    // Every other button goes back to the window colour, matched by Name. The cast
                    // assumes that only buttons sit in this group box, which is true of everything
                    // InitButtonCategory adds.
                    foreach (Control control in this.ucPanelDau.grpCategoryType.Controls)
                    {
                        System.Windows.Forms.Button button = control as System.Windows.Forms.Button;
                        if (button.Name != b.Name)
                        {
                            button.BackColor = System.Drawing.SystemColors.Window;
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

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var rdItem = sender as RadioButton;
            // CheckedChanged fires both for the radio losing its check and for the one gaining it.
            // Only the checked one updates the order.
            if (rdItem.Checked)
            {
                _orderTicketItem.ProductTypeItem = rdItem.Tag as ProductType;
                bool IsBangGiaTienMat = this.ucPanelPhai != null && !this.ucPanelPhai.rdBangGiaTienMat.Checked ? false : true;
                bool IsBangGiaCK = this.ucPanelPhai != null && !this.ucPanelPhai.rdBangGiaCK.Checked ? false : true;
                // Refreshes only the labels. Money is not repriced here.
                InitOrderTicketData();
            }

        }
        private void RadioButtonPhuongThucTT_CheckedChanged(object sender, EventArgs e)
        {
            var rdItem = sender as RadioButton;
            try
            {
                // A switch fires this handler twice, once per radio, and the unchecked call is
                // ignored.
                if (rdItem.Checked)
                {
                    // The radios are told apart by the designer Name of the TienMat radio.
                    if (rdItem.Name == "rdPhuongThucTM")
                    {
                        _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;
                        if (this.ucPanelPhai != null)
                        {
                            this.ucPanelPhai.rdBangGiaTienMat.Checked = true;
                            this.ucPanelPhai.rdBangGiaCK.Checked = false;
                        }
                        // Repricing is needed because the price lookup takes the payment method as
                        // LoaiBangGia. lblTraiLai is then recomputed against the new Money.
                        InitOrderMoneyByGaDiDen();
                        TinhLaiTienTraLai();
                    }
                    else
                    {
                        _orderTicketItem.PaymentMethod = (int)PaymentMethod.ChuyenKhoan;
                        if (this.ucPanelPhai != null)
                        {
                            this.ucPanelPhai.rdBangGiaCK.Checked = true;
                            this.ucPanelPhai.rdBangGiaTienMat.Checked = false;
                        }
                        InitOrderMoneyByGaDiDen();
                        TinhLaiTienTraLai();
                        // For ChuyenKhoan the received amount is reset to 0 and lblTraiLai to
                        // "...".
                        this.ucStepOne.txtNhanTienMat.Text = "0";
                        this.ucStepOne.lblTraiLai.Text = "...";
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged.
                GlobalData._log.Error(ex);
            }
        }

        private void ButtonGaDi_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.KieuTinhTien = 0;
                System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
                if (b != null)
                {
                    _orderTicketItem.GaDiItem = b.Tag as Station;
                    b.BackColor = SystemColors.ActiveCaption;
                    // SoBanIn goes back to 1 on every station change.
                    _orderTicketItem.SoBanIn = 1;
                    this.ucStepOne.txtSoBanIn.Text = "1";
                    // The order matters. ListGa is rebuilt first, Money next, and
                    // InitOrderTicketData last, because it reads both for the route label and the
                    // price box.
                    InitDanhSachGaLenXuongByGaDiDen();
                    InitOrderMoneyByGaDiDen();
                    InitOrderTicketData();
                    // The other buttons in the group go back to the window colour, matched by
                    // Name.
                    foreach (var item in this.ucPanelTrai.grpGaDi.Controls)
                    {
                        if (item is System.Windows.Forms.Button)
                        {
                            System.Windows.Forms.Button control = item as System.Windows.Forms.Button;
                            if (control.Name != b.Name)
                            {
                                control.BackColor = System.Drawing.SystemColors.Window;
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
        private void ButtonGaDen_Click(object sender, EventArgs e)
        {
            try
            {
                _orderTicketItem.KieuTinhTien = 0;
                System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
                if (b != null)
                {
                    // Same steps as ButtonGaDi_Click, for GaDen. A filler button's null Tag sets
                    // GaDenItem to null.
                    _orderTicketItem.GaDenItem = b.Tag as Station;
                    b.BackColor = SystemColors.ActiveCaption;
                    _orderTicketItem.SoBanIn = 1;
                    this.ucStepOne.txtSoBanIn.Text = "1";
                    InitDanhSachGaLenXuongByGaDiDen();
                    InitOrderMoneyByGaDiDen();
                    InitOrderTicketData();
                    foreach (var item in this.ucPanelTrai.grpGaDen.Controls)
                    {
                        if (item is System.Windows.Forms.Button)
                        {
                            System.Windows.Forms.Button control = item as System.Windows.Forms.Button;
                            if (control.Name != b.Name)
                            {
                                control.BackColor = System.Drawing.SystemColors.Window;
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

        private void txtTicketPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Parses only to test the text. The value is read again in the finally block.
                long money = long.Parse(this.ucStepOne.txtTicketPrice.Text);
            }
            catch (Exception)
            {
                // Any text that is not a number, empty text or a value past the long range becomes
                // 0. Setting the text runs this handler again, and that call then parses 0.
                this.ucStepOne.txtTicketPrice.Text = "0";
            }
            finally
            {
                // Money ends as the box's final value: typing 12a gives 0, and typing 12000 gives
                // 12000.
                _orderTicketItem.Money = string.IsNullOrEmpty(this.ucStepOne.txtTicketPrice.Text) ? 0 : long.Parse(this.ucStepOne.txtTicketPrice.Text);
            }

        }

        private void OldTicketSearch_Click()
        {
            try
            {
                // Confirm is disabled first and is only enabled again below when the found ticket
                // passes the checks.
                this.ucStepOne.btnXacNhan.Enabled = false;
                QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                input2.ticketId = 0;
                input2.orderId = 0;
                input2.username = GlobalData._LoginData.data.user.userName;
                if (!string.IsNullOrEmpty(this.ucTraCuu.txtOldTicket.Text))
                {
                    // A 12-character entry that starts with 0 is sent as CCCD, and anything else
                    // is parsed as a ticket id. Example: 000123456789 goes as CCCD, 12345 as
                    // ticket id 12345, and 98765432101 overflows int and ends in the catch
                    // message.
                    if (this.ucTraCuu.txtOldTicket.Text.Substring(0, 1).Equals("0") && this.ucTraCuu.txtOldTicket.Text.Length == 12)
                    {
                        input2.ticketId = 0;
                        input2.CCCD = this.ucTraCuu.txtOldTicket.Text;
                    }
                    else
                    {
                        input2.CCCD = string.Empty;
                        input2.ticketId = !string.IsNullOrEmpty(this.ucTraCuu.txtOldTicket.Text) ? int.Parse(this.ucTraCuu.txtOldTicket.Text) : 0;
                    }
                }
                else
                {
                    // With an empty box, the query goes out with ticket id 0, order id 0 and an
                    // empty CCCD.
                    input2.ticketId = 0;
                    input2.CCCD = string.Empty;
                }

                // ListView.Clear removes both items and columns, so the columns are added again
                // below.
                this.ucTraCuu.lvTicketTransaction.Clear();
                var resOrder = QuayVeBll.ListTicketByOrderId(input2);
                if (resOrder != null && resOrder.isOK > 0 && resOrder.tickets != null && resOrder.tickets.Any())
                {
                    // The first returned ticket becomes the old ticket before the checks below
                    // run, and from now on it feeds the pricing.
                    _oldTicketItem = resOrder.tickets[0];

                    this.ucTraCuu.lblOldTicketStatusText.Text = _oldTicketItem.tenStatus;
                    this.ucTraCuu.lblGaDiText.Text = _oldTicketItem.tenGaDi + "-" + _oldTicketItem.tenGaDen;
                    // Uses the same first/last id parsing as ConvertTenGaByListStation, but on the
                    // old ticket. Any names found replace the GaDi-GaDen label.
                    if (!string.IsNullOrEmpty(_oldTicketItem.listStations))
                    {
                        string TenGaBanDi = string.Empty;
                        var index = _oldTicketItem.listStations.LastIndexOf(",");
                        if (index > 0)
                        {
                            int StationId = int.Parse(_oldTicketItem.listStations.Substring(0, _oldTicketItem.listStations.IndexOf(",")));
                            int LenIndex = (_oldTicketItem.listStations.Length - (index + 1));
                            var lastStationIdText = _oldTicketItem.listStations.Substring((index + 1), LenIndex);
                            int StationToId = int.Parse(lastStationIdText);
                            if (StationId > 0)
                            {
                                var GaBanDi = currStationTuyen2A.Where(m => m.id == StationId).FirstOrDefault();
                                if (GaBanDi != null)
                                {
                                    TenGaBanDi = GaBanDi.stationName;
                                }
                            }
                            if (StationToId > 0)
                            {
                                var GaBanDen = currStationTuyen2A.Where(m => m.id == StationToId).FirstOrDefault();
                                if (GaBanDen != null)
                                {
                                    TenGaBanDi = TenGaBanDi + "-" + GaBanDen.stationName;
                                }
                            }
                            if (!string.IsNullOrEmpty(TenGaBanDi))
                            {
                                this.ucTraCuu.lblGaDiText.Text = TenGaBanDi;
                            }
                        }
                    }
                    this.ucTraCuu.lblLoaiText.Text = _oldTicketItem.categoryTypeName + "-" + _oldTicketItem.productTypeName;
                    // Uses vi-VN grouping: 15000 shows as 15.000 VNĐ, and a null money shows 0.
                    this.ucTraCuu.lblMoney.Text = !_oldTicketItem.money.HasValue ? "0" : _oldTicketItem.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ";
                    this.ucTraCuu.lblValidDateText.Text = $"{_oldTicketItem.validFrom.Value.ToString("dd/MM/yyyy")}-{_oldTicketItem.validUntil.Value.ToString("dd/MM/yyyy")}";
                    // Transactions are fetched for the found ticket id. The CCCD from the search
                    // is still set on the same input.
                    input2.ticketId = _oldTicketItem.ticketId;
                    var resTicCheck = QuayVeBll.TicketTransactionByTicketId(input2);
                    if (resTicCheck != null && resTicCheck.isOK > 0 && resTicCheck.transactions != null && resTicCheck.transactions.Any())
                    {
                        this.ucTraCuu.lvTicketTransaction.Columns.Add("Thời gian");
                        this.ucTraCuu.lvTicketTransaction.Columns.Add("Ga");
                        this.ucTraCuu.lvTicketTransaction.Columns.Add("Chiều");
                        // The columns split the client width 40/30/30, so a 400 px list gives 160,
                        // 120 and 120.
                        int totalWidth = this.ucTraCuu.lvTicketTransaction.ClientSize.Width ;
                        this.ucTraCuu.lvTicketTransaction.Columns[0].Width = (int)(totalWidth * 0.4);
                        this.ucTraCuu.lvTicketTransaction.Columns[1].Width = (int)(totalWidth * 0.3);
                        this.ucTraCuu.lvTicketTransaction.Columns[2].Width = (int)(totalWidth * 0.3);

                        foreach (var item in resTicCheck.transactions)
                        {
                            var timeText = item.tgThucHien.HasValue ? item.tgThucHien.Value.ToString("dd/MM/yyyy HH:mm:ss") : string.Empty;
                            var lv = new System.Windows.Forms.ListViewItem(timeText);
                            lv.SubItems.Add(item.tenGa);
                            lv.SubItems.Add(item.tenAction);
                            this.ucTraCuu.lvTicketTransaction.Items.Add(lv);
                        }
                        // The ticket is accepted here only when its last transaction has action
                        // 170. Otherwise confirm stays disabled and no GaDi is preselected.
                        int? lastAction = resTicCheck.transactions[resTicCheck.transactions.Count - 1].action;
                        if (lastAction == 170)
                        {
                            // In that case, confirm stays disabled only when isSupplementary is
                            // true. A false or missing value enables it.
                            if (_oldTicketItem.isSupplementary.HasValue)
                            {
                                if (_oldTicketItem.isSupplementary.Value)
                                {
                                    this.ucStepOne.btnXacNhan.Enabled = false;
                                }
                                else
                                {
                                    this.ucStepOne.btnXacNhan.Enabled = true;
                                }
                            }
                            else
                            {
                                this.ucStepOne.btnXacNhan.Enabled = true;
                            }
                            // Links the new order to the old ticket.
                            _orderTicketItem.OldTicketId = _oldTicketItem.ticketId;
                            // The default boarding station is the old ticket's stationToId.
                            var boardingStation = currStationTuyen2A.Where(m => m.id == _oldTicketItem.stationToId).FirstOrDefault();
                            if (!string.IsNullOrEmpty(_oldTicketItem.listStations))
                            {
                                // The first and last ids in listStations bound the old ticket's
                                // stations, and the configured StationID chooses between them.
                                // Example with 4,5,6,7: StationID 2 gives 4, StationID 9 gives 7,
                                // and StationID 5 gives the old ticket's stationId.
                                var arrlistStationID = _oldTicketItem.listStations.Split(",".ToCharArray());
                                int minStationID = int.Parse(arrlistStationID[0]);
                                int maxStationID = int.Parse(arrlistStationID[arrlistStationID.Length - 1]);
                                if (GlobalData._setting.StationID < minStationID)
                                {
                                    boardingStation = currStationTuyen2A.Where(m => m.id == minStationID).FirstOrDefault();
                                }
                                else if (GlobalData._setting.StationID > maxStationID)
                                {
                                    boardingStation = currStationTuyen2A.Where(m => m.id == maxStationID).FirstOrDefault();
                                }
                                else
                                {
                                    boardingStation = currStationTuyen2A.Where(m => m.id == _oldTicketItem.stationId).FirstOrDefault();
                                }
                            }
                            // The boarding station becomes GaDi, and the grid button with the same
                            // id is highlighted below.
                            _orderTicketItem.GaDiItem = boardingStation;
                            foreach (var con in this.ucPanelTrai.grpGaDi.Controls)
                            {
                                // The casts assume every control in grpGaDi is a Button. The "..."
                                // filler cells have a null tag and are never the boarding station.
                                System.Windows.Forms.Button b = con as System.Windows.Forms.Button;
                                Station station = (Station)b.Tag;
                                if (boardingStation != null && station != null && station.id == boardingStation.id)
                                {
                                    b.BackColor = SystemColors.ActiveCaption;
                                    this.ucStepOne.lblGaDiText.Text = boardingStation.stationName;
                                }
                                else
                                {
                                    b.BackColor = System.Drawing.SystemColors.Window;
                                }
                            }
                            // Rebuilds ListGa, then reprices from the old ticket's station to
                            // GaDen.
                            InitDanhSachGaLenXuongByGaDiDen();
                            InitOrderMoneyByGaDiDen();
                        }

                    }
                }
                else if (resOrder != null && resOrder.isOK <= 0)
                {
                    // A failed query shows the server's message. A null result shows nothing.
                    MessageBox.Show(resOrder.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void BtnOldTicketSearch_Click(object sender, EventArgs e)
        {
            OldTicketSearch_Click();
        }

        private void TxtOldTicket_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search. Other keys are left to the text box.
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            OldTicketSearch_Click();
        }

        private void TxtOldTicket_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Leaving the search box ends every TabTip process, as HideVirtualKeyboard does.
                HideVirtualKeyboard();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }
        private void TxtOldTicket_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // Focusing the search box starts the touch keyboard when its path was found.
                ShowVirtualKeyboard();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        private void txtSoBanIn_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // SoBanIn is capped at 1. Example: typing 3 resets the box to 1, which runs this
                // handler again. The next line briefly stores 3, but the finally block then reads
                // 1, so SoBanIn ends as 1.
                int SoBanIn = int.Parse(this.ucStepOne.txtSoBanIn.Text);
                if(SoBanIn > 1)
                {
                    this.ucStepOne.txtSoBanIn.Text = "1";
                    _orderTicketItem.SoBanIn = 1;
                }
                _orderTicketItem.SoBanIn = SoBanIn;
            }
            catch (Exception)
            {
                // Text that is not a number, and empty text, become 1 the same way.
                this.ucStepOne.txtSoBanIn.Text = "1";
                _orderTicketItem.SoBanIn = 1;
            }
            finally
            {
                _orderTicketItem.SoBanIn = string.IsNullOrEmpty(this.ucStepOne.txtSoBanIn.Text) ? 1 : int.Parse(this.ucStepOne.txtSoBanIn.Text);
                // Shows an unformatted total: Money 5000 with SoBanIn 1 shows 5000.
                this.ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
            }
        }

        private void TinhLaiTienTraLai()
        {
            try
            {
                // An empty received amount counts as 0.
                if (string.IsNullOrEmpty(this.ucStepOne.txtNhanTienMat.Text))
                {
                    this.ucStepOne.txtNhanTienMat.Text = "0";
                }
                // Parsed as an int. A value past the int range throws, and the catch resets the
                // box to 0.
                long TienKhachDuaTemp = int.Parse(this.ucStepOne.txtNhanTienMat.Text);
                // Amounts above 10,000,000 are refused: the box goes back to 0 and lblTraiLai
                // shows "...".
                if (TienKhachDuaTemp > 10000000)
                {
                    this.ucStepOne.txtNhanTienMat.Text = "0";
                    this.ucStepOne.lblTraiLai.Text = "...";
                    return;
                }
                // The result is the received amount minus Money when Money is above 0, and the
                // whole received amount otherwise. Example: 50000 received against 15000 gives
                // 35.000, and 10000 against 15000 gives -5.000.
                this.ucStepOne.lblTraiLai.Text = "trả lại: " + ((_orderTicketItem.Money.HasValue && _orderTicketItem.Money > 0) ? TienKhachDuaTemp - _orderTicketItem.Money.Value : TienKhachDuaTemp).ToString("N0", new CultureInfo("vi-VN"));
            }
            catch (Exception)
            {
                this.ucStepOne.txtNhanTienMat.Text = "0";
                this.ucStepOne.lblTraiLai.Text = "...";
            }
        }
        private void TxtNhanTienMat_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs when focus leaves the received-amount box.
            TinhLaiTienTraLai();
        }

        private void grpDanhSachGaLenXuong_Resize(object sender, EventArgs e)
        {
            try
            {
                InitDanhSachGaLenXuongByGaDiDen();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        private void BtnXacNhan_Click(object sender, EventArgs e)
        {
            // Created before the try so that every exit path below can close it.
            var frm = new frmProcessing();
            try
            {
                // The question includes SoBanIn from the box. Answering No stops here.
                var str = string.Format("Bạn thực sự muốn xác nhận thanh toán cho yêu cầu {0} vé?", this.ucStepOne.txtSoBanIn.Text);
                if (MessageBox.Show(str, "Xác nhận",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                var input = new QuayVeSettingDto.QuayVeDongCaInput();
                input.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                input.id = 0;
                input.lyDo = string.Empty;
                input.createdBy = GlobalData._LoginData.data.user.userName;
                input.tienMatCuoiCa = 0;
                // The user's CaBanVe record must exist, must be neither DongCa nor HuyCa, and must
                // belong to GlobalData._setting.QUAYNUM. Each failure shows a notice and stops.
                var res = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(input);
                if(res == null || res.isOK <= 0 || res.Item == null)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if(res.Item.trangThai == (short)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (res.Item.trangThai == (short)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!res.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {res.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // OrderId is written on the pool thread and read by the UI callbacks below.
                long? OrderId = 0;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Show();
                // Order creation runs on a pool thread, and UI changes inside it go through
                // Invoke. The validation messages from XacNhanThanhToan are shown from this pool
                // thread.
                Task.Run(() =>
                {
                    // XacNhanThanhToan returns 0 on any validation or service failure, and the new
                    // order id otherwise.
                    this._orderTicketItem.OrderId = XacNhanThanhToan(res.Item.id);
                    OrderId = this._orderTicketItem.OrderId;
                    if (OrderId > 0)
                    {
                        var msg = string.Format("Xuất {0} của yêu cầu {1} vé thành công!", this._orderTicketItem.SoBanIn, OrderId);
                        if (this._orderTicketItem.PaymentMethod != (int)PaymentMethod.TienMat)
                        {
                            msg = "Tạo yêu cầu xuất vé thành công!";
                        }
                        this.Invoke(new Action(() =>
                        {
                            frm.Close();
                            frm.Dispose();
                            MessageBox.Show(msg, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }));
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {
                            frm.Close();
                            frm.Dispose();
                            MessageBox.Show("Không xác nhận được yêu cầu xuất vé. Vui lòng kiểm tra lại", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        return;
                    }
                    QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                    input2.ticketId = 0;
                    input2.orderId = OrderId;
                    input2.username = GlobalData._LoginData.data.user.userName;
                    // Reads the new order back to get its status name and listStations.
                    var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        var msg = $"Không lấy được thông tin yêu cầu {OrderId} thành công";
                        if (resOrder != null && resOrder.isOK <= 0)
                        {
                            msg += " do: " + resOrder.msg;
                        }
                        MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.Invoke(new Action(() =>
                        {
                            frm.Close();
                            frm.Dispose();
                        }));
                        return;
                    }
                    // These values are copied only when the order read back is the one just made.
                    if (this._orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        this._orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        this._orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }
                    // Back on the UI thread, step one is disposed and the view for the payment
                    // method is loaded. LoadStepTwo and LoadStepTwoTM draw the tickets right away.
                    this.Invoke(new Action(() =>
                    {
                        frm.Close();
                        this.ucStepOne.Dispose();
                        if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                        {
                            LoadStepTwoTM();
                        }
                        else
                        {
                            LoadStepTwo();
                        }
                        // ChuyenKhoan orders then request payment for the order's amountPaid. This
                        // call runs inside the Invoke, on the UI thread.
                        if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                        {
                            QuayVeSettingDto.QuayVeMoMoOrderInput input = new QuayVeSettingDto.QuayVeMoMoOrderInput();
                            input.orderId = OrderId;
                            input.amount = resOrder.OrderItem.amountPaid;
                            input.orderInfo = $"Thanh toan yeu cau {input.orderId} so tien {input.amount}";
                            input.lang = "vi";
                            var resMoMo = QuayVeBll.RequestMoMoPayment(input);
                            // A missing response or a non-zero resultCode stops with a message.
                            if (resMoMo == null || resMoMo.resultCode != 0)
                            {
                                this.Invoke(new Action(() =>
                                {
                                    frm.Close();
                                    frm.Dispose();
                                    string msg = $"Không gửi yêu cầu thanh toán MoMo {OrderId} thành công";
                                    if (resMoMo != null && resMoMo.resultCode != 0)
                                    {
                                        msg = "Lỗi: " + resMoMo.message;
                                    }
                                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                                return;
                            }
                            // An empty payUrl that comes with a message also stops.
                            if (string.IsNullOrEmpty(resMoMo.payUrl) && !string.IsNullOrEmpty(resMoMo.message))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    frm.Close();
                                    frm.Dispose();
                                    str = "Lỗi: " + resMoMo.message;
                                    MessageBox.Show(str, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                                return;
                            }
                            // The payUrl page replaces the ticket grid in pWebView.
                            InitWebBrowserThanhToanCK(resMoMo.payUrl);
                            // Polls the order once a second, up to 1000 times (about 17 minutes).
                            // When orderStatus turns positive, the tickets are reloaded, replacing
                            // the page, and i is set to 1000. The i++ that follows makes it 1001,
                            // which ends the loop.
                            Task.Run(() =>
                            {
                                int i = 0;
                                while (i < 1000)
                                {
                                    QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                                    input2.ticketId = 0;
                                    input2.orderId = OrderId;
                                    input2.username = GlobalData._LoginData.data.user.userName;
                                    var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                                    if (resOrder != null && resOrder.isOK > 0 && resOrder.OrderItem != null)
                                    {
                                        if (resOrder.OrderItem.orderStatus != null && resOrder.OrderItem.orderStatus > 0)
                                        {
                                            this._orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                                            this.Invoke(new Action(() =>
                                            {
                                                LoadTicketOrderFromDatatabse(input2.orderId.Value);
                                                MessageBox.Show($"Thanh toán yêu câu {input2.orderId} thành công!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                i = 1000;
                                            }));

                                        }
                                    }
                                    Thread.Sleep(1000);
                                    i++;
                                }
                            });
                        }
                    }));
                }).ContinueWith(t =>
                {
                    // A failure on the pool thread (the order service unreachable, say) closes the
                    // processing form and is shown, as the catch below does on the UI thread.
                    GlobalData._log.Error(t.Exception);
                    // Task.Exception is an AggregateException, so its InnerException carries the
                    // original message.
                    this.Invoke(new Action(() =>
                    {
                        frm.Close();
                        frm.Dispose();
                        MessageBox.Show(t.Exception.InnerException.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                // Catches failures raised on the UI thread before the task starts, such as a
                // failing CaBanVe lookup.
                GlobalData._log.Error(ex);
                this.Invoke(new Action(() =>
                {
                    frm.Close();
                    frm.Dispose();
                    MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
            }
        }
        private void BtnXacNhanCCCD_Click(object sender, EventArgs e)
        {

            // Same flow as BtnXacNhan_Click, preceded by the CCCD dialog.
            frmProcessing frm = new frmProcessing();
            string str = string.Empty;
            try
            {
                frmPrintCCCD3 frg = new frmPrintCCCD3();
                frg.ShowDialog();
                var res = frg.DialogResult;
                // The dialog's CCCD is stored before the OK check, so it is kept even when the
                // dialog is cancelled. BtnQuayLai_Click clears it.
                _orderTicketItem.CCCD = frg._CCCD;
                if (res != DialogResult.OK)
                {
                    return;
                }
                var input = new QuayVeSettingDto.QuayVeDongCaInput();
                input.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                input.id = 0;
                input.lyDo = string.Empty;
                input.createdBy = GlobalData._LoginData.data.user.userName;
                input.tienMatCuoiCa = 0;
                var resCheck = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(input);
                if (resCheck == null || resCheck.isOK <= 0 || resCheck.Item == null)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (resCheck.Item.trangThai == (short)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {resCheck.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (resCheck.Item.trangThai == (short)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {resCheck.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (!resCheck.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show($"Tài khoản {input.nguoiMoCa} được giao ca bán vé {resCheck.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                long? OrderId = 0;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Show();
                // Runs on a pool thread and goes through the same steps as BtnXacNhan_Click:
                // create the order, read it back, switch views, and for ChuyenKhoan request
                // payment and poll.
                Task.Run(() =>
                {

                    this._orderTicketItem.OrderId = XacNhanThanhToan(resCheck.Item.id);
                    OrderId = this._orderTicketItem.OrderId;
                    if (OrderId > 0)
                    {
                        var msg = string.Format("Xuất {0} của yêu cầu {1} vé thành công!", this._orderTicketItem.SoBanIn, OrderId);
                        if (this._orderTicketItem.PaymentMethod != (int)PaymentMethod.TienMat)
                        {
                            msg = "Tạo yêu cầu xuất vé thành công!";
                        }
                        MessageBox.Show(msg, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Không xác nhận được yêu cầu xuất vé. Vui lòng kiểm tra lại", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error); this.Invoke(new Action(() =>
                        {
                            frm.Close();
                            frm.Dispose();
                        }));
                        return;
                    }
                    QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                    input2.ticketId = 0;
                    input2.orderId = OrderId;
                    input2.username = GlobalData._LoginData.data.user.userName;
                    var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        var msg = $"Không lấy được thông tin yêu cầu {OrderId} thành công";
                        if (resOrder != null && resOrder.isOK <= 0)
                        {
                            msg += " do: " + resOrder.msg;
                        }
                        MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.Invoke(new Action(() =>
                        {
                            frm.Close();
                            frm.Dispose();
                        }));
                        return;
                    }
                    if (this._orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        this._orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        this._orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }
                    this.Invoke(new Action(() =>
                    {
                        frm.Close();
                        this.ucStepOne.Dispose();
                        if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                        {
                            LoadStepTwoTM();
                        }
                        else
                        {
                            LoadStepTwo();
                        }
                        if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                        {
                            QuayVeSettingDto.QuayVeMoMoOrderInput input = new QuayVeSettingDto.QuayVeMoMoOrderInput();
                            input.orderId = OrderId;
                            input.amount = resOrder.OrderItem.amountPaid;
                            input.orderInfo = $"Thanh toan yeu cau {input.orderId} so tien {input.amount}";
                            input.lang = "vi";
                            var resMoMo = QuayVeBll.RequestMoMoPayment(input);
                            if (resMoMo == null || resMoMo.resultCode != 0)
                            {
                                this.Invoke(new Action(() =>
                                {
                                    frm.Close();
                                    frm.Dispose();
                                    string msg = $"Không gửi yêu cầu thanh toán MoMo {OrderId} thành công";
                                    if (resMoMo != null && resMoMo.resultCode != 0)
                                    {
                                        msg = "Lỗi: " + resMoMo.message;
                                    }
                                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                            }
                            if (string.IsNullOrEmpty(resMoMo.payUrl) && !string.IsNullOrEmpty(resMoMo.message))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    frm.Close();
                                    frm.Dispose();
                                    str = "Lỗi: " + resMoMo.message;
                                    MessageBox.Show(str, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                                return;
                            }
                            InitWebBrowserThanhToanCK(resMoMo.payUrl);
                            // The same one-second poll, up to 1000 times, as in BtnXacNhan_Click.
                            Task.Run(() =>
                            {
                                int i = 0;
                                while (i < 1000)
                                {
                                    QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                                    input2.ticketId = 0;
                                    input2.orderId = OrderId;
                                    input2.username = GlobalData._LoginData.data.user.userName;
                                    var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                                    if (resOrder != null && resOrder.isOK > 0 && resOrder.OrderItem != null)
                                    {
                                        if (resOrder.OrderItem.orderStatus != null && resOrder.OrderItem.orderStatus > 0)
                                        {
                                            this._orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                                            this.Invoke(new Action(() =>
                                            {
                                                LoadTicketOrderFromDatatabse(input2.orderId.Value);
                                                MessageBox.Show($"Thanh toán yêu câu {input2.orderId} thành công!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                i = 1000;
                                            }));

                                        }
                                    }
                                    Thread.Sleep(1000);
                                    i++;
                                }
                            });
                        }
                    }));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                this.Invoke(new Action(() =>
                {
                    frm.Close();
                    frm.Dispose();
                }));
            }
        }

        private long XacNhanThanhToan(int CaBanVe)
        {
            long result = 0;
            // The checks run in order, and each shows its own message and returns 0: the old
            // ticket, both stations, then the category, product, payment method and station ids on
            // the built input, and finally the amount rules.
            if (_oldTicketItem == null || _oldTicketItem.ticketId == null || _oldTicketItem.ticketId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn vé đi vào", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (_orderTicketItem.GaDiItem == null)
            {
                MessageBox.Show("Bạn chưa ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (_orderTicketItem.GaDenItem == null)
            {
                MessageBox.Show("Bạn chưa ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            QuayVeSettingDto.QuayVeXacNhanXuatVeInput input = new QuayVeSettingDto.QuayVeXacNhanXuatVeInput();
            input.paymentMethod = _orderTicketItem.PaymentMethod;
            input.stationId = _orderTicketItem.GaDiItem.id;
            input.stationToId = _orderTicketItem.GaDenItem.id;
            // Price is the computed difference, while amountPaid is Money, the value left in the
            // price box.
            input.price = _orderTicketItem.Price;
            input.amountPaid = _orderTicketItem.Money;
            input.categoryTypeId = _orderTicketItem.CategoryItem.categoryTypeId;
            input.productTypeId = _orderTicketItem.ProductTypeItem.id;
            // A missing ProductPriceId is sent as 0.
            input.productPriceId = (int)(_orderTicketItem.ProductPriceId != null ? _orderTicketItem.ProductPriceId.Value : 0);
            input.nguoiThanhToan = GlobalData._LoginData.data.user.userName;
            input.soBanIn = _orderTicketItem.SoBanIn;
            input.validFrom = _orderTicketItem.ValidFrom;
            input.validUntil = _orderTicketItem.ValidUntil;
            input.oldTicketId = _oldTicketItem.ticketId;
            input.inOut = 0;
            input.CaBanVe = CaBanVe;
            input.Quay_Number = GlobalData._setting.QUAYNUM;
            input.CCCD = string.IsNullOrEmpty(_orderTicketItem.CCCD) ? "" : _orderTicketItem.CCCD;
            input.isKhachCKTKCongTy = _orderTicketItem.IsKhachCKTKCongTy;
            input.DeviceID = "";
            // Sends TicketType.LuotVe with inOut 0 and an empty DeviceID.
            input.TicketTypeID = (int)TicketType.LuotVe;
            string ListStationStr = string.Empty;
            // Station ids are joined with commas: ids 4, 5 and 6 build "4,5,6," and the trailing
            // comma is cut. When ListGa is empty, listStations is not set.
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                foreach (Station item in _orderTicketItem.ListGa)
                {
                    ListStationStr += item.id.ToString() + ",";
                }
                int LastIndexOf = ListStationStr.LastIndexOf(",");
                if (LastIndexOf > 0)
                {
                    ListStationStr = ListStationStr.Substring(0, ListStationStr.Length - 1);
                }
                input.listStations = ListStationStr;
            }
            if (input.categoryTypeId == null || input.categoryTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn đối tượng mua vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (input.productTypeId == null || input.productTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn loại sản phẩm vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (input.paymentMethod == null)
            {
                MessageBox.Show("Bạn chưa chọn phương thức thanh toán", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (input.stationId == null || input.stationId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            if (input.stationToId == null || input.stationToId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            // ChuyenKhoan orders outside Free must pay more than 1000, so exactly 1000 is refused.
            if (input.paymentMethod == (int)PaymentMethod.ChuyenKhoan && input.categoryTypeId != CategoryType.Free && (input.amountPaid == null || input.amountPaid <= 1000))
            {
                MessageBox.Show("Đối tượng mua vé là thường hoặc ưu đãi số tiền không thể nhỏ hơn 1.000 VNĐ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            // Free orders must carry no positive amount. Null or 0 passes.
            if (input.categoryTypeId == CategoryType.Free && (input.amountPaid != null && input.amountPaid > 0))
            {
                MessageBox.Show("Đối tượng mua vé là miễn phí số tiền không thể lớn hơn không", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            var resOrder = QuayVeBll.XacNhanXuatVe(input);
            // A positive isOK is returned, and the callers use it as OrderId.
            if (resOrder != null && resOrder.isOK > 0)
            {
                result = resOrder.isOK.Value;
            }
            else if (resOrder.isOK <= 0)
            {
                MessageBox.Show(resOrder.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            return result;
        }

        private void InitWebBrowserThanhToanCK(string Url)
        {
            // An empty URL leaves pWebView untouched.
            if (!string.IsNullOrEmpty(Url))
            {
                // Targets ucStepTwo, the view that the confirm flow loaded just before.
                ucStepTwo.pWebView.Controls.Clear();
                var webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
                webBrowser.Dock = DockStyle.Fill;
                ucStepTwo.pWebView.Controls.Add(webBrowser);
                // CoreWebView2 is null until initialization completes, so navigation waits for
                // this event. The zoom is set to 0.5 in the same handler.
                webBrowser.CoreWebView2InitializationCompleted += new EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>((s, e) =>
                {
                    webBrowser.CoreWebView2.Navigate(Url);
                    webBrowser.ZoomFactor = 0.5;
                });
                // Starts initialization without awaiting it, and the handler above does the rest.
                webBrowser.EnsureCoreWebView2Async();
            }
        }

        /// <summary>
        /// Shows the station panel again, rebuilds step one and restores the payment radio from
        /// PaymentMethod. Checking the radio reruns the pricing handler. The national ID is
        /// cleared so the next order does not inherit it.
        /// </summary>
        private void BtnQuayLai_Click(object sender, EventArgs e)
        {
            try
            {
                // Disposes whichever step-two view the payment method selected.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                {
                    this.ucStepTwoTM.Dispose();
                }
                else
                {
                    this.ucStepTwo.Dispose();
                }
                this.pBodyLeft.Visible = true;
                this.ucPanelTrai.Visible = true;
                // Rebuilds step one. The order keeps its category, product and stations, while
                // InitOrderTicketData resets the dates, SoBanIn, order id and status.
                LoadStepOne();
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    this.ucStepOne.rdPhuongThucCK.Checked = true;
                    this.ucStepOne.rdPhuongThucTM.Checked = false;
                }
                else
                {
                    this.ucStepOne.rdPhuongThucCK.Checked = false;
                    this.ucStepOne.rdPhuongThucTM.Checked = true;
                }
                _orderTicketItem.CCCD = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void btnOrderSearch_Click(object sender, EventArgs e)
        {
            try
            {
                long orderId = 0;
                // The order id is read from the view that matches the payment method. A value that
                // is not a number throws and ends in the catch.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    orderId = long.Parse(this.ucStepTwo.txtOrderSearch.Text);
                }
                else
                {
                    orderId = long.Parse(this.ucStepTwoTM.txtOrderSearch.Text);
                }
                // An id of 0 or less does nothing.
                if (orderId <= 0) return;
                QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                input2.ticketId = 0;
                input2.orderId = orderId;
                input2.username = GlobalData._LoginData.data.user.userName;
                var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                if (resOrder == null || resOrder.OrderItem == null)
                {
                    var msg = $"Không lấy được thông tin yêu cầu {orderId} thành công";
                    if (resOrder != null && resOrder.isOK <= 0)
                    {
                        msg += " do: " + resOrder.msg;
                    }
                    MessageBox.Show(msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    this.ucStepTwo.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus;
                }
                else
                {
                    this.ucStepTwoTM.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus;
                }
                // Redraws the grid for the order that was searched.
                LoadTicketOrderFromDatatabse(input2.orderId.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void frmTraCuu_Resize(object sender, EventArgs e)
        {

            try
            {
                // Each view is resized only when its field is not null.
                if(this.ucPanelPhai != null)
                {
                    // The price group ends 70 px above the SoBanIn group and scrolls.
                    this.ucPanelPhai.grpProductPrice.Height = this.ucPanelPhai.grpSoBanIn.Top - 70;
                    this.ucPanelPhai.grpProductPrice.AutoScroll = true;
                }
                if (this.ucStepTwoTM != null)
                {
                    // The list ends 100 px above the bottom of the back button, so a button bottom
                    // of 600 gives a 500 px list.
                    this.ucStepTwoTM.pListTicket.Height = this.ucStepTwoTM.btnQuayLai.Bottom - 100;
                }
                if (this.ucStepTwo != null)
                {
                    this.ucStepTwo.pWebView.Height = this.ucStepTwo.btnQuayLai.Bottom - 100;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void InitKeyboardPath()
        {
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            // Đường dẫn chính xác tới TabTip.exe
            var path = Path.Combine(programFiles, @"Common Files\Microsoft Shared\ink\TabTip.exe");
            // The Program Files folder is tried first, then the x86 one. When neither contains the
            // file, _keyboardPath stays null.
            if (File.Exists(path))
            {
                _keyboardPath = path;
                return;
            }
            path = Path.Combine(programFilesX86, @"Common Files\Microsoft Shared\ink\TabTip.exe");
            if (File.Exists(path))
            {
                _keyboardPath = path;
                return;
            }
        }

        private void ShowVirtualKeyboard()
        {
            // Does nothing when no path was found. Failures to start the program are swallowed.
            if (!string.IsNullOrEmpty(_keyboardPath))
            {
                try
                {
                    // Mở bàn phím ảo
                    System.Diagnostics.Process.Start(_keyboardPath);
                }
                catch
                {
                    // Không hiển thị bàn phím ảo
                }
            }
        }

        private void HideVirtualKeyboard()
        {
            // Every process named TabTip is ended, no matter who started it. Errors are ignored.
            try
            {
                // Kiểm tra và đóng bàn phím ảo nếu đang mở
                foreach (var process in System.Diagnostics.Process.GetProcessesByName("TabTip"))
                {
                    process.Kill();
                }
            }
            catch
            {
                // Bỏ qua nếu không đóng được bàn phím ảo
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // A printer name must be configured before anything is sent.
                if (string.IsNullOrEmpty(GlobalData._setting.TicketPrinterName))
                {
                    MessageBox.Show("Chưa có cấu hình máy in", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Prints ListTicket, the tickets of the grid drawn last.
                if (ListTicket == null || !ListTicket.Any())
                {
                    MessageBox.Show("Không có dữ liệu vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Tickets print one after another. print catches failures from the printer itself,
                // but a bad Base64 payload throws before its try, reaches the catch here and stops
                // the remaining tickets.
                foreach (var ticket in ListTicket)
                {
                    print(ticket.qrCodeArrayByte);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        /// <summary>
        /// The payload is decoded the same way as TicketToAztechCode. It is then printed on
        /// TicketPrinterName, the printer the caller checks.
        /// </summary>
        private void print(string strContentQR)
        {
            string printerName = "";
            // FromBase64String throws on null or malformed input, outside this method's try.
            byte[] bytes = Convert.FromBase64String(strContentQR);

            var RemoveEscapeChar = new List<byte>();
            Helper.EscapeChar(bytes.ToList(), RemoveEscapeChar);
            string dataConvert = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(RemoveEscapeChar.ToArray());

            try
            {
                printerName = GlobalData._setting.TicketPrinterName;
                // QRAztechPrinter receives the decoded text and the printer name. Any failure
                // while printing is logged and shown.
                QRAztechPrinter aztechPrinter = new QRAztechPrinter(dataConvert, printerName);
                aztechPrinter.Print();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Drops keys that arrive within 50 ms of _lastKeyDown. Returning true marks them as
        /// handled, so they go no further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Tốc độ gõ bao nhiêu mili-giây với BarCode máy quét thì chặn
            if ((DateTime.Now - _lastKeyDown).TotalMilliseconds < 50)
            {
                return true; // Chặn phím
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            // WM_INPUT is handed to the raw input handler first, and base.WndProc still runs for
            // every message, this one included.
            if (m.Msg == RawInputHandler.WM_INPUT)
            {
                _rawInput.ProcessRawInput(m.LParam);
            }
            base.WndProc(ref m);
        }

        private void RawInput_ScannerRead(string data)
        {
            // Cập nhật TextBox an toàn với thread
            this.BeginInvoke(new Action(() =>
            {
                // Uses the form's ActiveControl, so the scan acts only when the search panel is
                // the active child of the form.
                var ctrl = this.ActiveControl; // Control đang có focus
                // This only acts when the focused control is the ucSearchTicket panel. In every
                // other case the scan is dropped silently.
                if (ctrl != null && ctrl.Name == "ucSearchTicket")
                {
                    ucSearchTicket uc = ctrl as ucSearchTicket;
                    if (uc != null)
                    {
                        // The scan is applied only when the panel's GetFocusedControl returns
                        // txtOldTicket.
                        Control focused = uc.GetFocusedControl();

                        if (focused != null && focused.Name == "txtOldTicket")
                        {
                            // Trailing spaces and non-breaking spaces are trimmed before
                            // splitting, so a payload ending in a space followed by U+00A0 loses
                            // both.
                            string input = Regex.Replace(data, @"[\s\u00A0]+$", "");
                            string[] arr = input.Split('|');
                            // The payload is '|'-separated. Field 0 is the code placed in the
                            // search box, and fields 2 and 3 are joined into the name label.
                            if (arr == null || arr.Count() < 4) return;
                            // Example: 12|x|AB|CD puts 12 in the box and AB-CD in lblHoTen. Only
                            // the box is filled, and the search runs on Enter or on the button.
                            focused.Text = arr[0];
                            uc.lblHoTen.Text = arr[2] + "-" + arr[3];
                        }
                    }
                }
            }));
        }

        private void InitSettingEMV_QRCOMPORT()
        {
            // After spaces are removed, the setting is split on "|", or on "&" when that gives
            // fewer than two parts. Example: "A | B" gives A and B, used as the vid and pid
            // substrings to search for.
            if (!string.IsNullOrEmpty(GlobalData._setting.EMVCOM))
            {
                var divices = GlobalData._setting.EMVCOM.Replace(" ", "").Split('|');
                if (divices.Length < 2)
                {
                    divices = GlobalData._setting.EMVCOM.Replace(" ", "").Split('&');
                }
                if (divices.Length > 1)
                {
                    var vid = divices[0];
                    var pid = divices[1];
                    // The port found, such as COM7, is written back into the shared settings for
                    // InitReaderDevice.
                    GlobalData._setting.EMVCOM_PORT = FindMyDevicePort(vid, pid);
                }

                // A null result becomes empty. When the setting does not split into two parts, the
                // earlier port value is kept.
                if (string.IsNullOrEmpty(GlobalData._setting.EMVCOM_PORT))
                {
                    GlobalData._setting.EMVCOM_PORT = string.Empty;
                }
            }

            // The QR reader's port is resolved the same way.
            if (!string.IsNullOrEmpty(GlobalData._setting.QRCOM))
            {
                var divices = GlobalData._setting.QRCOM.Replace(" ", "").Split('|');
                if (divices.Length < 2)
                {
                    divices = GlobalData._setting.QRCOM.Replace(" ", "").Split('&');
                }
                if (divices.Length > 1)
                {
                    var vid = divices[0];
                    var pid = divices[1];
                    GlobalData._setting.QRCOM_PORT = FindMyDevicePort(vid, pid);
                }

                if (string.IsNullOrEmpty(GlobalData._setting.QRCOM_PORT))
                {
                    GlobalData._setting.QRCOM_PORT = string.Empty;
                }
            }
        }

        private string FindMyDevicePort(string vid, string pid)
        {
            // Searches Plug and Play devices whose Name contains "(COM".
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
            {
                foreach (var queryObj in searcher.Get())
                {
                    var deviceId = queryObj["PNPDeviceID"].ToString();
                    // Both vid and pid must appear anywhere in PNPDeviceID, case-sensitively. The
                    // first such device wins.
                    if (deviceId.Contains(vid) && deviceId.Contains(pid))
                    {
                        // Value is the whole match, so a Name ending in "(COM7)" yields COM7, not
                        // just 7.
                        var portMatch = Regex.Match(queryObj["Name"].ToString(), @"COM(\d+)");
                        if (portMatch.Success)
                        {
                            return portMatch.Value;
                        }
                    }
                }
            }
            // When no device matches, the result is an empty string.
            return string.Empty;
        }

        private void ResetQR_EMVStatus()
        {
            // Looks only at direct Button children of pBodyLeft named btnQRStatus or btnEMVStatus.
            // Each one's text and colour follow its reader's Status: green when on, the control
            // colour when off or when the reader is missing.
            if (pBodyLeft != null && pBodyLeft.Controls != null && pBodyLeft.Controls.Count > 0)
            {
                foreach (var item in pBodyLeft.Controls)
                {
                    if(item is Button)
                    {
                        Button btn = (Button)item;
                        if (btn.Name == "btnQRStatus")
                        {
                            btn.Text = (qrReader != null && qrReader.Status) ? "Emv bật" : "Emv tắt";
                            btn.BackColor = (qrReader != null && qrReader.Status) ? Color.Green : SystemColors.Control;
                        }
                        else if (btn.Name == "btnEMVStatus")
                        {
                            btn.Text = (emvReader != null && emvReader.Status) ? "Emv bật" : "Emv tắt";
                            btn.BackColor = (emvReader != null && emvReader.Status) ? Color.Green : SystemColors.Control;
                        }
                    }
                }
            }
        }

        private void InitReaderDevice()
        {
            try
            {
                string apduSearchCard = "Access IS NFC0 0";
                // Helper.Init runs before the NFC callbacks are set and before the card lookup
                // starts.
                Helper.Init();
                // The NFC callbacks are plain delegate assignments, so a rerun from the plug-in
                // handler replaces them instead of adding more.
                NFCCard.CCCDArrivaled = (c => {
                    c.BACAuthen("012345678901", "01011990", "01012030");
                });
                NFCCard.VeLuotArrivaled = (c =>
                {
                    bIsExistCard = true;
                    if (bIsExistCard)
                    {
                        // Reads 74 bytes. The cooldown below is checked only after this read.
                        List<byte> data = c.ReadData(74);
                        System.TimeSpan diffResult = (DateTime.Now - _lastUpdate);
                        // Cooldown: if any NFC, QR or EMV read was accepted within the last
                        // _duplicateWindowSeconds seconds (3), this tap is ignored, even when its data
                        // differs. Example: a tap at t=0 s is accepted, a tap at t=2 s is ignored,
                        // and a tap at t=3.5 s is accepted.
                        if (diffResult.TotalSeconds < _duplicateWindowSeconds)
                        {
                            return; // don't need to continue
                        }
                        _lastRawData = data.ToArray();
                        _lastUpdate = DateTime.Now;

                        // At most 74 bytes are kept, and their hex dump goes to the console.
                        var ticketBytes = data.Take(74).ToList();
                        var id = BitConverter.ToString(ticketBytes.Take(16).ToList().ToArray()).Replace("-", "");
                        var barcode = BitConverter.ToString(ticketBytes.ToArray()).Replace("-", "");
                        System.Console.WriteLine("data: " + barcode);

                        // DecodeQrCodeTicket has no await, so it runs to completion on this
                        // callback's thread. The discard only drops the finished Task.
                        _ = DecodeQrCodeTicket(ticketBytes.ToArray());
                    }
                });
                // Removing the card only clears the presence flag.
                NFCCard.CardRemoved = (() =>
                {
                    bIsExistCard = false;
                });
                NFCCard.LookupCard(apduSearchCard);

                // A reader is created only when none exists and a port is known. A rerun keeps an
                // open reader but still replaces its callback below.
                if (qrReader == null && !string.IsNullOrEmpty(GlobalData._setting.QRCOM_PORT))
                {
                    qrReader = new QRReader(GlobalData._setting.QRCOM_PORT);
                }
                if (qrReader != null)
                {
                    qrReader.QRPresent = ((data) =>
                    {
                        // Unlike NFC, QR drops only an exact repeat of the last accepted bytes
                        // within _duplicateWindowSeconds, and a different code is processed at
                        // once. Example: code A at t=0 s is processed, A again at t=2 s is
                        // dropped, and B at t=2.5 s is processed.
                        if (_lastRawData != null && _lastRawData.Length > 0 && _lastRawData.SequenceEqual(data))
                        {
                            System.TimeSpan diffResult = (DateTime.Now - _lastUpdate);
                            if (diffResult.TotalSeconds < _duplicateWindowSeconds)
                            {
                                return; // don't need to continue
                            }
                        }
                        _lastRawData = data.ToArray();
                        _lastUpdate = DateTime.Now;

                        var deviceID = BitConverter.ToString(data.ToArray());
                        // Called without awaiting. It finishes synchronously because it contains
                        // no await.
                        DecodeQrCodeTicket(data.ToArray());
                    });
                }
                if (emvReader == null && !string.IsNullOrEmpty(GlobalData._setting.EMVCOM_PORT))
                {
                    emvReader = new EmvReader(GlobalData._setting.EMVCOM_PORT);
                }
                if (emvReader != null)
                {
                    emvReader.Iso8583Present = ((data) =>
                    {
                        // EMV uses the same rule as QR: a repeat of identical bytes within
                        // _duplicateWindowSeconds seconds is dropped, and different bytes are processed at
                        // once.
                        if (_lastRawData != null && _lastRawData.Length > 0 && _lastRawData.SequenceEqual(data))
                        {
                            System.TimeSpan diffResult = (DateTime.Now - _lastUpdate);
                            if (diffResult.TotalSeconds < _duplicateWindowSeconds)
                            {
                                return; // don't need to continue
                            }
                        }
                        _lastRawData = data.ToArray();
                        _lastUpdate = DateTime.Now;

                        var strHex = BitConverter.ToString(data.ToArray()).Replace("-", "");
                        Console.WriteLine($"Iso8583Present: {strHex}");
                        // Bytes 9 to 40 of the message, 32 in all, are taken as the HMAC. A
                        // shorter message gives fewer bytes.
                        var dataHMAC = data.Skip(9).Take(32).ToList();
                        var strHMAC = BitConverter.ToString(dataHMAC.ToArray()).Replace("-", "");
                        DecodeEMVTicket(dataHMAC);
                    });
                }
            }
            catch (Exception ex)
            {
                ShowSystemNotification("Cảnh báo", ex.Message);
                GlobalData._log.Error(ex);
            }
        }

        public async Task DecodeQrCodeTicket(byte[] data)
        {
            try
            {
                byte[] passingData;
                // The length decides what is parsed. Up to 37 bytes, and 38 to 74 bytes, pass
                // unchanged, while longer input drops its first byte and keeps the next 74.
                // Example: 76 bytes give bytes 1 to 74.
                if (data.Count() <= 37)
                {
                    passingData = data.ToArray();
                }
                else if (data.Count() == 74)
                {
                    passingData = data.ToArray();
                }
                else if (data.Count() > 74)
                {
                    passingData = data.Skip(1).Take(74).ToArray();
                }
                else
                {
                    passingData = data.ToArray();
                }
                ReaderTicket reader = new ReaderTicket();
                // This method is called from reader callbacks, so the UI work below goes through
                // Invoke.
                QuayVeSettingDto.QuayVeDecodeTicketResult res = TicketParser.DecodeTicket(passingData, reader);
                if (res == null)
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Không giải mã được thông tin vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    return;
                }
                // An isOK of 0 or less shows the parser's message. A null isOK carries on.
                if (res.isOK != null && res.isOK <= 0)
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show(res.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    return;
                }
                var input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                // The decoded ticket id is looked up on the server.
                input2.ticketId = (int)res.ticket.Id;
                input2.orderId = 0;
                input2.username = GlobalData._LoginData.data.user.userName;
                var resOrder = QuayVeBll.ListTicketByOrderId(input2);
                // A ticket is first filled from the decoded fields, then replaced by the server's
                // first match when one exists.
                QuayVeSettingDto.QuayVeTicket ticket = new QuayVeSettingDto.QuayVeTicket();
                ticket.ticketId = (int)res.ticket.Id;
                ticket.productTypeId = (int)res.ticket.Loaive;
                ticket.productTypeName = res.ticket.Loaive == 1 ? "Vé lượt" : "Vé thời gian";
                ticket.stationId = (int)res.ticket.GaDi;
                ticket.validFrom = res.ticket.NgayHieuLuc;
                ticket.validUntil = res.ticket.NgayHetHan;
                ticket.money = (long)res.ticket.Tien;
                List<QuayVeSettingDto.QuayVeTicketTransaction> trans = new List<QuayVeSettingDto.QuayVeTicketTransaction>();
                if (resOrder != null && resOrder.tickets != null && resOrder.tickets.Any())
                {
                    ticket = resOrder.tickets[0];
                    var resTran = QuayVeBll.TicketTransactionByTicketId(input2);
                    var lstTran = resTran.transactions;
                    // Only a ticket the server knows is shown: its id goes into the search box and
                    // the normal search runs on the UI thread. These checks avoid calling Invoke
                    // on a closed form, which would throw.
                    if (!this.IsDisposed && this.IsHandleCreated && ucTraCuu != null)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ucTraCuu.txtOldTicket.Text = ticket.ticketId.ToString();
                            this.OldTicketSearch_Click();
                        }));
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged, and nothing is shown to the operator.
                GlobalData._log.Error(ex);
            }
        }

        public void DecodeEMVTicket(System.Collections.Generic.List<byte> hmac)
        {
            try
            {
                // The HMAC is sent as upper-case hex without dashes. An empty hmac list gives an
                // empty string, and the method then does nothing.
                var strHMAC = BitConverter.ToString(hmac.ToArray()).Replace("-", "");
                if (!string.IsNullOrEmpty(strHMAC))
                {
                    var input = new QuayVeSettingDto.QuayVeLichSuGiaoDichInput();
                    // Both ends of the date range are set to the current time.
                    input.tuNgay = DateTime.Now;
                    input.hmac = strHMAC;
                    input.denNgay = DateTime.Now;
                    input.username = GlobalData._LoginData.data.user.userName;
                    QuayVeSettingDto.QuayVeTicket ticket = new QuayVeSettingDto.QuayVeTicket();
                    List<QuayVeSettingDto.QuayVeTicketTransaction> trans = new List<QuayVeSettingDto.QuayVeTicketTransaction>();
                    var res = QuayVeBll.TicketTransactionByHmac(input);
                    if (res != null && res.transactions != null && res.transactions.Any())
                    {
                        // Each transaction is copied into a new object, with tapID as its id.
                        foreach (var item in res.transactions)
                        {
                            var t = new QuayVeSettingDto.QuayVeTicketTransaction();
                            t.id = item.tapID;
                            t.tenGa = item.tenGa;
                            t.tgThucHien = item.tgThucHien;
                            t.tenAction = item.tenAction;
                            trans.Add(t);
                        }
                    }
                    // Reuses an open transaction log form when there is one.
                    frmTransactionLog frm = Application.OpenForms.OfType<frmTransactionLog>().FirstOrDefault();
                    // Kiểm tra nếu form đã được mở
                    if (frm == null)
                    {
                        // Mở một form mới nếu chưa tồn tại
                        this.Invoke(new Action(() =>
                        {
                            // ShowDialog blocks inside Invoke until the log closes, so the calling
                            // reader thread waits too.
                            frm = new frmTransactionLog();
                            // The ticket passed here is a new, empty one, and only the
                            // transactions carry data.
                            frm.InitData(ticket, trans, 0);
                            frm.BringToFront();
                            frm.StartPosition = FormStartPosition.CenterParent;
                            frm.ShowDialog();
                        }));
                    }
                    else
                    {
                        // Đưa form đã mở lên trước
                        this.Invoke(new Action(() =>
                        {
                            frm.InitData(ticket, trans, 0);
                            frm.BringToFront();
                        }));
                    }
                }
                else
                {
                    // When no transactions are found, the card is reported as not valid.
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Thẻ EMV không hợp lệ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            }
            catch (Exception ex)
            {
                this.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    GlobalData._log.Error(ex);
                }));
            }
        }
        private void PluginReaderWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Events within 2 s of the last handled arrival are ignored, and the comparison is
                // strict. Example: arrivals at 0, 0.5 and 1.8 s are handled once, and one at 2.5 s
                // is handled again.
                if (DateTime.Now - lastInsertTime > debounce)
                {
                    lastInsertTime = DateTime.Now;
                    string[] allPorts = SerialPort.GetPortNames();
                    ShowSystemNotification("Thiết bị mới được cắm", string.Join(", ", allPorts));
                    // Ports are resolved again and readers opened for them, then the status
                    // buttons are refreshed.
                    InitSettingEMV_QRCOMPORT();
                    InitReaderDevice();
                    ResetQR_EMVStatus();
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }
        private void PlugoutReaderWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Same 2 s debounce, with its own timestamp.
                if (DateTime.Now - lastRemoveTime > debounce)
                {
                    lastRemoveTime = DateTime.Now;
                    string[] allPorts = SerialPort.GetPortNames();
                    ShowSystemNotification("Thiết bị vừa bị rút", string.Join(", ", SerialPort.GetPortNames()));
                    // A reader is disposed and set to null when its configured port is no longer
                    // in the list of ports still present.
                    if (allPorts != null)
                    {
                        // A reader is disposed and cleared only when the port it was configured on
                        // is no longer listed.
                        if (!allPorts.Contains(GlobalData._setting.QRCOM_PORT))
                        {
                            if (qrReader != null)
                            {
                                qrReader.DisposeReader();
                                qrReader.Status = false;
                                ResetQR_EMVStatus();
                                qrReader = null;
                            }
                        }
                        if (!allPorts.Contains(GlobalData._setting.EMVCOM_PORT))
                        {
                            if (emvReader != null)
                            {
                                emvReader.DisposeReader();
                                emvReader.Status = false;
                                ResetQR_EMVStatus();
                                emvReader = null;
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

        public static void ShowSystemNotification(string title, string message)
        {
            // Each call creates its own tray icon.
            var notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Icon = System.Drawing.SystemIcons.Information;
            notifyIcon.Visible = true;
            notifyIcon.BalloonTipTitle = title;
            notifyIcon.BalloonTipText = message;

            // The balloon asks for 3 s, and the timer removes the icon after 4 s.
            notifyIcon.ShowBalloonTip(3000);

            // Dọn dẹp icon sau vài giây
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = 4000;
            timer.Tick += (s, e) =>
            {
                // Hiding the icon before Dispose removes it from the tray. The timer stops after
                // its first tick.
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                timer.Stop();
            };
            timer.Start();
        }
    }
}
