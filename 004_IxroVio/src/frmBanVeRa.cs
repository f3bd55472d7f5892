/*
 * Runs a two-step single-ticket sale inside pBodyCenter. Step one collects the price, the number
 * of copies and the payment method into _orderTicketItem, which is the state shared by every step.
 * On confirmation the code checks the seller's ticket shift, shows a payment dialog, then creates
 * the order through QuayVeBll.XacNhanXuatVe. For a cash sale it shows the returned tickets and
 * prints them at once. For a transfer sale it requests a MoMo payment, shows a QR window and polls
 * the order every second until it is paid, then shows and prints the tickets. The step-two control
 * that gets filled is always chosen by PaymentMethod, so that control and PaymentMethod must
 * agree.
 */
using log4net;
using SelviDex.QuayVe.reader;
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using QRCoder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.Rendering;
using QuayVeSettingDto = SelviDex.Dto.QuayVeSettingDto;

namespace IxroVio
{
    public partial class frmBanVeRa : Form
    {
        private int buttonWidth = 80;
        private int buttonHeight = 40;
        private int margin = 10;
        private Form currentChildForm;
        List<CategoryType> currLstCatogryTypes;
        CategoryType currCategoryType;
        List<ProductType> currLstProductTypes;
        List<long> currListPrices;
        /// <summary>
        /// Holds the tickets that doPrint2 prints. LoadStepOne, LoadStepTwo and LoadStepTwoTM set
        /// it to null, and it is filled only when LoadTicketOrderFromDatatabse or
        /// LoadTicketOrderToPrint gets a non-empty ticket list. So printing right after a step is
        /// built finds no data until tickets have loaded.
        /// </summary>
        List<QuayVeSettingDto.QuayVeTicket> ListTicket;
        /// <summary>
        /// Station list of the current station's line, set in Load.
        /// InitDanhSachGaLenXuongByGaDiDen, ConvertTenGaByListStation and the payment forms look
        /// stations up in it by id.
        /// </summary>
        List<Station> currListStation;
        /// <summary>
        /// The order being built. It is created once in Load and reused for every sale on this
        /// form. InitOrderTicketData resets only the per-order fields, so the category, product
        /// type, stations, price and payment method carry over from one sale to the next.
        /// </summary>
        private OrderTicketItem _orderTicketItem;
        private ucVeLuotStep1 ucStepOne;
        private ucVeLuotStep2 ucStepTwo;
        private ucVeLuotStep2TM ucStepTwoTM;
        /// <summary>
        /// Snapshot of the monitors taken in the constructor. Monitors connected later are not
        /// seen. Index 1 is treated as the customer-facing screen wherever more than one entry
        /// exists.
        /// </summary>
        private Screen[] screens;
        /// <summary>
        /// Time of the last key that ProcessCmdKey let through. It starts far in the past so the
        /// first key press is never dropped.
        /// </summary>
        DateTime _lastKeyDown = new DateTime(2000, 1, 1);
        /// <summary>
        /// Modal confirmation dialog shown on screens[0]. Its OnXacNhan and OnCloseForm events
        /// drive order creation and cleanup.
        /// </summary>
        private frmThanhToanTM _frmConfirm;
        /// <summary>
        /// Display-only copy of the confirmation form, shown on screens[1] for cash sales when a
        /// second monitor exists. Its buttons are hidden so it cannot confirm anything.
        /// </summary>
        private frmThanhToanTM _frmConfirm2;
        /// <summary>
        /// QR payment window for transfer sales. It is replaced on each new sale and closed once
        /// polling sees the order paid.
        /// </summary>
        private frmThanhToanQR _frmQR;
        /// <summary>
        /// Second-screen form passed in by the creator. After a sale it receives the same ticket
        /// list through its own LoadTicketOrderToPrint, but only while a form named frmScreen2 is
        /// open.
        /// </summary>
        private frmScreen2 _frmScreen2;
        /// <summary>
        /// Id of the seller's open shift. BtnXacNhan_Click sets it before showing the dialog, and
        /// _frmConfirm_OnXacNhan passes it to XacNhanThanhToan, so it must be set before the
        /// dialog's confirm event fires.
        /// </summary>
        int CaBanVeId = 0;

        /// <summary>
        /// Captures the monitor list once here. Every later placement of a payment window indexes
        /// this array rather than querying the screens again.
        /// </summary>
        public frmBanVeRa(frmScreen2 frm2)
        {
            InitializeComponent();
            screens = Screen.AllScreens;
            _frmScreen2 = frm2;
        }

        /// <summary>
        /// Builds the default order and shows step one. The category and product type default to
        /// the first item each service returns, or null when nothing comes back. The start and end
        /// stations are picked by fixed ids for the current station's line. Any exception shows an
        /// error, logs it and closes the form.
        /// </summary>
        private void frmBanVeRa_Load(object sender, EventArgs e)
        {
            try
            {
                // Both lookups run before any UI is built. A null response or an empty Items list
                // leaves the matching order field null, and pricing then does nothing.
                var resCategories = DanhMucBll.GetAllCategoryType();
                var resProductType = DanhMucBll.GetProductTypesByLoaiVe(0);
                _orderTicketItem = new OrderTicketItem();
                _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;
                _orderTicketItem.KieuTinhTien = 0;
                _orderTicketItem.SoBanIn = 1;
                _orderTicketItem.IsKhachCKTKCongTy = false;
                // Takes the first category returned as the default. Items[0] is read only after
                // Any() has confirmed the list is non-empty.
                _orderTicketItem.CategoryItem = resCategories != null && resCategories.Items != null && resCategories.Items.Any() ? resCategories.Items[0] : null;
                _orderTicketItem.ProductTypeItem = resProductType != null && resProductType.Items != null && resProductType.Items.Any() ? resProductType.Items[0] : null;
                // ListGaTuyen2A (line 8) or ListGaTuyen31 (line 9) must already be filled; the Where
                // calls throw on null, and the catch closes the form.
                currListStation = GlobalData.ListGaTuyen2A;
                // When _station is null, none of ListGa, GaDiItem or GaDenItem are set. Step one
                // then shows empty route labels, and InitOrderMoneyByGaDiDen leaves Money
                // unchanged.
                if (GlobalData._station != null)
                {
                    if (GlobalData._station.lineId == 8)
                    {
                        // FirstOrDefault yields null when the id is missing from the list.
                        // GaDiItem or GaDenItem then stays null, pricing is skipped, and
                        // confirming later stops with the "no destination" message.
                        var stationNhon = currListStation.Where(m => m.id == 1).FirstOrDefault();
                        var stationHP = currListStation.Where(m => m.id == 12).FirstOrDefault();
                        _orderTicketItem.ListGa = currListStation;
                        _orderTicketItem.GaDiItem = stationNhon;
                        _orderTicketItem.GaDenItem = stationHP;
                    }
                    else if (GlobalData._station.lineId == 9)
                    {
                        currListStation = GlobalData.ListGaTuyen31;
                        var stationNgocKhanh = currListStation.Where(m => m.id == 13).FirstOrDefault();
                        var stationQuanThanh = currListStation.Where(m => m.id == 24).FirstOrDefault();
                        _orderTicketItem.ListGa = currListStation;
                        _orderTicketItem.GaDiItem = stationNgocKhanh;
                        _orderTicketItem.GaDenItem = stationQuanThanh;
                    }
                }
                // The order matters here. LoadStepOne runs while ListGa still holds the whole line
                // list, so InitOrderTicketData labels the route with the first and last station of
                // the line. Only after pricing is ListGa cut down to the current station.
                LoadStepOne();
                // Prices the default start–end pair using the default payment method, which is
                // cash at this point.
                InitOrderMoneyByGaDiDen();
                // After this, ListGa holds exactly one entry, the current station.
                // XacNhanThanhToan then sends that single id as listStations unless
                // InitDanhSachGaLenXuongByGaDiDen rebuilds the list.
                _orderTicketItem.ListGa = new List<Station>();
                _orderTicketItem.ListGa.Add(GlobalData._station);

            }
            catch (Exception ex)
            {
                // Load failures show a message, are logged, and then close the form.
                MessageBox.Show("Lỗi: load bán vé lượt "+ ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
                this.Close();
            }
           
        }

        /// <summary>
        /// Replaces whatever is in pBodyCenter with a fresh step-one control and wires its events.
        /// It then calls InitOrderTicketData, which resets the order id, status, copies and dates
        /// while keeping the price and route.
        /// </summary>
        public void LoadStepOne()
        {
            ListTicket = null;
            // Clearing the panel detaches the previous step control without disposing it. Callers
            // that need it disposed, such as BtnQuayLai_Click and the cash branch of
            // _frmConfirm_OnXacNhan, dispose it themselves.
            this.pBodyCenter.Controls.Clear();
            ucStepOne = new ucVeLuotStep1(this);
            ucStepOne.Dock = DockStyle.Fill;
            // The payment handlers are attached to Click, not CheckedChanged. Setting Checked in
            // code, as BtnQuayLai_Click does, therefore does not re-price the order.
            ucStepOne.rdPhuongThucCK.Click += RadioButtonPhuongThucTT_CheckedChanged;
            ucStepOne.rdPhuongThucTM.Click += RadioButtonPhuongThucTT_CheckedChanged;
            ucStepOne.txtSoBanIn.TextChanged += txtSoBanIn_TextChanged;
            ucStepOne.txtTicketPrice.TextChanged += txtTicketPrice_TextChanged;
            ucStepOne.btnXacNhan.Click += BtnXacNhan_Click;
            // Change due is recalculated only when the cash field is validated, that is when focus
            // leaves it, or when the payment method changes.
            ucStepOne.txtNhanTienMat.Validating += TxtNhanTienMat_Validating;
            //Khách hàng có CKTK tại công ty
            ucStepOne.chkKhachCKTKCongTy.FlatStyle = FlatStyle.Flat;
            ucStepOne.chkKhachCKTKCongTy.FlatAppearance.BorderSize = 2; 
            ucStepOne.chkKhachCKTKCongTy.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.chkKhachCKTKCongTy.BackColor = Color.White;
            ucStepOne.chkKhachCKTKCongTy.ForeColor = Color.Black;
            ucStepOne.chkKhachCKTKCongTy.Click += ChkKhachCKTKCongTy_CheckedChanged;

            ucStepOne.btnXacNhan.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXacNhan.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXacNhan.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXacNhan.BackColor = Color.White;
            ucStepOne.btnXacNhan.ForeColor = Color.Black;

            ucStepOne.btnXacNhanCCCD.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXacNhanCCCD.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXacNhanCCCD.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXacNhanCCCD.BackColor = Color.White;
            ucStepOne.btnXacNhanCCCD.ForeColor = Color.Black;
            // The CCCD and NFC buttons are styled but hidden. The confirm button is then moved to
            // the CCCD button's left edge so it takes that free slot.
            ucStepOne.btnXacNhanCCCD.Visible = false;

            ucStepOne.btnXuatVeNFC.FlatStyle = FlatStyle.Flat;
            ucStepOne.btnXuatVeNFC.FlatAppearance.BorderSize = 2;
            ucStepOne.btnXuatVeNFC.FlatAppearance.BorderColor = Color.DimGray;
            ucStepOne.btnXuatVeNFC.BackColor = Color.White;
            ucStepOne.btnXuatVeNFC.ForeColor = Color.Black;
            ucStepOne.btnXuatVeNFC.Visible = false;

            ucStepOne.btnXacNhan.Left = ucStepOne.btnXacNhanCCCD.Left;

            this.pBodyCenter.Controls.Add(ucStepOne);
            // Must run after the control is created, because it writes into ucStepOne's text boxes
            // and labels.
            InitOrderTicketData();
        }

        /// <summary>
        /// Wired to Click. It copies the box's state after the click toggled it, so the order flag
        /// follows the checkbox.
        /// </summary>
        private void ChkKhachCKTKCongTy_CheckedChanged(object sender, EventArgs e)
        {
            _orderTicketItem.IsKhachCKTKCongTy = ucStepOne.chkKhachCKTKCongTy.Checked;
        }

        /// <summary>
        /// Builds the step-two control used for transfer payments and fills its labels from
        /// _orderTicketItem. When bIsXuatVe is false it ignores tickets and reloads them from the
        /// server by OrderId. When true it draws the given tickets and starts printing.
        /// </summary>
        public void LoadStepTwo(List<QuayVeSettingDto.QuayVeTicket> tickets = null, bool bIsXuatVe = false)
        {
            ListTicket = null;
            this.pBodyCenter.Controls.Clear();
            ucStepTwo = new ucVeLuotStep2(this);
            ucStepTwo.Dock = DockStyle.Fill;
            ucStepTwo.AutoScroll = true;
            ucStepTwo.btnOrderSearch.Click += new EventHandler(btnOrderSearch_Click);
            ucStepTwo.btnQuayLai.Click += new EventHandler(BtnQuayLai_Click);
            ucStepTwo.btnPrint.Click += btnPrint_Click;
            ucStepTwo.btnOrderSearch.Visible = true;

            ucStepTwo.btnPrint.FlatStyle = FlatStyle.Flat;
            ucStepTwo.btnPrint.FlatAppearance.BorderSize = 2;
            ucStepTwo.btnPrint.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwo.btnPrint.BackColor = Color.White;
            ucStepTwo.btnPrint.ForeColor = Color.Black;

            ucStepTwo.btnPrintNFC.FlatStyle = FlatStyle.Flat;
            ucStepTwo.btnPrintNFC.FlatAppearance.BorderSize = 2;
            ucStepTwo.btnPrintNFC.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwo.btnPrintNFC.BackColor = Color.White;
            ucStepTwo.btnPrintNFC.ForeColor = Color.Black;
            ucStepTwo.btnPrintNFC.Visible = false;

            // With the NFC print button hidden, the print button moves to its left position.
            ucStepTwo.btnPrint.Left = ucStepTwo.btnPrintNFC.Left;

            this.pBodyCenter.Controls.Add(ucStepTwo);

            // OrderId is nullable. A null id shows as an empty search box, and a null id on the
            // non-print path below throws at .Value.
            ucStepTwo.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwo.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwo.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwo.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwo.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwo.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            // The destination label is replaced by the first–last station names parsed from
            // listStations when that string gives any. Otherwise it keeps the plain destination
            // name.
            string ListSations = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwo.lblGaDenText.Text = string.IsNullOrEmpty(ListSations) ? ucStepTwo.lblGaDenText.Text : ListSations;
            // Nullable comparisons are false when Money is null, so a null price shows "0".
            // Example: Money 20000 and SoBanIn 1 give "20.000", because the vi-VN culture groups
            // digits with dots.
            if (_orderTicketItem.Money >= 0 && _orderTicketItem.SoBanIn >= 1)
            {
                ucStepTwo.lblAmountPaid.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).Value.ToString("N0", new CultureInfo("vi-VN"));
            }
            else
            {
                ucStepTwo.lblAmountPaid.Text = "0";
            }

            // SoBanIn 0 is shown as "0"; only negative values fall back to "1".
            ucStepTwo.lblSoBanIn.Text = _orderTicketItem.SoBanIn >= 0 ? _orderTicketItem.SoBanIn.ToString() : "1";

            // The step-two control must already be added and assigned, because both loaders below
            // write into ucStepTwo or ucStepTwoTM, chosen by PaymentMethod.
            if (!bIsXuatVe)
            {
                LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value, false);
            }
            else
            {
                LoadTicketOrderToPrint(tickets, bIsXuatVe);
            }
        }

        /// <summary>
        /// Cash twin of LoadStepTwo that fills ucStepTwoTM instead. The only difference is that the
        /// NFC print button is hidden without being restyled.
        /// </summary>
        public void LoadStepTwoTM(List<QuayVeSettingDto.QuayVeTicket> tickets = null, bool bIsXuatVe = false)
        {
            ListTicket = null;
            this.pBodyCenter.Controls.Clear();
            ucStepTwoTM = new ucVeLuotStep2TM(this);
            ucStepTwoTM.Dock = DockStyle.Fill;
            ucStepTwoTM.AutoScroll = true;
            ucStepTwoTM.btnOrderSearch.Click += new EventHandler(btnOrderSearch_Click);
            ucStepTwoTM.btnQuayLai.Click += new EventHandler(BtnQuayLai_Click);
            ucStepTwoTM.btnPrint.Click += btnPrint_Click;
            ucStepTwoTM.btnOrderSearch.Visible = true;

            ucStepTwoTM.btnPrint.FlatStyle = FlatStyle.Flat;
            ucStepTwoTM.btnPrint.FlatAppearance.BorderSize = 2;
            ucStepTwoTM.btnPrint.FlatAppearance.BorderColor = Color.DimGray;
            ucStepTwoTM.btnPrint.BackColor = Color.White;
            ucStepTwoTM.btnPrint.ForeColor = Color.Black;
            // The print button takes the hidden NFC button's position, as in LoadStepTwo.
            ucStepTwoTM.btnPrintNFC.Visible = false;

            ucStepTwoTM.btnPrint.Left = ucStepTwoTM.btnPrintNFC.Left;

            this.pBodyCenter.Controls.Add(ucStepTwoTM);

            ucStepTwoTM.txtOrderSearch.Text = _orderTicketItem.OrderId.ToString();
            ucStepTwoTM.lblOrderStatusText.Text = string.IsNullOrEmpty(_orderTicketItem.OrderStatus) ? "..." : _orderTicketItem.OrderStatus;
            ucStepTwoTM.lblCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepTwoTM.lblProductTypeText.Text = _orderTicketItem.ProductTypeItem != null ? _orderTicketItem.ProductTypeItem.typeName : string.Empty;
            ucStepTwoTM.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepTwoTM.lblGaDenText.Text = _orderTicketItem.GaDenItem != null ? _orderTicketItem.GaDenItem.stationName : string.Empty;
            string ListSations = ConvertTenGaByListStation(_orderTicketItem.listStations);
            ucStepTwoTM.lblGaDenText.Text = string.IsNullOrEmpty(ListSations) ? ucStepTwoTM.lblGaDenText.Text : ListSations;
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
                LoadTicketOrderFromDatatabse(_orderTicketItem.OrderId.Value, false);
            }
            else
            {
                LoadTicketOrderToPrint(tickets, bIsXuatVe);
            }
        }

        /// <summary>
        /// Turns a base64 ticket payload into a 150×150 Aztec bitmap without a quiet zone. The
        /// bytes are decoded and passed through Helper.EscapeChar, then mapped one-to-one to
        /// characters so ZXing encodes the escaped bytes. Returns null if the pixel copy fails.
        /// </summary>
        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            int width = 150;


            // Throws FormatException when the text is not valid base64. The exception is not
            // caught here.
            byte[] bytes = Convert.FromBase64String(qrCodeArrayByte);

            //Thay đổi theo nguyên tắc để kí tự vé không gây nhiễu
            List<byte> outArray = new List<byte>();
            // Helper.EscapeChar appends its result to outArray, so the list must start empty for
            // each ticket.
            Helper.EscapeChar(bytes.ToList(), outArray);

            // Code page 28591 (ISO-8859-1) maps each byte value 0–255 to exactly one character.
            // The string therefore carries the escaped bytes unchanged into the encoder.
            var aztecEncode = Encoding.GetEncoding(28591).GetString(outArray.ToArray());

            // PureBarcode draws only the symbol with no text. Width and Height are requested
            // sizes, and pixelData reports the size actually produced.
            var barcodeWriter = new BarcodeWriterPixelData();
            barcodeWriter.Format = BarcodeFormat.AZTEC;
            barcodeWriter.Options = new EncodingOptions
            {
                Width = width,
                Height = width,
                Margin = 0, // to remove white border
                PureBarcode = true
            };

            PixelData pixelData = barcodeWriter.Write(aztecEncode);
            // PixelData holds 4 bytes per pixel, which matches Format32bppRgb. The whole buffer
            // can therefore be copied straight into the locked bitmap memory.
            var bmp = new Bitmap(pixelData.Width, pixelData.Height, PixelFormat.Format32bppRgb);
            var bmpData = bmp.LockBits(new Rectangle(0, 0, pixelData.Width, pixelData.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(pixelData.Pixels, 0, bmpData.Scan0, pixelData.Pixels.Length);
            }
            catch (Exception ex)
            {
                // The bits are still unlocked by finally before null is returned. Callers must
                // handle null.
                return null;
            }
            finally
            {
                bmp.UnlockBits(bmpData);
            }

            return bmp;
        }

        /// <summary>
        /// Fetches the tickets of an order from the server and lays them out as a grid of group
        /// boxes. Each box holds an id label, a QR image built from qrCodeData, a validity line and
        /// a type–price line. Ids of zero or below return at once and leave the panel as it was.
        /// </summary>
        public void LoadTicketOrderFromDatatabse(long OrderId, bool IsXuatVe = false)
        {
            if (OrderId <= 0)
            {
                return;
            }
            QuayVeSettingDto.QuayVeListTicketInput input = new QuayVeSettingDto.QuayVeListTicketInput();
            input.orderId = OrderId;
            input.ticketId = 0;
            // Requires a logged-in user. A null login chain throws here.
            input.username = GlobalData._LoginData.data.user.userName;

            int widthRectTicket = 200;
            int lengthRectTicket = 220;
            int scanMargin = 20;
            int margin = 5;
            int offset = 10;

            // Cash uses 4 tickets per row in ucStepTwoTM.pListTicket, transfer uses 3 in
            // ucStepTwo.pWebView. The panel is cleared before the server call, so a failed lookup
            // leaves it empty.
            int NumItemRow = 3;
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                NumItemRow = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }
                
            // Only a positive isOK with a non-empty ticket list changes ListTicket. Otherwise
            // ListTicket keeps its previous value, so a search that finds nothing can still leave
            // older tickets ready to print.
            QuayVeSettingDto.QuayVeListTicketOutput res = QuayVeBll.ListTicketByOrderId(input);
            if (res.isOK > 0 && res.tickets != null && res.tickets.Any())
            {
                ListTicket = res.tickets;
                // Ceiling division. With 7 tickets and 4 per row, 7/4 = 1 and the remainder 3 adds
                // a row, giving 2 rows. The inner check skips the empty slot, index 7.
                int NumRow = res.tickets.Count() / NumItemRow;
                NumRow = res.tickets.Count()  % NumItemRow != 0 ? (NumRow + 1) : NumRow;
                for (int i = 0; i < NumRow; i++)
                {
                    // Rows are 220 px apart, and the first row starts 20 px down. Row 1 therefore
                    // starts at y = 240.
                    int extraY = i * lengthRectTicket + scanMargin;
                    for (int j = 0; j < NumItemRow; j++)
                    {
                        int index = i * NumItemRow + j;
                        var ticket = index < res.tickets.Count() ? res.tickets[index] : null;
                        if (ticket != null)
                        {
                            // Columns are 200 px apart plus a 10 px offset. Column 1 sits at x =
                            // 210, so boxes of width 200 leave no gap between them.
                            int x = j * widthRectTicket + offset;

                            //GroupBox
                            GroupBox grpBox = new GroupBox();
                            grpBox.Size = new Size(widthRectTicket, lengthRectTicket);
                            grpBox.Location = new Point(x, extraY);

                            // Tạo Label
                            Label lblNewTicketId = new Label();
                            // Computed from the label's default width before its text is set and
                            // AutoSize is on. It centers that initial width, not the width of the
                            // final text.
                            int containerCenterX = (grpBox.ClientSize.Width - lblNewTicketId.Width) / 2;
                            int newlocalY = offset;

                            var ticketLabelText = "Mã vé: " + ticket.ticketId;
                            //Đánh dấu loại vé mua with B và ban đổi với R
                            if (ticket.oldTicketId > 0)
                            {
                                ticketLabelText += " (B)";
                            }
                            else if (ticket.inOut > 0)
                            {
                                ticketLabelText += " (R)";
                            }
                            lblNewTicketId.Text = ticketLabelText;
                            lblNewTicketId.AutoSize = true;
                            lblNewTicketId.Location = new Point(containerCenterX, newlocalY);
                            lblNewTicketId.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblNewTicketId);

                            int qrWidth = 150;
                            int qrHeight = 150;

                            //Tạo BarcodeControl
                            PictureBox pictureBox = new PictureBox();
                            // Centers the 150 px image in the box horizontally and puts it 20 px
                            // from the top, below the id label.
                            int qrLeft = (grpBox.ClientSize.Width - qrWidth) / 2;
                            int qrTop = 2 * offset;
                            pictureBox.Size = new Size(qrWidth, qrHeight);
                            pictureBox.Location = new Point(qrLeft, qrTop);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            // The test checks qrCodeArrayByte, but the QR image is generated from
                            // qrCodeData with error correction level Q at 5 pixels per module. The
                            // Zoom size mode fits it into 150×150.
                            if (ticket.qrCodeArrayByte != null && ticket.qrCodeArrayByte.Any())
                            {
                                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                                QRCodeData qrCodeData = qrGenerator.CreateQrCode(ticket.qrCodeData, QRCodeGenerator.ECCLevel.Q);
                                QRCode qrCode = new QRCode(qrCodeData);
                                Bitmap ouputBitmap = qrCode.GetGraphic(5);
                                pictureBox.Image = ouputBitmap;
                                pictureBox.Refresh();
                            }
                            grpBox.Controls.Add(pictureBox);

                            //Ngày hiệu lực
                            Label lblValidity = new Label();
                            lblValidity.AutoSize = true;
                            int xLable = margin;
                            int yLable = qrHeight + 2 * offset+10;
                            // productTypeId 1 shows only validFrom. Every other type shows
                            // "validFrom-validUntil". A null date throws at .Value and aborts the
                            // rest of the layout.
                            var validityText = ticket.productTypeId == 1 ? ticket.validFrom.Value.ToString("dd/MM/yyyy") : (ticket.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticket.validUntil.Value.ToString("dd/MM/yyyy"));
                            lblValidity.Font = new Font("Segoe UI", 8);
                            lblValidity.Text = validityText;
                            lblValidity.Location = new Point(xLable, yLable);
                            lblValidity.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblValidity);

                            //Gía vé
                            var strMoneyA = ticket.money != null ? ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ" : "...";
                            Label lblMoney = new Label();
                            lblMoney.AutoSize = true;
                            int xL3 = margin;
                            int yl3 = yLable + 2 * offset;
                            lblMoney.Font = new Font("Segoe UI", 8);
                            lblMoney.Location = new Point(xL3, yl3);
                            // A null money value shows "..." in place of the amount. Example:
                            // money 20000 becomes "Loại: <name>-20.000 VNĐ".
                            lblMoney.Text = "Loại: "+ticket.productTypeName+ "-" + strMoneyA;
                            lblMoney.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblMoney);

                            // Each box goes to the same panel that was cleared above, chosen again
                            // by PaymentMethod.
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                ucStepTwoTM.pListTicket.Controls.Add(grpBox);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(grpBox);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the given tickets in the same grid as LoadTicketOrderFromDatatabse, but with
        /// Aztec images built from qrCodeArrayByte and 10 px lower labels. When IsXuatVe is set it
        /// also starts printing them. A null or empty list returns before anything is cleared.
        /// </summary>
        public void LoadTicketOrderToPrint(List<QuayVeSettingDto.QuayVeTicket> tickets, bool IsXuatVe =false)
        {
            if (tickets == null || !tickets.Any())
            {
                return;
            }
            // The print task reads ListTicket, which this method assigns further down on the
            // calling thread. The one-second sleep lets that assignment happen before doPrint2
            // checks the list.
            if (IsXuatVe)
            {
                Task.Run(() =>
                {
                    Thread.Sleep(1000);
                    doPrint2();
                });
            }

            int widthRectTicket = 200;
            int lengthRectTicket = 220;
            int scanMargin = 20;
            int margin = 5;
            int offset = 10;

            int NumItemRow = 3;
            // Same 4-per-row cash or 3-per-row transfer split and panel choice as the database
            // loader.
            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                NumItemRow = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }

            if (tickets != null && tickets.Any())
            {
                // This assignment is what the background print started above will print.
                ListTicket = tickets;
                int NumRow = ListTicket.Count() / NumItemRow;
                NumRow = tickets.Count() % NumItemRow != 0 ? (NumRow + 1) : NumRow;
                for (int i = 0; i < NumRow; i++)
                {
                    int extraY = i * lengthRectTicket + scanMargin;
                    for (int j = 0; j < NumItemRow; j++)
                    {
                        int index = i * NumItemRow + j;
                        var ticket = index < ListTicket.Count() ? ListTicket[index] : null;
                        if (ticket != null)
                        {
                            int x = j * widthRectTicket + offset;

                            //GroupBox
                            GroupBox grpBox = new GroupBox();
                            grpBox.Size = new Size(widthRectTicket, lengthRectTicket);
                            grpBox.Location = new Point(x, extraY);

                            // Tạo Label
                            Label lblNewTicketId = new Label();
                            int containerCenterX = (grpBox.ClientSize.Width - lblNewTicketId.Width) / 2;
                            // The id label sits at y = 20, and the image starts 10 px below it at
                            // y = 30. In the database layout the label is at 10 and the image at
                            // 20.
                            int newlocalY = offset + 10;
                            var CodePrefix = "Mã vé:";
                            var ticketLabelText = CodePrefix + ticket.ticketId;
                            if (ticket.oldTicketId > 0)
                            {
                                ticketLabelText += " (B)";
                            }
                            else if (ticket.inOut > 0)
                            {
                                ticketLabelText += " (R)";
                            }
                            lblNewTicketId.Text = ticketLabelText;
                            lblNewTicketId.AutoSize = true;
                            lblNewTicketId.Location = new Point(containerCenterX, newlocalY);
                            lblNewTicketId.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblNewTicketId);

                            int qrWidth = 150;
                            int qrHeight = 150;

                            //Tạo BarcodeControl
                            PictureBox pictureBox = new PictureBox();
                            int qrLeft = (grpBox.ClientSize.Width - qrWidth) / 2;
                            int qrTop = newlocalY+offset;
                            pictureBox.Size = new Size(qrWidth, qrHeight);
                            pictureBox.Location = new Point(qrLeft, qrTop);
                            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            if (ticket.qrCodeArrayByte != null && ticket.qrCodeArrayByte.Any())
                            {
                                // The Aztec bitmap is copied into a new Bitmap before being shown,
                                // and then disposed. TicketToAztechCode returns null when the pixel
                                // copy fails, and new Bitmap(null) then throws.
                                using Bitmap ouputBitmap = TicketToAztechCode(ticket.qrCodeArrayByte);
                                pictureBox.Image = new Bitmap(ouputBitmap);
                                pictureBox.Refresh();
                            }
                            grpBox.Controls.Add(pictureBox);

                            //Ngày hiệu lực
                            Label lblValidity = new Label();
                            lblValidity.AutoSize = true;
                            int xLable = margin;
                            int yLable = qrHeight + 2 * offset + 10;
                            // Same validity rule as the database layout: type 1 shows one date,
                            // others a range.
                            var validityText = ticket.productTypeId == 1 ? ticket.validFrom.Value.ToString("dd/MM/yyyy") : (ticket.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticket.validUntil.Value.ToString("dd/MM/yyyy"));
                            lblValidity.Font = new Font("Segoe UI", 8);
                            lblValidity.Text = validityText;
                            lblValidity.Location = new Point(xLable, yLable);
                            lblValidity.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblValidity);

                            //Gía vé
                            var strMoneyA = ticket.money != null ? ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ" : "...";
                            Label lblMoney = new Label();
                            lblMoney.AutoSize = true;
                            int xL3 = margin;
                            int yl3 = yLable+2 * offset;
                            lblMoney.Font = new Font("Segoe UI", 8);
                            lblMoney.Location = new Point(xL3, yl3);
                            lblMoney.Text = "Loại: " + ticket.productTypeName+"-"+strMoneyA ;
                            lblMoney.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grpBox.Controls.Add(lblMoney);

                            // Adds to the control for the current payment method. That control
                            // must already exist, so ucStepTwoTM or ucStepTwo must have been built
                            // first.
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                ucStepTwoTM.pListTicket.Controls.Add(grpBox);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(grpBox);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets per-order fields and fills step-one labels. When ListGa has more than one
        /// station, the route label becomes the first and last of ListGa instead of the start–end
        /// pair; the single current station that Load leaves in ListGa keeps the start–end pair.
        /// </summary>
        private void InitOrderTicketData() 
        {
            // Both dates start as the current time. They are sent unchanged as validFrom and
            // validUntil when the order is confirmed.
            _orderTicketItem.ValidFrom = DateTime.Now;
            _orderTicketItem.ValidUntil = DateTime.Now;
            _orderTicketItem.SoBanIn = 1;
            _orderTicketItem.OrderId = 0;
            _orderTicketItem.OrderStatus = string.Empty;

            // Writing the text boxes raises their TextChanged handlers. Those handlers parse the
            // values back into SoBanIn and Money, and a null Money becomes an empty price box and
            // then 0.
            ucStepOne.txtSoBanIn.Text  = _orderTicketItem.SoBanIn.ToString();
            ucStepOne.lblValidDateText.Text = _orderTicketItem.ValidFrom.Value.ToString("dd-MM-yyyy");
            ucStepOne.lblPassengerCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepOne.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            // Builds "start-end". A missing start station leaves just "-end", and a missing end
            // leaves just the start name.
            ucStepOne.lblGaDiText.Text += _orderTicketItem.GaDenItem != null ?  ("-"+_orderTicketItem.GaDenItem.stationName) : string.Empty;
            string ListSations = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Count > 1)
            {
                ListSations = _orderTicketItem.ListGa[0].stationName +"-"+ _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1].stationName;
            }
            ucStepOne.lblGaDiText.Text = string.IsNullOrEmpty(ListSations) ? ucStepOne.lblGaDiText.Text : ListSations;

            // Shows the price carried over from earlier pricing. The total label is formatted with
            // vi-VN grouping, for example 20000 shows as "20.000".
            ucStepOne.txtTicketPrice.Text = _orderTicketItem.Money.ToString();
            ucStepOne.lblThanhTien.Text = _orderTicketItem.Money.HasValue ? _orderTicketItem.Money.Value.ToString("N0", new CultureInfo("vi-VN")) : "0";
        }

        /// <summary>
        /// Looks up the price for the current category, product type, start and end stations, using
        /// PaymentMethod as the price table. It does nothing when any of those four is null.
        /// </summary>
        private void InitOrderMoneyByGaDiDen()
        {
            if (_orderTicketItem.CategoryItem != null && _orderTicketItem.ProductTypeItem != null && _orderTicketItem.GaDiItem != null && _orderTicketItem.GaDenItem != null)
            {
                // LoaiBangGia is the payment method, so switching between cash and transfer can
                // change the price.
                var Prices = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    StationFromId = _orderTicketItem.GaDiItem.id,
                    StationToId = _orderTicketItem.GaDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                });
                // On success Price and Money both take the looked-up price, and ProductPriceId
                // records the price row. The price box is rewritten, which raises
                // txtTicketPrice_TextChanged.
                if (Prices != null && Prices.item != null)
                {
                    _orderTicketItem.Price = Prices.item.price;
                    _orderTicketItem.Money = Prices.item.price;
                    _orderTicketItem.ProductPriceId = Prices.item.id;
                    ucStepOne.txtTicketPrice.Text = Prices.item.price.ToString();
                    // Unformatted product. Money 20000 × 1 copy shows "20000", unlike the grouped
                    // format used in InitOrderTicketData.
                    ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
                }
                else
                {
                    // No price found sets the amount to zero. XacNhanThanhToan then rejects a
                    // non-free category, because amountPaid must be above 1000.
                    _orderTicketItem.Money = 0;
                    ucStepOne.txtTicketPrice.Text = "0";
                    ucStepOne.lblThanhTien.Text = "0";
                }
            }
        }

        /// <summary>
        /// Rebuilds ListGa as every station of the line whose id lies between the start and end
        /// ids, in either direction. It then draws one button per station in step one's station
        /// group. The group's width decides how many buttons fit in a row.
        /// </summary>
        private void InitDanhSachGaLenXuongByGaDiDen()
        {
            int widthButton = 60;
            int heightButton = 50;
            int margin = 20;
            if (_orderTicketItem == null)
            {
                return;
            }
            if (_orderTicketItem.ListGa == null)
            {
                _orderTicketItem.ListGa = new List<Station>();
            }
            // The list is emptied first. If the stations or the route are missing, ListGa stays
            // empty and the group keeps its old buttons.
            _orderTicketItem.ListGa.Clear();

            if (currListStation != null && currListStation.Any() 
                && _orderTicketItem.GaDiItem != null 
                && _orderTicketItem.GaDenItem != null)
            {
                // Direction does not matter. Start 5 and end 2 select ids 2 to 5, the same set as
                // start 2 and end 5, in the order of currListStation.
                if (_orderTicketItem.GaDiItem.id <= _orderTicketItem.GaDenItem.id)
                {
                    _orderTicketItem.ListGa = currListStation.Where(m => m.id >= _orderTicketItem.GaDiItem.id 
                                                                        && m.id <= _orderTicketItem.GaDenItem.id).ToList();
                }
                else
                {
                    _orderTicketItem.ListGa = currListStation.Where(m => m.id >= _orderTicketItem.GaDenItem.id
                                                                        && m.id <= _orderTicketItem.GaDiItem.id).ToList();
                }
            }

            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                int NumButtonInRow = 4;
                // Under 333 px gives 4 per row, 334–1000 px gives 8, and anything else gives 12. A
                // width of exactly 333 matches neither of the first two tests and gets 12.
                if (ucStepOne.grpDanhSachGaLenXuong.Width < 333)
                {
                    NumButtonInRow = 4;
                }
                else if(ucStepOne.grpDanhSachGaLenXuong.Width > 333 && ucStepOne.grpDanhSachGaLenXuong.Width<= 1000)
                {
                    NumButtonInRow = 8;
                }
                else
                {
                    NumButtonInRow = 12;
                }
                // Ceiling division for the row count. For example, 10 stations at 8 per row make 2
                // rows.
                int NumGoupButton = _orderTicketItem.ListGa.Count() / NumButtonInRow;
                if (_orderTicketItem.ListGa.Count() % NumButtonInRow != 0)
                {
                    NumGoupButton++;
                }

                ucStepOne.grpDanhSachGaLenXuong.Controls.Clear();
                // Each row is 50 px high, plus 20 px above and below. Two rows give 2×50 + 40 =
                // 140 px.
                ucStepOne.grpDanhSachGaLenXuong.Height = (NumGoupButton * heightButton) + (2* margin);
                for (int i = 0; i < NumGoupButton; i++)
                {
                    // Thiết lập vị trí và kích thước của nút
                    for (int j = 0; j < NumButtonInRow; j++)
                    {
                        var itemIndex = i * NumButtonInRow + j;
                        if (itemIndex < _orderTicketItem.ListGa.Count())
                        {
                            Button newButton = new Button();
                            newButton.Width = widthButton;
                            newButton.Height = heightButton;
                            newButton.Font = new System.Drawing.Font(newButton.Font.FontFamily, 8, newButton.Font.Style);
                            newButton.UseCompatibleTextRendering = true;
                            // Both branches come to j*60 + 20. Column 0 is at 20 and column 3 at
                            // 200, so the buttons touch with no spacing.
                            newButton.Left = j > 0 ? j * widthButton + margin : margin;
                            newButton.Top = i > 0 ? i * heightButton + margin: margin ;
                            newButton.Text = _orderTicketItem.ListGa[itemIndex].stationName;

                            ucStepOne.grpDanhSachGaLenXuong.Controls.Add(newButton);
                        }
                        
                    }
                    
                }
            }
        }

        /// <summary>
        /// Shared Click handler for both payment radios. It tells them apart by control name and
        /// re-prices, because the price table depends on the method. Errors are only logged.
        /// </summary>
        private void RadioButtonPhuongThucTT_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            try
            {
                // A click on an already-checked radio still passes this test and re-prices.
                // Clearing a radio through a click does not happen for radio buttons.
                if (radioButton.Checked)
                {
                    // Xác định radioButton nào được chọn và thực hiện hành động tương ứng
                    if (radioButton.Name == "rdPhuongThucTM")
                    {
                        // Cash: switch the price table and recompute change from whatever cash
                        // amount was entered.
                        _orderTicketItem.PaymentMethod = (int)PaymentMethod.TienMat;
                        InitOrderMoneyByGaDiDen();
                        TinhLaiTienTraLai();
                    }
                    else
                    {
                        _orderTicketItem.PaymentMethod = (int)PaymentMethod.ChuyenKhoan;
                        InitOrderMoneyByGaDiDen();
                        // Transfer: the cash received is reset to 0 before the change is
                        // recomputed. The change then shows the negated price when Money is above
                        // 0.
                        ucStepOne.txtNhanTienMat.Text = "0";
                        ucStepOne.lblTraiLai.Text = "...";
                        TinhLaiTienTraLai();
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalData._log.Error(ex);
            }
            
        }

        /// <summary>
        /// Turns the order's listStations string into a "first-last" pair of station names. It
        /// works from _orderTicketItem.listStations, not from its argument. Returns an empty string
        /// when the field is empty or has no comma after its first character.
        /// </summary>
        public string ConvertTenGaByListStation(string ListSations)
        {
            string listSations = string.Empty;
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                // "3,4,5,7" has its last comma at index 5. The first id is the text before the
                // first comma, 3, and the last is the text after index 5, 7.
                int lastIndex = _orderTicketItem.listStations.LastIndexOf(",");
                if (lastIndex > 0)
                {
                    string stationIdString = _orderTicketItem.listStations.Substring(0, _orderTicketItem.listStations.IndexOf(","));
                    // int.Parse throws on any non-numeric id. The exception goes to the caller.
                    int stationId = int.Parse(stationIdString);
                    string strStationToId = _orderTicketItem.listStations.Substring(lastIndex + 1, _orderTicketItem.listStations.Length - (lastIndex + 1));
                    int stationToId = int.Parse(strStationToId);
                    if (stationId > 0)
                    {
                        // Ids missing from currListStation contribute nothing. A missing first
                        // station with a found last one yields "-Name", and the reverse yields
                        // just the first name.
                        var station = currListStation.Where(m => m.id == stationId).FirstOrDefault();
                        if (station != null)
                        {
                            listSations = station.stationName;
                        }

                    }
                    if (stationToId > 0)
                    {
                        var station2 = currListStation.Where(m => m.id == stationToId).FirstOrDefault();
                        if (station2 != null)
                        {
                            listSations = listSations +"-"+ station2.stationName;
                        }
                    }


                }
                
            }
            return listSations;
        }

        /// <summary>
        /// Keeps the price box numeric. Text that cannot be parsed as a long, including empty text,
        /// is replaced by "0". That replacement raises this handler again with "0". The finally
        /// block then stores the box's value in Money.
        /// </summary>
        private void txtTicketPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Used only as a parse test; the parsed value is discarded.
                long x = long.Parse(ucStepOne.txtTicketPrice.Text);
            }
            catch (Exception ex)
            {
                ucStepOne.txtTicketPrice.Text = "0";
            }
            finally
            {
                // Re-reads the box after any reset. For example "12a" is replaced by "0", so Money
                // ends at 0.
                _orderTicketItem.Money = string.IsNullOrEmpty(ucStepOne.txtTicketPrice.Text) ? 0 : long.Parse(ucStepOne.txtTicketPrice.Text);
            }
        }

        /// <summary>
        /// Keeps the number of copies at no more than 1. A value above 1 or unparsable text resets
        /// the box to "1", which raises this handler again. The finally block then takes SoBanIn
        /// from the box and updates the total.
        /// </summary>
        private void txtSoBanIn_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int soBanIn = int.Parse(ucStepOne.txtSoBanIn.Text);
                if (soBanIn > 1)
                {
                    ucStepOne.txtSoBanIn.Text = "1";
                    _orderTicketItem.SoBanIn = 1;
                }
                _orderTicketItem.SoBanIn = soBanIn;
            }
            catch (Exception ex)
            {
                ucStepOne.txtSoBanIn.Text = "1";
                _orderTicketItem.SoBanIn = 1;
            }
            finally
            {
                // The box is the final source of truth. The total label shows Money × SoBanIn,
                // unformatted and empty when Money is null.
                _orderTicketItem.SoBanIn = string.IsNullOrEmpty(ucStepOne.txtSoBanIn.Text) ? 1 : int.Parse(ucStepOne.txtSoBanIn.Text);
                ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
            }

        }

        /// <summary>
        /// Works out the change due from the cash entered. Empty input counts as 0. Amounts above
        /// 10,000,000 or unparsable text reset the field to "0" and the change label to "...".
        /// </summary>
        private void TinhLaiTienTraLai()
        {
            try
            {
                if (string.IsNullOrEmpty(ucStepOne.txtNhanTienMat.Text))
                {
                    ucStepOne.txtNhanTienMat.Text = "0";
                }
                int nhanTienMat = int.Parse(ucStepOne.txtNhanTienMat.Text);
                if (nhanTienMat > 10000000)
                {
                    ucStepOne.txtNhanTienMat.Text = "0";
                    ucStepOne.lblTraiLai.Text = "...";
                    return;
                }

                // Example: price 15000 and cash 20000 show "trả lại: 5.000". Cash below the price
                // gives a negative figure. With no positive price the full cash amount is shown.
                ucStepOne.lblTraiLai.Text = "trả lại: " + (_orderTicketItem.Money > 0 ? (nhanTienMat - _orderTicketItem.Money.Value).ToString("N0", new CultureInfo("vi-VN")) : nhanTienMat.ToString("N0", new CultureInfo("vi-VN")));
            }
            catch (Exception ex)
            {
                ucStepOne.txtNhanTienMat.Text = "0";
                ucStepOne.lblTraiLai.Text = "...";
            }
        }

        /// <summary>
        /// Runs when focus leaves the cash field. The event is never cancelled, so invalid text is
        /// reset rather than blocked.
        /// </summary>
        private void TxtNhanTienMat_Validating(object sender, CancelEventArgs e)
        {
            TinhLaiTienTraLai();
        }

        /// <summary>
        /// Rebuilds the station buttons after a resize, since the row width depends on the group's
        /// width. Any exception is logged.
        /// </summary>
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

        /// <summary>
        /// Checks, in this order, that the seller has a shift, that it is not closed or cancelled,
        /// and that it belongs to this counter. It also checks that a destination is chosen. It
        /// then shows the payment confirmation. The order itself is created only when the dialog
        /// raises OnXacNhan.
        /// </summary>
        private void BtnXacNhan_Click(object sender, EventArgs e)
        {
            try
            {
                //Kiểu kết ca
                QuayVeDongCaInput caBanVeInput = new QuayVeDongCaInput();
                // The shift lookup is keyed on the logged-in user name. The other fields are fixed
                // defaults.
                caBanVeInput.nguoiMoCa = GlobalData._LoginData.data.user.userName;
                caBanVeInput.id = 0;
                caBanVeInput.lyDo = string.Empty;
                caBanVeInput.createdBy = GlobalData._LoginData.data.user.userName;
                caBanVeInput.tienMatCuoiCa = 0;

                // A null response, a non-positive isOK or a missing item all count as "no open
                // shift", and stop with a message.
                var currentCaBanVe = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(caBanVeInput);
                //Chỉ những hiện thị trang thai = 1
                if (currentCaBanVe == null || currentCaBanVe.isOK <= 0 || currentCaBanVe.Item == null)
                {
                    MessageBox.Show($"Tài khoản {caBanVeInput.nguoiMoCa} chưa được mở ca bán vé. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (currentCaBanVe.Item.trangThai == (short)TrangThaiBanVe.DongCa)
                {
                    MessageBox.Show($"Tài khoản {caBanVeInput.nguoiMoCa} được giao ca bán vé {currentCaBanVe.Item.caBanVeSo} đã được đóng rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else if (currentCaBanVe.Item.trangThai == (short)TrangThaiBanVe.HuyCa)
                {
                    MessageBox.Show($"Tài khoản {caBanVeInput.nguoiMoCa} được giao ca bán vé {currentCaBanVe.Item.caBanVeSo} đã được hủy rồi. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The shift's counter number must equal QUAYNUM from the local settings. Otherwise
                // the sale stops.
                if (!currentCaBanVe.Item.quayVe_Number.Equals(GlobalData._setting.QUAYNUM))
                {
                    MessageBox.Show($"Tài khoản {caBanVeInput.nguoiMoCa} được giao ca bán vé {currentCaBanVe.Item.caBanVeSo} không thuộc quầy {GlobalData._setting.QUAYNUM}. Vui lòng liên hệ người quản lý mở ca trước khi thực hiện bạn vé", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (_orderTicketItem.GaDenItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn nơi đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // For cash sales on a machine with a second monitor, a read-only copy of the
                // confirmation is shown there. Its buttons are hidden and its events are not
                // wired.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat && screens.Count() > 1)
                {
                    if (_frmConfirm2 != null && IsFormOpen("frmThanhToanTM"))
                    {
                        _frmConfirm2.Close();
                    }
                    // IsFormOpen only checks whether some form named frmThanhToanTM is open. It
                    // does not check this particular instance. An old copy is closed before a new
                    // one is made.
                    _frmConfirm2 = new frmThanhToanTM(_orderTicketItem, currListStation);
                    _frmConfirm2.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                    _frmConfirm2.lblConfirm.Text = string.Empty;
                    _frmConfirm2.btnDongY.Visible = false;
                    _frmConfirm2.btnNotDongY.Visible = false;
                    _frmConfirm2.StartPosition = FormStartPosition.Manual;
                    // Centers on screens[1]. For example, with bounds X 1920 and width 1920 and a
                    // form 800 wide, X = 1920 + 560 = 2480.
                    _frmConfirm2.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmConfirm2.Width) / 2,
                        screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmConfirm2.Height) / 2
                    );
                    _frmConfirm2.WindowState = FormWindowState.Normal;
                    _frmConfirm2.Show();
                }

                // Stored before the dialog opens, so the confirm handler sends the shift checked
                // just above.
                CaBanVeId = currentCaBanVe.Item.id;
                if (_frmConfirm != null && IsFormOpen("frmThanhToanTM"))
                {
                    _frmConfirm.Close();
                }
                // A new dialog is built each time with the current order and station list. Only
                // this instance's events are wired.
                _frmConfirm = new frmThanhToanTM(_orderTicketItem, currListStation);
                _frmConfirm.Text = "Xác nhận thanh toán " + (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat ? "tiền mặt" : "chuyển khoản");
                _frmConfirm.lblConfirm.Text = string.Empty;
                _frmConfirm.OnXacNhan += _frmConfirm_OnXacNhan;
                _frmConfirm.OnCloseForm += _frmConfirm_OnCloseForm;
                if (screens.Count() > 0)
                {
                    
                    _frmConfirm.Location = new Point(screens[0].Bounds.X + (screens[0].Bounds.Width - _frmConfirm.Width) / 2, 
                        screens[0].Bounds.Y + (screens[0].Bounds.Height - _frmConfirm.Height) / 2
                   );
                    _frmConfirm.StartPosition = FormStartPosition.Manual;
                }
                else
                {
                    _frmConfirm.StartPosition = FormStartPosition.CenterScreen;
                }
                // Blocks until the dialog closes. Order creation and any switch to step two happen
                // inside the OnXacNhan handler while it is open.
                _frmConfirm.ShowDialog();
                // Queued after the dialog closes. Setting TopMost and then clearing it forces this
                // form to the front without leaving it pinned above other windows.
                BeginInvoke(new Action(() =>
                {
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        this.WindowState = FormWindowState.Normal;
                    }
                    this.TopMost = true;
                    this.Activate();
                    this.BringToFront();
                    this.TopMost = false;
                    this.Focus();
                }));


            }
            catch(Exception ex)
            {
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Validates the order and sends it to QuayVeBll.XacNhanXuatVe. Returns the new order id,
        /// taken from a positive isOK, or 0 after showing the first failed rule. A null response
        /// also returns 0, but with no message.
        /// </summary>
        private long XacNhanThanhToan(int CaBanVe)
        {
            long output = 0;
            // The start and end stations are checked first, because the input below reads their
            // ids directly.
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
            QuayVeSettingDto.QuayVeXacNhanXuatVeInput input = new QuayVeSettingDto.QuayVeXacNhanXuatVeInput
            {
                paymentMethod = _orderTicketItem.PaymentMethod,
                stationId = _orderTicketItem.GaDiItem.id,
                stationToId = _orderTicketItem.GaDenItem.id,
                listStations = _orderTicketItem.listStations,
                amountPaid = _orderTicketItem.Money,
                price = _orderTicketItem.Price,
                categoryTypeId = _orderTicketItem.CategoryItem.categoryTypeId,
                productTypeId = _orderTicketItem.ProductTypeItem.id,
                productPriceId = (int)(_orderTicketItem.ProductPriceId != null ? _orderTicketItem.ProductPriceId : 0),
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
                DeviceID = "",
                TicketTypeID = (int)TicketType.LuotVe,
            };
            // When ListGa is non-empty it replaces listStations with its ids joined by commas. For
            // example, ids 3, 4 and 5 give "3,4,5", and the trailing comma is removed.
            string ListSations = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                foreach (var item in _orderTicketItem.ListGa)
                {
                    ListSations += item.id.ToString() + ",";
                }
                if (ListSations.LastIndexOf(",") > 0)
                {
                    ListSations = ListSations.Substring(0, ListSations.Length - 1);
                }
                input.listStations = ListSations;
            }
            // The checks run in a fixed order and only the first failure is reported. Category
            // comes first, then product type, payment method, start station, end station, then the
            // amount rules.
            if (input.categoryTypeId == null || input.categoryTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn đối tượng mua vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.productTypeId == null || input.productTypeId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn loại sản phẩm vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.paymentMethod == null)
            {
                MessageBox.Show("Bạn chưa chọn phương thức thanh toán", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.stationId == null || input.stationId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đi", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.stationToId == null || input.stationToId <= 0)
            {
                MessageBox.Show("Bạn chưa chọn ga đến", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.categoryTypeId != CategoryType.Free && (input.amountPaid == null || input.amountPaid <= 1000))
            {
                MessageBox.Show("Đối tượng mua vé là thường hoặc ưu đãi số tiền không thể nhỏ hơn 1.000 VNĐ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            else if (input.categoryTypeId == CategoryType.Free && input.amountPaid > 0)
            {
                MessageBox.Show("Đối tượng mua vé là miễn phí số tiền không thể lớn hơn không", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            var res = QuayVeBll.XacNhanXuatVe(input);
            // The positive isOK value is the new order id, which the caller stores as OrderId.
            if (res != null && res.isOK > 0)
            {
                output = res.isOK.Value;
            }
            else if (res != null && res.isOK <= 0)
            {
                MessageBox.Show(res.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            // Reaches here with 0 only when the response is null.
            return output;
        }

        /// <summary>
        /// Shows the wallet QR form: centered on screen 1 when there are two monitors, otherwise
        /// top-most at the corner of screen 0. A QR window still open from an earlier sale is
        /// closed, and a new one is built with this sale's qrData.
        /// </summary>
        private void InitScreenThanhToanCK(string qrData)
        {
            if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
            {
                _frmQR.Close();
            }
            _frmQR = new frmThanhToanQR(qrData, _orderTicketItem, currListStation);
            if (screens.Count() > 1)
            {
                _frmQR.StartPosition = FormStartPosition.Manual;
                _frmQR.Location = new Point(screens[1].Bounds.X + (screens[1].Bounds.Width - _frmQR.Width) / 2,
                    screens[1].Bounds.Y + (screens[1].Bounds.Height - _frmQR.Height) / 2
                );
                _frmQR.WindowState = FormWindowState.Normal;
                _frmQR.Show();
            }
            else
            {
                //xuất trên 1 màn hình
                _frmQR.StartPosition = FormStartPosition.Manual;
                _frmQR.Location = screens[0].Bounds.Location;
                _frmQR.WindowState = FormWindowState.Normal;
                _frmQR.TopMost = true;

                // In the single-monitor branch, Show, BringToFront and Activate run through
                // Invoke. That marshals them onto this form's UI thread and waits for them to
                // finish.
                this.Invoke(new Action(() => 
                {
                    _frmQR.Show();
                    _frmQR.BringToFront();
                    _frmQR.Activate();
                }));
                
            }
        }

        /// <summary>
        /// Raised by the confirmation dialog. It creates the order, fetches it back, and then
        /// either shows and prints cash tickets at once, or starts a MoMo payment and polls until
        /// the order is paid. UI changes are marshalled with Invoke.
        /// </summary>
        private void _frmConfirm_OnXacNhan(object sender, DialogResult e)
        {
            try
            {
                // OrderId is overwritten even on failure, where it becomes 0. A later Back and
                // search then starts from 0.
                _orderTicketItem.OrderId = XacNhanThanhToan(CaBanVeId);
                var OrderId = _orderTicketItem.OrderId;
                if (OrderId > 0)
                {
                    QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                    input2.ticketId = 0;
                    input2.orderId = OrderId;
                    input2.username = GlobalData._LoginData.data.user.userName;
                    // The order is read back to get its status, station list, amount and tickets.
                    // Failure shows the service's message when isOK is not positive.
                    var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                    if (resOrder == null || resOrder.OrderItem == null)
                    {
                        var strMessage = string.Format("Không lấy được thông tin yêu cầu {0} thành công", OrderId);
                        if (resOrder != null && resOrder.isOK <= 0)
                        {
                            strMessage += " do: " + resOrder.msg;
                        }
                        MessageBox.Show(strMessage, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Status and station list are copied only when the returned order id matches
                    // the one just created.
                    if (_orderTicketItem.OrderId == resOrder.OrderItem.orderId)
                    {
                        _orderTicketItem.OrderStatus = resOrder.OrderItem.tenStatus;
                        _orderTicketItem.listStations = resOrder.OrderItem.listStations;
                    }
                    if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                    {
                        this.Invoke(new Action(() =>
                        {
                            // Disposing step one removes it from pBodyCenter. LoadStepTwoTM with
                            // true then draws the returned tickets and starts background printing
                            // through LoadTicketOrderToPrint.
                            ucStepOne.Dispose();
                            LoadStepTwoTM(resOrder.OrderItem.tickets, true);
                            if (_frmScreen2 != null && IsFormOpen("frmScreen2"))
                            {
                                // Mirrors the same tickets on the second-screen form, but only if
                                // a form with that name is open.
                                _frmScreen2.LoadTicketOrderToPrint(resOrder.OrderItem.tickets);
                            }
                            
                        }));
                        
                    }
                    else if(_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                    {
                        this.Invoke(new Action(() =>
                        {
                            // No tickets are passed, so step two reloads the order's tickets from
                            // the server by OrderId before payment is requested.
                            LoadStepTwo();
                        }));
                        QuayVeSettingDto.QuayVeMoMoOrderInput orderInput = new QuayVeSettingDto.QuayVeMoMoOrderInput();
                        orderInput.orderId = OrderId;
                        orderInput.amount = resOrder.OrderItem.amountPaid;
                        // The amount comes from the order as stored on the server, not from the
                        // local Money field.
                        orderInput.orderInfo = string.Format("Thanh toan yeu cau {0} so tien {1}", orderInput.orderId, orderInput.amount);
                        orderInput.lang = "vi";
                        var resMoMo = QuayVeBll.RequestMoMoPayment(orderInput);
                        // A resultCode of 0 means success. A null response shows the generic
                        // message, and a non-zero code shows the service's own message text.
                        if (resMoMo == null || resMoMo.resultCode != 0)
                        {
                            this.Invoke(new Action(() =>
                            {
                                string strMessage = string.Format("Không gửi yêu cầu thanh toán MoMo {0} thành công", OrderId);
                                if (resMoMo != null && resMoMo.resultCode != 0)
                                {
                                    strMessage = "Lỗi: " + resMoMo.message;
                                }
                                MessageBox.Show(strMessage, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));
                            // After the error box the form is brought back to the front, and
                            // neither the QR screen nor the polling below is started.
                            this.BeginInvoke(new Action(() =>
                            {
                                this.WindowState = FormWindowState.Normal;
                                this.BringToFront();
                                this.Activate();
                                this.Focus();
                            }));
                            return;
                        }
                        // An empty QR URL still opens the QR window, with empty data.
                        string strQrData = !string.IsNullOrEmpty(resMoMo.qrCodeUrl) ? resMoMo.qrCodeUrl : string.Empty;
                        InitScreenThanhToanCK(strQrData);
                        // Polls the order once a second on a pool thread, at most 1000 times. The
                        // first status above 0 counts as paid. Tickets are drawn and printed,
                        // mirrored on the second screen, and the QR window is closed.
                        Task.Run(() =>
                        {
                            int i = 0;
                            while (i < 1000)
                            {
                                QuayVeSettingDto.QuayVeListTicketInput input3 = new QuayVeSettingDto.QuayVeListTicketInput();
                                input3.ticketId = 0;
                                input3.orderId = OrderId;
                                input3.username = GlobalData._LoginData.data.user.userName;
                                var resOrder2 = QuayVeBll.GetOrderByOrderId(input3);
                                if (resOrder2 != null && resOrder2.isOK > 0 && resOrder2.OrderItem != null)
                                {
                                    // A null orderStatus counts as 0, which means not paid yet.
                                    int orderStatus = resOrder2.OrderItem.orderStatus != null ? (int)resOrder2.OrderItem.orderStatus: 0;
                                    if (orderStatus > 0)
                                    {
                                        // Written from the pool thread before the Invoke below.
                                        _orderTicketItem.OrderStatus = resOrder2.OrderItem.tenStatus;
                                        this.Invoke(new Action(() =>
                                        {
                                            LoadTicketOrderToPrint(resOrder2.OrderItem.tickets, true);
                                            if (_frmScreen2 != null && IsFormOpen("frmScreen2"))
                                            {
                                                _frmScreen2.LoadTicketOrderToPrint(resOrder2.OrderItem.tickets);
                                            }
                                            
                                            if (_frmQR != null && IsFormOpen("frmThanhToanQR"))
                                            {
                                                _frmQR.Close();
                                            }
                                            
                                            // Set inside the synchronous Invoke. After it returns,
                                            // the loop sleeps once and increments i to 1001, which
                                            // ends the polling.
                                            i = 1000;
                                        }));
                                    }
                                }
                                // One second between polls, so polling stops after about 1000
                                // seconds even if the order is never paid.
                                Thread.Sleep(1000);
                                i++;
                            }
                        });
                    }

                }
                else 
                {
                    // An order id of 0 means XacNhanThanhToan failed. Its specific message, if
                    // any, was shown already, and this adds a generic one.
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Không xác nhận thanh toán thành công", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
            }
            catch(Exception ex)
            {
                // Exceptions raised before polling starts are logged and shown. Errors inside the
                // polling task are not caught here.
                GlobalData._log.Error(ex);
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Raised when the confirmation dialog closes without an order. It queues closing both
        /// confirmation forms and bringing this form back to the front.
        /// </summary>
        private void _frmConfirm_OnCloseForm(object sender, DialogResult e)
        {
            // BeginInvoke queues the work, so it runs after the dialog's own close handling
            // returns.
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
        /// Scans Application.OpenForms for a form with this Name. It matches any instance with that
        /// name, not a specific object.
        /// </summary>
        private bool IsFormOpen(string formName)
        {
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm.Name == formName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns from step two to step one. It disposes the step-two control for the current
        /// payment method and rebuilds step one, which resets the order id, status, copies and
        /// dates. It restores the payment radio and clears CCCD.
        /// </summary>
        private void BtnQuayLai_Click(object sender, EventArgs e)
        {
            try
            {
                // Chooses which control to dispose by PaymentMethod. That matches the control
                // built, because each step-two loader is picked by the same field.
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                {
                    ucStepTwoTM.Dispose();
                }
                else 
                {
                    ucStepTwo.Dispose();
                }
                LoadStepOne();
                // Setting Checked in code does not raise Click, so the order is not re-priced
                // here. The price from before stays.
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
                _orderTicketItem.CCCD = string.Empty;
            }
            catch(Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Looks up an order by the id typed in the step-two search box. It shows the order's
        /// status and redraws its tickets from the server. A non-numeric id throws inside the try
        /// and is shown as an error.
        /// </summary>
        private void btnOrderSearch_Click(object sender, EventArgs e)
        {
            try
            {
                long OrderId = 0;
                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    OrderId = long.Parse(ucStepTwo.txtOrderSearch.Text);
                }
                else
                {
                    OrderId = long.Parse(ucStepTwoTM.txtOrderSearch.Text);
                }
                // Ids of zero or below are ignored without a message.
                if (OrderId <= 0)
                {
                    return;
                }
                QuayVeSettingDto.QuayVeListTicketInput input2 = new QuayVeSettingDto.QuayVeListTicketInput();
                input2.ticketId = 0;
                input2.orderId = OrderId;
                input2.username = GlobalData._LoginData.data.user.userName;

                var resOrder = QuayVeBll.GetOrderByOrderId(input2);
                if (resOrder == null || resOrder.OrderItem == null)
                {
                    var strMessage = string.Format("Không lấy được thông tin yêu cầu {0} thành công", OrderId);
                    if (resOrder != null && resOrder.isOK <= 0)
                    {
                        strMessage += " do: " + resOrder.msg;
                    }
                    MessageBox.Show(strMessage, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.ChuyenKhoan)
                {
                    ucStepTwo.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus;
                }
                else
                {
                    ucStepTwoTM.lblOrderStatusText.Text = resOrder.OrderItem.tenStatus; 
                }
                // Redraws through the database loader. ListTicket changes only if tickets come
                // back, so Print then prints the searched order's tickets.
                LoadTicketOrderFromDatatabse(input2.orderId.Value, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }

        }

        /// <summary>
        /// Keeps each step-two list panel 100 px shorter than the bottom of its Back button. Each
        /// panel is adjusted only once its control has been created.
        /// </summary>
        private void frmBanVeRa_Resize(object sender, EventArgs e)
        {
            try
            {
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
        /// Printing runs on a pool thread. Its message boxes are marshalled back to this form with
        /// Invoke.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                doPrint2();
            });
            
        }
        /// <summary>
        /// Prints one ticket payload. It escapes and Latin-1 encodes the payload as
        /// TicketToAztechCode does, then hands the result to a QRAztechPrinter on the configured
        /// printer. Printer errors are logged and shown, but a bad base64 payload throws before the
        /// try.
        /// </summary>
        private void print(string strContentQR)
        {

            string name = "";
            byte[] bytes = Convert.FromBase64String(strContentQR);

            //Thay đổi theo nguyên tắc để kí tự vé không gây nhiễu
            List<byte> outArray = new List<byte>();
            Helper.EscapeChar(bytes.ToList(), outArray);

            var aztecEncode = Encoding.GetEncoding(28591).GetString(outArray.ToArray());
            try
            {
                // TicketPrinterName comes from the local settings. An empty name is passed through
                // unchecked here.
                name = GlobalData._setting.TicketPrinterName;
                QRAztechPrinter pkScanner = new QRAztechPrinter(aztecEncode, name);
                pkScanner.Print();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message
                     , "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prints every ticket in ListTicket. It needs a configured TicketPrinterName (the printer
        /// GlobalData._QRPrinter prints on) and a non-empty ListTicket, which is null right after
        /// step one or two is built until tickets load.
        /// </summary>
        private void doPrint2()
        {
            try
            {
                if (string.IsNullOrEmpty(GlobalData._setting.TicketPrinterName))
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Chưa có cấu hình máy in", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    
                    return;
                }
                if (ListTicket == null || !ListTicket.Any())
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Chưa có dữ liệu vé. Vui lòng ấn nút tra cứu tra tìm lại và in lại vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                  
                    return;
                }
                // One payload per ticket, in ListTicket order. A null qrCodeArrayByte makes the
                // base64 decoding in print2 throw, which the catch below reports.
                List<string> strLst = new List<string>();
                foreach (var item in ListTicket)
                {
                    strLst.Add(item.qrCodeArrayByte);
                }

                print2(strLst);
            }
            catch (Exception ex)
            {
                this.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Converts every payload to the escaped Latin-1 string the printer expects and sends them
        /// all in one PrintTickets call. Decoding errors are thrown before the try and reach
        /// doPrint2's catch.
        /// </summary>
        private void print2(List<string> strContentQR)
        {
            List<string> aztecEncodes = new List<string>();
            if (strContentQR != null && strContentQR.Any())
            {
                foreach (var item in strContentQR)
                {
                    // Each payload is decoded and escaped on its own, into a new list, so the
                    // escaped bytes of one ticket never mix with the next.
                    byte[] bytes = Convert.FromBase64String(item);

                    //Thay đổi theo nguyên tắc để kí tự vé không gây nhiễu
                    List<byte> outArray = new List<byte>();
                    Helper.EscapeChar(bytes.ToList(), outArray);

                    var aztecEncode = Encoding.GetEncoding(28591).GetString(outArray.ToArray());
                    aztecEncodes.Add(aztecEncode);
                }
            }

            try
            {
                string name = GlobalData._setting.TicketPrinterName; 
                // The printer is the shared GlobalData._QRPrinter. The name read on the line above
                // is not passed to it.
                GlobalData._QRPrinter.PrintTickets(aztecEncodes);
            }
            catch (Exception ex)
            {
                // Runs on the print task's thread, so the message box is marshalled to this form
                // through Invoke.
                this.Invoke(new Action(() =>
                {
                    MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message
                    , "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));

                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
            }
        }

        /// <summary>
        /// Drops any key that arrives less than 50 ms after the last accepted one. Returning true
        /// marks the key as handled, so it is never dispatched.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var now = DateTime.Now;
            // Only accepted keys update the timestamp. With keys at 0, 40 and 80 ms, the one at 40
            // is dropped and the one at 80 passes, since 80 − 0 ≥ 50.
            if ((now - _lastKeyDown).TotalMilliseconds < 50)
            {
                return true;
            }
            _lastKeyDown = now;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Closes any child payment form still open, disposes it and clears the field, so no
        /// payment window outlives this form. Any exception raised here is ignored.
        /// </summary>
        private void frmBanVeRa_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_frmConfirm != null)
                {
                    if (IsFormOpen("frmThanhToanTM"))
                    {
                        _frmConfirm.Close();
                    }
                    // Dispose runs even when no form with that name was open, and then the
                    // reference is cleared.
                    _frmConfirm.Dispose();
                    _frmConfirm = null;
                }
                if (_frmConfirm2 != null)
                {
                    if (IsFormOpen("frmThanhToanTM"))
                    {
                        _frmConfirm2.Close();
                    }
                    _frmConfirm2.Dispose();
                    _frmConfirm2 = null;
                }
                if (_frmQR != null)
                {
                    if (IsFormOpen("frmThanhToanQR"))
                    {
                        _frmQR.Close();
                    }
                    _frmQR.Dispose();
                    _frmQR = null;
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
