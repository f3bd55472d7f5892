/*
 * A ticket lookup screen. On load it builds a header with a date range, a ticket-number-or-ID box
 * and a search button, and fills the left panel with two station grids, one for the start station
 * and one for the end station. A search checks the range and the stations, asks whether to filter
 * by the logged-in seller, then runs QuayVeBll.ListTicketByDate on a worker thread and draws one
 * card per ticket on the UI thread. The ListTicket field carries tickets from search to printing,
 * and printing decodes base64 payloads before passing them to GlobalData._QRPrinter. Focus on the
 * ticket box opens and closes the on-screen keyboard, and ProcessCmdKey swallows keys that follow
 * the last accepted key within 50 ms.
 */
using SelviDex.Business;
using SelviDex.Dto;
using SelviDex.Entities;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZXing;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;

namespace IxroVio
{
    public partial class frmTraCuuTicket : Form
    {
        private List<Station> currStationTuyen2A;
        private List<Station> currStationTuyen31;
        /// <summary>
        /// Holds the chosen start station (GaDiItem) and end station (GaDenItem). A search needs at
        /// least one of them. Both station click handlers and InitButtonGa write to it.
        /// </summary>
        private OrderTicketItem _orderTicketItem;

        /// <summary>
        /// Copies of the two picker values, taken each time a search starts; the query input reads
        /// these copies.
        /// </summary>
        private DateTime? dtFrom;
        private DateTime? dtTo;
        /// <summary>
        /// Time of the last key that ProcessCmdKey let through. It starts far in the past, so the
        /// first key is never swallowed.
        /// </summary>
        private DateTime _lastKeyDown = new DateTime(2000, 1, 1);
        private ucTouchDateTimePicker pickerFromDate;
        private ucTouchDateTimePicker pickerToDate;
        private TextBox txtTicket;
        /// <summary>
        /// Full path of TabTip.exe, or null when InitKeyboardPath finds it in neither Program Files
        /// folder; null turns ShowVirtualKeyboard into a no-op.
        /// </summary>
        private string _keyboardPath;
        private int? _duplicateWindowSeconds = 3;
        private string _lastDeviceID = string.Empty;
        private DateTime _lastUpdate = new DateTime(2000, 1, 1);
        /// <summary>
        /// Tickets to print. The search worker sets it to the query result, btnPrint_Click sets it
        /// to a single ticket, and doPrint2 reads it on a worker thread.
        /// </summary>
        private List<QuayVeTicket> ListTicket;
        private bool bIsExistCard = false;
        private byte[] _lastRawData;

        public frmTraCuuTicket()
        {
            InitializeComponent();
            // Resolved once here, so every later focus event reuses the same path without checking
            // the disk again.
            InitKeyboardPath();
        }
        private void frmTraCuuTicket_Load(object sender, EventArgs e)
        {
            try
            {
                // Cleared so a print started before the first search reports "no data" instead of
                // printing stale tickets.
                ListTicket = null;
                Label lblFromDate = new Label
                {
                    Text = "Từ ngày",
                    AutoSize = true,
                    Location = new System.Drawing.Point(5, 15)      // Tọa độ bên trái panel
                };
                panelTraCuu_Header.Controls.Add(lblFromDate);

                // The from date is today at midnight and the to date is the current moment, so the
                // default range covers today up to now and passes the two-day check.
                DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                pickerFromDate = new ucTouchDateTimePicker
                {
                    Location = new System.Drawing.Point(70, 10), // Tọa độ bên trái panel
                    SelectedDate = dt
                };
                panelTraCuu_Header.Controls.Add(pickerFromDate);
                Label lblToDate = new Label
                {
                    Text = "Đến ngày",
                    AutoSize = true,
                    Location = new System.Drawing.Point(285, 15),    // Tọa độ bên trái panel
                };
                panelTraCuu_Header.Controls.Add(lblToDate);
                pickerToDate = new ucTouchDateTimePicker
                {
                    Location = new System.Drawing.Point(365, 10),  // Tọa độ bên trái panel
                    SelectedDate = DateTime.Now
                };
                panelTraCuu_Header.Controls.Add(pickerToDate);

                Label lblTicket = new Label
                {
                    Text = "Mã vé/CCCD",
                    AutoSize = true,
                    Location = new System.Drawing.Point(585, 15),     // Tọa độ bên trái panel
                };
                panelTraCuu_Header.Controls.Add(lblTicket);
                txtTicket = new TextBox
                {
                    Location = new System.Drawing.Point(685, 10),
                    Height = 30,
                    Width = 150,
                    Font = new System.Drawing.Font(this.Font.FontFamily, 12),
                };
                // TextChanged resets any text that does not parse as a long to "0", so the box
                // only keeps digits; for example, typing "12a" becomes "0".
                txtTicket.TextChanged += TxtTicket_TextChanged;
                txtTicket.GotFocus += TxtTicket_GotFocus;
                txtTicket.LostFocus += TxtTicket_LostFocus;
                txtTicket.KeyDown += TxtTicket_KeyDown;
                panelTraCuu_Header.Controls.Add(txtTicket);

                Button btnCCCD = new Button
                {
                    Width = 50,
                    Height = 35,
                    Text = "...",
                    Location = new System.Drawing.Point(837, 10),
                };
                btnCCCD.Click += btnQuetCCCD_Click;
                panelTraCuu_Header.Controls.Add(btnCCCD);

                Button btnSearch = new Button
                {
                    Width = 80,
                    Height = 40,
                    Text = "Tra cứu",
                    Location = new System.Drawing.Point(920, 10),
                };
                btnSearch.Click += btnTraCuuTicket_Click;
                panelTraCuu_Header.Controls.Add(btnSearch);

                // Must exist before InitButtonGa runs, because that method writes the preselected
                // start station into it.
                _orderTicketItem = new OrderTicketItem();
                // LoadPanelLeft creates ucPanelTrai, and InitButtonGa then fills its grpGaDi and
                // grpGaDen groups, so these two calls must stay in this order.
                LoadPanelLeft();

                InitButtonGa();
                txtTicket.Focus();
            }
            catch (Exception ex)
            {
                // Any failure while building the header is shown to the user and logged. Controls
                // added before the failure stay on the panel.
                MessageBox.Show("Lỗi: chọn bán vé lượt " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void frmTraCuuTicket_FormClosing(object sender, FormClosingEventArgs e)
        { }

        private void frmTraCuuTicket_Shown(object sender, EventArgs e)
        { }

        private void btnQuetCCCD_Click(object sender, EventArgs e)
        {
            using frmPrintCCCD3 frm = new frmPrintCCCD3();
            frm.ShowDialog();
            if (frm.DialogResult != DialogResult.OK) return;
            txtTicket.Text = frm._CCCD;
        }



        private void InitKeyboardPath()
        {
            // Looks first under Program Files, then under Program Files (x86). The first existing
            // TabTip.exe wins.
            string straPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Common Files\\Microsoft Shared\\ink\\TabTip.exe");
            if (File.Exists(straPath))
            {
                _keyboardPath = straPath;
                return;
            }
            straPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Common Files\\Microsoft Shared\\ink\\TabTip.exe");
            if (File.Exists(straPath))
            {
                _keyboardPath = straPath;
                return;
            }
        }
        private void ShowVirtualKeyboard()
        {
            if (string.IsNullOrEmpty(_keyboardPath))
            {
                return;
            }
            try
            {
                // Starts a new keyboard process on every focus. Start failures are ignored, so a
                // missing or blocked keyboard never interrupts input.
                Process.Start(_keyboardPath);
            }
            catch { }
        }
        private void HideVirtualKeyboard()
        {
            try
            {
                // Kills every process named TabTip, including ones this form did not start.
                // Errors, such as access being denied, are ignored.
                foreach (var process in Process.GetProcessesByName("TabTip"))
                    process.Kill();
            }
            catch { }
        }

        #region Load Panel left
        ucPanelLeft ucPanelTrai;
        public void LoadPanelLeft()
        {
            // Clearing and recreating the panel throws away any station buttons. InitButtonGa has
            // to run again after each call.
            pBodyLeft.Controls.Clear();

            ucPanelTrai = new ucPanelLeft(this);
            ucPanelTrai.Dock = DockStyle.Fill;
            pBodyLeft.Controls.Add(ucPanelTrai);
        }
        /// <summary>
        /// Builds the same 3-column grid twice from ListGaTuyen2A: once for start stations and once
        /// for end stations. With a null or empty list nothing is built and currStationTuyen2A is
        /// left unassigned.
        /// </summary>
        private void InitButtonGa()
        {
            int buttonWidth = 60;
            int buttonHeight = 50;
            int spacing = 20;

            if (GlobalData.ListGaTuyen2A != null && GlobalData.ListGaTuyen2A.Any())
            {
                currStationTuyen2A = GlobalData.ListGaTuyen2A;
                var numberOfColumn = 3;
                // Rows are rounded up. For example, 7 stations give 7/3 = 2 rows plus 1 for the
                // remainder, so 3 rows and 9 buttons, and the last two buttons show "..." with a
                // null Tag.
                int numberOfRows = currStationTuyen2A.Count() / numberOfColumn;
                if (currStationTuyen2A.Count() % numberOfColumn != 0)
                    numberOfRows++;

                // Each group is sized to fit its grid: 3 rows give 3*50+20 = 170 pixels.
                ucPanelTrai.grpGaDi.Height = (numberOfRows * buttonHeight) + spacing;
                ucPanelTrai.grpGaDen.Height = (numberOfRows * buttonHeight) + spacing;

                for (int row = 0; row < numberOfRows; row++)
                {
                    for (int col = 0; col < numberOfColumn; col++)
                    {
                        Button button = new Button();
                        button.Width = buttonWidth;
                        button.Height = buttonHeight;
                        button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                        button.UseCompatibleTextRendering = true;
                        // Columns sit at x = 20, 80 and 140, and rows at y = 20, 70, 120 and so
                        // on. Each step is a button size with no gap, and there is a 20-pixel
                        // offset from the group edge.
                        button.Left = (col > 0) ? (col * buttonWidth) + spacing : spacing;
                        button.Top = (row > 0) ? (row * buttonHeight) + spacing : spacing;
                        int index = (row * numberOfColumn) + col;
                        button.Name = "btnGaDi_" + index;
                        var itemSattion = index < currStationTuyen2A.Count() ? currStationTuyen2A[index] : null;
                        button.Text = itemSattion != null ? itemSattion.stationName : "...";
                        button.Tag = itemSattion;
                        // Only in the start grid, the button for this terminal's own station
                        // (GlobalData._station) is highlighted and preselected. A search can
                        // therefore run without a click.
                        if (itemSattion != null && itemSattion.id == GlobalData._station.id)
                        {
                            button.BackColor = SystemColors.ActiveCaption;
                            _orderTicketItem.GaDiItem = itemSattion;
                        }
                        button.Click += ButtonGaDi_Click;
                        ucPanelTrai.grpGaDi.Controls.Add(button);
                    }
                }
                for (int row = 0; row < numberOfRows; row++)
                {
                    for (int col = 0; col < numberOfColumn; col++)
                    {
                        Button button = new Button();
                        button.Width = buttonWidth;
                        button.Height = buttonHeight;
                        button.Font = new Font(button.Font.FontFamily, 8, button.Font.Style);
                        button.UseCompatibleTextRendering = true;
                        button.Left = (col > 0) ? (col * buttonWidth) + spacing : spacing;
                        button.Top = (row > 0) ? (row * buttonHeight) + spacing : spacing;
                        int index = (row * numberOfColumn) + col;
                        button.Name = "btnGaDen_" + index;
                        var itemSattion = index < currStationTuyen2A.Count() ? currStationTuyen2A[index] : null;
                        button.Text = itemSattion != null ? itemSattion.stationName : "...";
                        button.Tag = itemSattion;
                        // The end grid has no preselection, so GaDenItem stays null until a button
                        // is clicked.
                        button.Click += ButtonGaDen_Click;
                        ucPanelTrai.grpGaDen.Controls.Add(button);
                    }
                }

            }
        }
        #endregion

        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            Bitmap qrCodeBitmap = null;
            int pixel = 150;

            // Decodes the base64 payload and runs it through Helper.EscapeChar. ISO-8859-1 then
            // maps each byte 0–255 to the character with the same code, so the byte values reach
            // the encoder one to one.
            byte[] _arraByte = Convert.FromBase64String(qrCodeArrayByte);
            List<byte> resultArrayByte = new List<byte>();
            SelviDex.QuayVe.reader.Helper.EscapeChar(_arraByte.ToList(), resultArrayByte);
            string strByteToStr = Encoding.GetEncoding("ISO-8859-1").GetString(resultArrayByte.ToArray());

            // Draws a 150 x 150 Aztec symbol with no quiet zone and no text under it.
            BarcodeWriterPixelData writer1 = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.AZTEC,
                Options = new ZXing.Common.EncodingOptions
                {
                    Width = pixel,
                    Height = pixel,
                    Margin = 0,
                    PureBarcode = true
                }
            };

            ZXing.Rendering.PixelData pixelData = writer1.Write(strByteToStr);
            // creating a bitmap from the raw pixel data; if only black and white colors are used it makes no difference
            // that the pixel data ist BGRA oriented and the bitmap is initialized with RGB
            var bitmap = new Bitmap(pixelData.Width, pixelData.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(
              new Rectangle(0, 0, pixelData.Width, pixelData.Height),
              System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            try
            {
                // Copies the BGRA buffer straight into the locked bitmap memory; the pixel
                // buffer's length sets the byte count.
                Marshal.Copy(pixelData.Pixels, 0, bmpData.Scan0, pixelData.Pixels.Length);
            }
            catch (Exception)
            {
                // A failed copy gives null instead of a bitmap. The finally block still unlocks
                // the bitmap before the method returns.
                return qrCodeBitmap;
            }
            finally
            {
                bitmap.UnlockBits(bmpData);
            }
            return bitmap;
        }

        #region Danh sách vé và tra cứu

        private static DateTime lastInsertTime = DateTime.MinValue;
        private static DateTime lastRemoveTime = DateTime.MinValue;

        private static readonly TimeSpan debounce = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Lays out one 200 x 200 card per ticket. The column count is the panel's client width
        /// divided by 210, at least 1, so the 889-pixel designer width gives 4 columns. Rows are
        /// rounded up: 9 tickets in 4 columns need 3 rows, and row r starts at r*200+20. The panel
        /// is cleared first, so an empty or null list leaves it blank.
        /// </summary>
        public void LoadTicketOrderFromDatatabse(List<QuayVeTicket> lst)
        {
            int buttonWidth = 200;
            int buttonHeight = 200;
            int spacing = 20;
            int itemMargin = 5;
            int _margin = 10;
            // Old cards are removed before the column count is read, and the count uses the
            // panel's current client width.
            pListTicket.Controls.Clear();
            int numberOfColumn = Math.Max(1, this.pListTicket.ClientSize.Width / (buttonWidth + _margin));

            if (lst != null && lst.Any())
            {
                var numberOfRows = lst.Count() / numberOfColumn;
                numberOfRows = lst.Count() % numberOfColumn != 0 ? numberOfRows + 1 : numberOfRows;

                for (int row = 0; row < numberOfRows; row++)
                {
                    // Row tops step by the card height with no gap: 20, 220, 420 and so on.
                    int cardTop = row * buttonHeight + spacing;
                    for (int col = 0; col < numberOfColumn; col++)
                    {
                        int index = (row * numberOfColumn) + col;
                        var item = index < lst.Count() ? lst[index] : null;
                        if (item != null)
                        {
                            // Cards step by 200 and start 10 pixels in, so the columns sit at x =
                            // 10, 210, 410 and 610.
                            int cardLeft = col * buttonWidth + _margin;
                            GroupBox grbItem = new GroupBox();
                            grbItem.Size = new Size(buttonWidth, buttonHeight);
                            grbItem.Location = new Point(cardLeft, cardTop);

                            Label lblTicketIdTxt = new Label();
                            var x = (grbItem.ClientSize.Width - lblTicketIdTxt.Width) / 2;
                            var y = _margin;
                            var txt = "Mã vé: " + item.ticketId;
                            // A positive oldTicketId adds " (B)" and takes precedence. " (R)" is
                            // added only for a positive inOut when there is no old ticket id.
                            if (item.oldTicketId > 0)
                            {
                                txt += " (B)";
                            }
                            else
                            if (item.inOut > 0)
                            {
                                txt += " (R)";
                            }
                            lblTicketIdTxt.Text = txt;
                            lblTicketIdTxt.Location = new Point(x, y);
                            lblTicketIdTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grbItem.Controls.Add(lblTicketIdTxt);

                            Label lblTimeTxt = new Label();
                            lblTimeTxt.AutoSize = true;
                            var _x = itemMargin;
                            var _y = 20 + (2 * _margin);
                            // Shows the validity range as two dd/MM/yyyy dates, for example
                            // "01/03/2024-31/03/2024".
                            lblTimeTxt.Text = $"{item.validFrom.Value.ToString("dd/MM/yyyy")}-{item.validUntil.Value.ToString("dd/MM/yyyy")}";
                            lblTimeTxt.Location = new Point(_x, _y);
                            lblTimeTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grbItem.Controls.Add(lblTimeTxt);

                            var importantTxt = item.tenGaDi + "-" + item.tenGaDen;
                            // When listStations holds at least two comma-separated ids, the first
                            // and last ids name the route. For example, "12,15,20" gives StationId
                            // 12 and, with index1 = 5 and x1 = 8 - 6 = 2, StationToId 20. A list
                            // with no comma keeps the tenGaDi-tenGaDen text.
                            if (!String.IsNullOrEmpty(item.listStations))
                            {
                                int index1 = item.listStations.LastIndexOf(",");
                                if (index1 > 0)
                                {
                                    int StationId = int.Parse(item.listStations.Substring(0, item.listStations.IndexOf(",")));
                                    int x1 = item.listStations.Length - (index1 + 1);
                                    string _txt = item.listStations.Substring(index1 + 1, x1);
                                    int StationToId = int.Parse(_txt);
                                    if (StationId > 0)
                                    {
                                        // Names come from currStationTuyen2A. A found start name
                                        // replaces the default text; a found end name is appended
                                        // after a dash.
                                        var _station = currStationTuyen2A.Where(m => m.id == StationId).FirstOrDefault();
                                        if (_station != null)
                                        {
                                            importantTxt = _station.stationName;
                                        }
                                    }

                                    if (StationToId > 0)
                                    {
                                        var _station = currStationTuyen2A.Where(m => m.id == StationToId).FirstOrDefault();
                                        if (_station != null)
                                        {
                                            importantTxt += "-" + _station.stationName;
                                        }
                                    }
                                }
                            }

                            Label lblImportantTxt = new Label();
                            lblImportantTxt.AutoSize = true;
                            lblImportantTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            var _ix = itemMargin;
                            // Each line sits 20 pixels below the previous one. The id is at y =
                            // 10, dates at 40, route at 60, category at 80, product at 100, money
                            // at 120 and the buttons at 140.
                            var _iy = _y + (2 * _margin);
                            lblImportantTxt.Text = importantTxt;
                            lblImportantTxt.Location = new Point(_ix, _iy);
                            grbItem.Controls.Add(lblImportantTxt);


                            Label lblCategoryTypeNameTxt = new Label();
                            lblCategoryTypeNameTxt.AutoSize = true;
                            var _mx = itemMargin;
                            var _my = _iy + (2 * _margin);
                            lblCategoryTypeNameTxt.Location = new Point(_mx, _my);
                            lblCategoryTypeNameTxt.Text = "Đối tượng: " + item.categoryTypeName;
                            lblCategoryTypeNameTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grbItem.Controls.Add(lblCategoryTypeNameTxt);

                            Label lblProductTypeNameTxt = new Label();
                            lblProductTypeNameTxt.AutoSize = true;
                            var _nx = itemMargin;
                            var _ny = _my + (2 * _margin);
                            lblProductTypeNameTxt.Location = new Point(_nx, _ny);
                            lblProductTypeNameTxt.Text = "Loại: " + item.productTypeName;
                            lblProductTypeNameTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grbItem.Controls.Add(lblProductTypeNameTxt);


                            Label lblMoney = new Label();
                            lblMoney.AutoSize = true;
                            var _ox = itemMargin;
                            var _oy = _ny + (2 * _margin);
                            lblMoney.Location = new Point(_ox, _oy);
                            // A null money shows "...". Otherwise the value uses Vietnamese
                            // grouping, so 15000 shows as "15.000 VNĐ".
                            lblMoney.Text = "Thành tiền: " + (!item.money.HasValue ? "..." : item.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ");
                            lblMoney.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            grbItem.Controls.Add(lblMoney);


                            Button btnHistory = new Button();
                            // Each card button carries its ticket in Tag. The click handlers read
                            // the ticket back from there rather than from ListTicket.
                            btnHistory.Tag = item;
                            btnHistory.Height = 30;
                            btnHistory.Text = "Lịch sử";
                            btnHistory.Font = new Font("Segoe UI", 8);
                            btnHistory.Location = new Point(itemMargin, _oy + (2 * _margin));
                            btnHistory.Click += btnLichSuVe_Click;
                            grbItem.Controls.Add(btnHistory);
                           
                            // The NFC button appears only for status 5 with ticket type 4. The
                            // print button appears only for status 0 with the LuotVe type. Both
                            // sit to the right of the history button.
                            if (item.ticketStatus == 5 && item.ticketTypeId == 4)
                            {
                                Button btnPrintNFC = new Button();
                                btnPrintNFC.Tag = item;
                                btnPrintNFC.Height = 30;
                                btnPrintNFC.Text = "Ghi NFC";
                                btnPrintNFC.Location = new Point(btnHistory.Width + 10, _oy + (2 * _margin));
                                btnPrintNFC.Font = new Font("Segoe UI", 8);
                                btnPrintNFC.Click += btnPrintNFC_Click;
                                grbItem.Controls.Add(btnPrintNFC);
                            }

                            if (item.ticketStatus == 0 && item.ticketTypeId == (int)TicketType.LuotVe)
                            {
                                Button btnPrint = new Button();
                                btnPrint.Tag = item;
                                btnPrint.Height = 30;
                                btnPrint.Text = "Print";
                                btnPrint.Location = new Point(btnHistory.Width + 10, _oy + (2 * _margin));
                                btnPrint.Font = new Font("Segoe UI", 8);
                                btnPrint.Click += btnPrint_Click;
                                grbItem.Controls.Add(btnPrint);
                            }

                            pListTicket.Controls.Add(grbItem);
                        }
                    }
                }
            }
        }

        private void btnPrintNFC_Click(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a Button leaves this empty ticket, whose null ticketId
                // fails the check below. A Button with a null Tag gives a null ticket.
                QuayVeTicket ticket = new QuayVeTicket();
                if (sender is Button)
                {
                    Button btn = (Button)sender;
                    ticket = (QuayVeTicket)(btn.Tag);
                }

                frmPrintNFC frm = new frmPrintNFC();
                if(ticket != null)
                    frm._ticket = ticket;

                // A null ticket or a missing or non-positive ticket id stops here with a warning,
                // and the NFC form is never shown.
                if (ticket == null || ticket.ticketId == null || ticket.ticketId <= 0)
                {
                    MessageBox.Show("Không có dữ liệu vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Shown modeless and topmost, so this screen stays usable while the NFC form is
                // open.
                frm.BringToFront();
                frm.Activate();
                frm.TopMost = true;
                frm.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        private void btnLichSuVe_Click(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                var _vT = (QuayVeTicket)btn.Tag;
                QuayVeListTicketInput input = new QuayVeListTicketInput();
                // A null Tag gives ticket id 0, and the handler then does nothing.
                input.ticketId = _vT == null ? 0 : _vT.ticketId;
                input.orderId = 0;
                input.username = GlobalData._LoginData.data.user.userName;
                if (input.ticketId > 0)
                {
                    // The transaction query runs on the UI thread, so the screen waits for it
                    // before the modal log form opens.
                    var transactions = QuayVeBll.TicketTransactionByTicketId(input).transactions;

                    var frm = new frmTransactionLog();
                    frm.InitData(_vT, transactions, 0);
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }
        private void ButtonGaDi_Click(object sender, EventArgs e)
        {
            try
            {
                Button buttonClicked = sender as Button;
                if (buttonClicked != null)
                {
                    // A "..." button has a null Tag, so clicking it clears the start station
                    // instead of choosing one.
                    _orderTicketItem.GaDiItem = buttonClicked.Tag as Station;

                    // Setting color
                    buttonClicked.BackColor = SystemColors.ActiveCaption;

                    // Choosing a start station also sets the print count to 1.
                    _orderTicketItem.SoBanIn = 1;
                    foreach (var item in ucPanelTrai.grpGaDi.Controls)
                    {
                        if (item is Button)
                        {
                            Button buttonTemp = item as Button;
                            // Names are "btnGaDi_" plus a unique grid index, so only the clicked
                            // button keeps the highlight.
                            if (buttonTemp.Name != buttonClicked.Name)
                            {
                                buttonTemp.BackColor = SystemColors.Window;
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
                Button buttonClicked = sender as Button;
                if (buttonClicked != null)
                {
                    // As in the start grid, a "..." button sets GaDenItem to null.
                    _orderTicketItem.GaDenItem = buttonClicked.Tag as Station;

                    // Setting color
                    buttonClicked.BackColor = SystemColors.ActiveCaption;
                    foreach (var item in ucPanelTrai.grpGaDen.Controls)
                    {
                        if (item is Button)
                        {
                            Button buttonTemp = item as Button;
                            // Buttons are compared by their unique "btnGaDen_" index names, so
                            // only the clicked button stays highlighted.
                            if (buttonTemp.Name != buttonClicked.Name)
                            {
                                buttonTemp.BackColor = SystemColors.Window;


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
        /// Validates the inputs and builds the query on the UI thread, then starts the query on a
        /// worker thread and returns at once. Every rejected input shows a warning and sends no
        /// query.
        /// </summary>
        private void fnTracuuTicket_Click()
        {
            try
            {
                ListTicket = null;
                this.dtFrom = pickerFromDate.SelectedDate;
                this.dtTo = pickerToDate.SelectedDate;
                if (!this.dtFrom.HasValue
                    || !this.dtTo.HasValue)
                {
                    MessageBox.Show("Bạn chưa chọn ngày bắt đầu hoặc ngày kết thúc", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The span is checked before the order of the dates. For example, 1 March 00:00 to
                // 3 March 10:00 is about 2.4 days and is rejected. A reversed range gives a
                // negative span, passes this check and is caught by the next one.
                TimeSpan diffResult = dtTo.Value - dtFrom.Value;

                // So sánh với 2 ngày
                if (diffResult.TotalDays > 2)
                {
                    MessageBox.Show("Bạn không được tìm kiếm quá 2 ngày từ ngày bắt đầu đến ngày kết thúc.", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (
                    this.dtFrom.HasValue
                    && this.dtTo.HasValue
                    && (this.dtFrom > this.dtTo)
                    )
                {
                    MessageBox.Show("Thời gian bắt đầu lớn hơn thời gian kết thúc", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // One station is enough. A station that was not chosen is sent as id 0.
                if (_orderTicketItem.GaDiItem == null && _orderTicketItem.GaDenItem == null)
                {
                    MessageBox.Show("Bạn chưa chọn ga đi hoặc ga kết thúc", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                QuayVeListTicketDateInput input = new QuayVeListTicketDateInput();
                input.StationId = _orderTicketItem.GaDiItem == null ? 0 : _orderTicketItem.GaDiItem.id;
                input.StationToId = _orderTicketItem.GaDenItem == null ? 0 : _orderTicketItem.GaDenItem.id;
                input.fromDate = dtFrom;
                input.toDate = dtTo;
                if (!String.IsNullOrEmpty(txtTicket.Text))
                {
                    // A 12-character entry starting with "0" is treated as a citizen ID number,
                    // for example "012345678901". Any other entry, including the "0" that
                    // TextChanged leaves behind, is parsed as a ticket id, so "0" searches with
                    // TicketId 0.
                    if (txtTicket.Text.Substring(0, 1).Equals("0") && txtTicket.Text.Length == 12)
                    {
                        input.TicketId = 0;
                        input.CCCD = txtTicket.Text;
                    }
                    else
                    {
                        input.CCCD = string.Empty;
                        input.TicketId = !String.IsNullOrEmpty(txtTicket.Text) ? int.Parse(txtTicket.Text) : 0;
                    }
                }
                else 
                {
                    input.TicketId = 0;
                    input.CCCD = string.Empty;
                }

                // Yes filters by the logged-in user, No searches all sellers, and Cancel drops the
                // search before anything is queued.
                DialogResult = MessageBox.Show("Bạn chọn YES tìm kiếm theo người bán hoặc NO tìm kết tất cả?", "Xác nhận", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (DialogResult == DialogResult.Yes)
                {
                    input.Username = GlobalData._LoginData.data.user.userName;
                }
                else if (DialogResult == DialogResult.No)
                {
                    input.Username = string.Empty;
                }
                else
                {
                    return;
                }
                // ListTicket is assigned on the worker thread before the UI is redrawn. Print and
                // search handlers both overwrite it, so whichever finishes last decides what is
                // printed. A failed query is reported on the UI thread, as the catch below does.
                Task.Run(() =>
                 {
                     try
                     {
                         var res = QuayVeBll.ListTicketByDate(input);
                         ListTicket = res.tickets;

                         // Invoke needs a live window handle. If the form was closed while the
                         // query ran, the result is stored in ListTicket but not drawn.
                         if (this.IsHandleCreated && !this.IsDisposed)
                         {
                             this.Invoke((Action)(() =>
                             {
                                 LoadTicketOrderFromDatatabse(res.tickets);
                             }));
                         }
                     }
                     catch (Exception ex)
                     {
                         GlobalData._log.Error(ex);
                         if (this.IsHandleCreated && !this.IsDisposed)
                         {
                             this.Invoke((Action)(() =>
                             {
                                 MessageBox.Show("Lỗi: " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                             }));
                         }
                     }
                 });
            }
            catch (Exception ex)
            {
                // Catches failures only in the synchronous part, such as int.Parse on a ticket id
                // that does not fit in an int. Worker failures are handled inside the task.
                MessageBox.Show("Lỗi: " + ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        #endregion

        private void btnTraCuuTicket_Click(object sender, EventArgs e)
        {
            var _btn = (Button)sender;
            // The button is disabled only while the synchronous part runs, which includes the
            // Yes/No/Cancel dialog. The worker query can still be running when the button is
            // enabled again.
            _btn.Enabled = false;
            fnTracuuTicket_Click();
            _btn.Enabled = true;
        }

        private void TxtTicket_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Any text that does not parse as a long, including the empty string, is replaced
                // with "0". That assignment fires this handler again, and the second pass succeeds
                // and stops.
                long s = long.Parse(txtTicket.Text);
            }
            catch (Exception)
            {
                txtTicket.Text = "0";
                return;
            }
        }
        private void TxtTicket_LostFocus(object sender, EventArgs e)
        {
            try
            {
                HideVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }
        private void TxtTicket_KeyDown(object sender, KeyEventArgs e)
        {
            // A key that comes within 500 ms of _lastUpdate clears the box, restarts that window
            // and skips the Enter handling.
            var _lUpdate = (DateTime.Now - _lastUpdate).TotalMilliseconds;
            if (_lUpdate < 500)
            {
                txtTicket.Text = string.Empty;
                _lastUpdate = DateTime.Now;
                return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the same search as the button. The box is disabled only while
                // validation and the dialog run, not while the worker query runs.
                var textBox = (Control)sender;
                textBox.Enabled = false;
                fnTracuuTicket_Click();
                textBox.Enabled = true;
            }
        }
        private void TxtTicket_GotFocus(object sender, EventArgs e)
        {
            try
            {
                ShowVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }

        private void FromDateNumHour_LostFocus(object sender, EventArgs e)
        {
            try
            {
                HideVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }

        private void FromDateNumHour_GotFocus(object sender, EventArgs e)
        {
            try
            {
                ShowVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }

        private void ToDateNumHour_LostFocus(object sender, EventArgs e)
        {
            try
            {
                HideVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }

        private void ToDateNumHour_GotFocus(object sender, EventArgs e)
        {
            try
            {
                ShowVirtualKeyboard();
            }
            catch (Exception ex1)
            {
                GlobalData._log.Error(ex1);
            }
        }

        /// <summary>
        /// Replaces ListTicket with the ticket on this card, then prints on a worker thread so the
        /// UI stays responsive while the printer works.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                ListTicket = null;
                if (sender is Button)
                {
                    Button btn = (Button)sender;
                    var _vTicket = (QuayVeTicket)btn.Tag;
                    // A Tag with no positive ticket id leaves ListTicket null, and doPrint2 then
                    // reports that there is no ticket data.
                    if (_vTicket != null && _vTicket.ticketId != null && _vTicket.ticketId > 0)
                    {
                        ListTicket = new List<QuayVeTicket>();
                        ListTicket.Add(_vTicket);
                    }
                }
                
                Task.Run(() =>
                {
                    doPrint2();
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Prints a single payload on the printer named in TicketPrinterName, with the same byte
        /// conversion as print2. Errors are logged and shown on the calling thread.
        /// </summary>
        private void print(string strContentQR)
        {
            #region
            string printer = "";
            #endregion

            // The base64 decoding runs outside the try, so a bad payload throws to the caller
            // instead of showing the printer message.
            byte[] _arrByte = Convert.FromBase64String(strContentQR);
            List<byte> resultArrayByte = new List<byte>();
            SelviDex.QuayVe.reader.Helper.EscapeChar(_arrByte.ToList(), resultArrayByte);
            string strByteToStr = Encoding.GetEncoding("ISO-8859-1").GetString(resultArrayByte.ToArray());

            try
            {
                // Each call creates its own QRAztechPrinter bound to the configured printer name
                // and prints this one payload.
                printer = GlobalData._setting.TicketPrinterName;
                QRAztechPrinter printThread = new(strByteToStr, printer);
                printThread.Print();
                return;
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Windows sends command keys through here before the focused control sees them. A key
            // within 50 ms of the last accepted one is marked handled and dropped. For example,
            // keys at 0, 30 and 60 ms: 0 passes, 30 is dropped, and 60 passes because 60 - 0 ≥ 50.
            var _time = (DateTime.Now - _lastKeyDown).TotalMilliseconds;
            if (_time < 50)
            {
                return true;
            }
            _lastKeyDown = DateTime.Now;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void frmTraCuuTicket_Resize(object sender, EventArgs e)
        { }

        /// <summary>
        /// Runs on a worker thread, so every message box goes through Invoke to reach the UI
        /// thread. The return inside each lambda only leaves the lambda; the return after it ends
        /// the method.
        /// </summary>
        private void doPrint2()
        {
            try
            {
                // A printer must be configured before any payload is read; an empty name stops
                // here.
                if (String.IsNullOrEmpty(GlobalData._setting.TicketPrinterName))
                {
                    Invoke((Action)(() =>
                    {
                        MessageBox.Show("Chưa có cấu hình máy in", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }));
                    return;
                }

                if (ListTicket == null || !ListTicket.Any())
                {
                    Invoke((Action)(() =>
                    {
                        MessageBox.Show("Chưa có dữ liệu vé. Vui lòng ấn nút tra cứu tra tìm lại và in lại vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }));
                    return;
                }

                // add vào từ list
                List<string> _lstCodeTicket = new List<string>();
                if (ListTicket != null && ListTicket.Any())
                {
                    foreach (var ticket in ListTicket)
                    {
                        // Collects the raw base64 payloads. print2 does the decoding, so one bad
                        // payload throws there and is reported by the catch below.
                        _lstCodeTicket.Add(ticket.qrCodeArrayByte);
                    }
                }
                print2(_lstCodeTicket);
            }
            catch (Exception ex)
            {
                Invoke((Action)(() =>
                {
                    MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }));
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Decodes each base64 payload the same way as TicketToAztechCode. The whole list then goes
        /// to the shared printer in one PrintTickets call, so a batch prints in list order.
        /// </summary>
        private void print2(List<string> strContentQR)
        {
            #region Convert byte to code string 
            List<string> _lstCodeTicket = new List<string>();
            if (strContentQR != null && strContentQR.Any())
            {
                foreach (var strCode in strContentQR)
                {
                    // The decoding runs outside the try, so a FormatException here reaches
                    // doPrint2's catch and is shown as a general warning, not as a printer error.
                    byte[] _arrByte = Convert.FromBase64String(strCode);
                    List<byte> resultArrayByte = new List<byte>();
                    SelviDex.QuayVe.reader.Helper.EscapeChar(_arrByte.ToList(), resultArrayByte);
                    string strByteToStr = Encoding.GetEncoding("ISO-8859-1").GetString(resultArrayByte.ToArray());
                    _lstCodeTicket.Add(strByteToStr);
                }
            }
            #endregion

            try
            {
                // The call waits for PrintTickets on the worker thread. Any printer failure is
                // reported on the UI thread and logged, and the batch is not retried.
                GlobalData._QRPrinter.PrintTickets(_lstCodeTicket);
            }
            catch (Exception ex)
            {
                Invoke((Action)(() =>
                {
                    MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }));
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
            }
        }
    }
}
