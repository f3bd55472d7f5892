/*
 * Fills the ticket-sales form's panels from order and fare data. Stored or given tickets become
 * cards on the step-two panel, each with an Aztec code drawn from the ticket payload. Category and
 * product-type choices become buttons in ucPanelDau, fare lookups by station, zone or line set the
 * price, and the stations of the chosen route become a button grid on step one. Nearly every
 * method reads or writes the shared _orderTicketItem, for example its selections, payment method,
 * price, dates and ListGa. InitButtonCategory sets the default CategoryItem and ProductTypeItem
 * that InitOrderTicketData and the fare lookups read afterwards.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using ZXing;
using ZXing.Common;
using SelviDex.Business;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using SelviDex.Dto.QuayVeSettingDto;
using System.Linq;
using SelviDex.QuayVe.reader;

namespace IxroVio
{
    public partial class frmBanVeLuots : Form
    {
        /// <summary>
        /// Turns a base64 ticket payload into an Aztec-code bitmap of about 150 by 150 pixels. The
        /// bytes are decoded, passed through Helper.EscapeChar into a new list, then read as
        /// ISO-8859-1. That encoding maps each byte 0–255 to exactly one character, so the byte
        /// values reach the ZXing writer unchanged. A malformed base64 string makes
        /// Convert.FromBase64String throw, and a failed pixel copy returns null. Callers dispose
        /// the returned bitmap themselves.
        /// </summary>
        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            int barWidth = 150;
            var ticketByte = Convert.FromBase64String(qrCodeArrayByte);
            List<byte> listToByte = new List<byte>();
            // Only listToByte, as filled by Helper.EscapeChar, is encoded below; ticketByte is not
            // used again.
            Helper.EscapeChar(ticketByte.ToList(), listToByte);
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            string codeString = iso.GetString(listToByte.ToArray());
            // Margin 0 and PureBarcode leave out the quiet zone and any text under the code, so
            // the image holds only the code modules; the PictureBox later scales it with Zoom.
            BarcodeWriterPixelData writer = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.AZTEC,
                Options = new EncodingOptions
                {
                    Width = barWidth,
                    Height = barWidth,
                    Margin = 0,
                    PureBarcode = true
                }
            };
            // The writer returns raw pixels at four bytes each, together with their Width and
            // Height. The bitmap below takes those sizes instead of barWidth, so the buffer and
            // the bitmap agree in size.
            var pixelData = writer.Write(codeString);
            Bitmap bitMap = new Bitmap(pixelData.Width, pixelData.Height, PixelFormat.Format32bppRgb);
            // LockBits exposes the bitmap's memory for writing. At 32 bits per pixel each row is
            // exactly width × 4 bytes, so the flat pixel array fills it in one copy.
            var bitMapData = bitMap.LockBits(new System.Drawing.Rectangle(0, 0, pixelData.Width, pixelData.Height),
                 ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                Marshal.Copy(pixelData.Pixels, 0, bitMapData.Scan0, pixelData.Pixels.Length);
            }
            catch
            {
                // On a failed copy null is returned, but the finally block still unlocks the
                // bitmap first.
                return null;
            }
            finally
            {
                bitMap.UnlockBits(bitMapData);
            }
            return bitMap;
        }
        /// <summary>
        /// Rebuilds the step-two ticket cards for a stored order by asking QuayVeBll for its
        /// tickets under the logged-in user. A non-positive OrderId returns before anything is
        /// cleared. The order's payment method picks the target: cash fills ucStepTwoTM.pListTicket
        /// four cards to a row, and any other method fills ucStepTwo.pWebView three to a row.
        /// ListTicket is replaced only when the call reports success with at least one ticket.
        /// </summary>
        public void LoadTicketOrderFromDatatabse(long OrderId, bool IsXuatVe = false)
        {
            if (OrderId <= 0)
            {
                return;
            }
            QuayVeListTicketInput quayVeListTicket = new QuayVeListTicketInput();
            quayVeListTicket.orderId = OrderId;
            quayVeListTicket.ticketId = 0;
            // This needs a completed login, since the user name is read through
            // GlobalData._LoginData.data.user.
            quayVeListTicket.username = GlobalData._LoginData.data.user.userName;
            // Card layout in pixels: each card is 200 wide and 220 high, and rows start 20 from
            // the top. topMargin also serves as the left offset of the first column.
            int LineWidth = 200;
            int LineHeight = 220;
            int startPoint = 20;
            int leftMargin = 5;
            int topMargin = 10;
            int lineCount = 3;
            // The panel is cleared before the service call, so a failed or empty result leaves it
            // empty while ListTicket keeps its previous tickets.
            if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                lineCount = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }
            var ticketResult = QuayVeBll.ListTicketByOrderId(quayVeListTicket);
            if (ticketResult.isOK > 0 && ticketResult.tickets != null && ticketResult.tickets.Any())
            {
                ListTicket = ticketResult.tickets;
                // The row count is the ticket count divided by cards per row, rounded up. For
                // example, 7 tickets at 4 per row give 7 / 4 = 1 with remainder 3, so 2 rows, the
                // second holding three cards.
                int count = ticketResult.tickets.Count / lineCount;
                count = ticketResult.tickets.Count % lineCount != 0 ? count + 1 : count;
                for (int i = 0; i < count; i++)
                {
                    int yStep = i * LineHeight + startPoint;
                    for (int j = 0; j < lineCount; j++)
                    {
                        // currIndex walks the tickets row by row. Past the last ticket it gives
                        // null and the slot is skipped, which leaves the end of the last row
                        // empty.
                        int currIndex = i * lineCount + j;
                        var ticketItem = currIndex < ticketResult.tickets.Count ? ticketResult.tickets[currIndex] : null;
                        if (ticketItem != null)
                        {
                            // Cards sit edge to edge because the step equals the card width. With
                            // 4 per row, ticket index 5 lands at i = 1, j = 1, so x = 1 × 200 + 10
                            // = 210 and y = 1 × 220 + 20 = 240.
                            int xStep = j * LineWidth + topMargin;
                            GroupBox gb = new GroupBox();

                            gb.Size = new System.Drawing.Size(LineWidth, LineHeight);

                            gb.Location = new System.Drawing.Point(xStep, yStep);
                            // labelX below is taken from the width of a freshly created Label,
                            // before its text is set or AutoSize applies, so it centres that
                            // default width rather than the final text.
                            Label lableTenLoaiVe = new Label();

                            // Calculate the X position so that the Label is horizontally centered at the top of the GroupBox
                            int labelX = (gb.ClientSize.Width - lableTenLoaiVe.Width) / 2; // Centered horizontally
                            int lableSoThuTu = topMargin;
                            string lableSoThuTuText = "Mã vé: " + ticketItem.ticketId;
                            // The id line gains at most one suffix. " (B)" is added when
                            // oldTicketId is positive and wins over inOut; " (R)" is added only
                            // when there is no old ticket id and inOut is positive.
                            if (ticketItem.oldTicketId > 0)
                            {
                                lableSoThuTuText += " (B)";
                            }
                            else if (ticketItem.inOut > 0)
                            {
                                lableSoThuTuText += " (R)";
                            }
                            lableTenLoaiVe.Text = lableSoThuTuText;
                            lableTenLoaiVe.AutoSize = true;
                            // Set the initial position with margins
                            lableTenLoaiVe.Location = new System.Drawing.Point(labelX, lableSoThuTu);
                            lableTenLoaiVe.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTenLoaiVe);
                            // The 150-pixel square image box matches the barWidth of the generated
                            // code. It is placed 20 from the card top (2 × topMargin), just under
                            // the id line at 10.
                            int imgWidth = 150;
                            int imgHeight = imgWidth;
                            PictureBox pb = new PictureBox();

                            // Center the image horizontally
                            int imgXStep = (gb.ClientSize.Width - imgWidth) / 2; // Center it horizontally
                            int imgYStep = 2 * topMargin; // Position it below the label with a 10px margin
                            // Set the size and location of the PictureBox
                            pb.Size = new System.Drawing.Size(imgWidth, imgHeight);
                            pb.Location = new System.Drawing.Point(imgXStep, imgYStep);

                            pb.SizeMode = PictureBoxSizeMode.Zoom;

                            pb.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            var str = ticketItem.qrCodeArrayByte;
                            // A ticket with a null or empty payload gets an empty PictureBox, and
                            // its card is still added with all its text lines.
                            if (str != null && str.Any())
                            {
                                var barCodeImg = TicketToAztechCode(str);
                                // The PictureBox gets its own copy of the generated bitmap, and
                                // the generated one is released.
                                pb.Image = new Bitmap(barCodeImg);
                                barCodeImg.Dispose();
                                pb.Refresh();
                            }
                            gb.Controls.Add(pb);
                            Label lableNumberHalfTicket = new Label();
                            lableNumberHalfTicket.AutoSize = true;
                            int lableHalfTicketStepX = leftMargin;
                            // The type line sits at 150 + 2 × 10 + 10 = 180. The validity line
                            // below is set at 150 + 20 = 170 and the amount at 180 + 20 = 200, so
                            // in these 220-high cards the validity line sits above the type line.
                            int lableHalfTicketStepY = imgHeight + 2 * topMargin + 10; // Position it below the label with a 10px margin

                            float fontSize = 8f;

                            lableNumberHalfTicket.Font = new Font("Segoe UI", fontSize);

                            lableNumberHalfTicket.Location = new System.Drawing.Point(lableHalfTicketStepX, lableHalfTicketStepY);
                            lableNumberHalfTicket.Text = "Loại: " + ticketItem.productTypeName;

                            lableNumberHalfTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableNumberHalfTicket);

                            Label lableTicketTimeValidText = new Label();
                            lableTicketTimeValidText.AutoSize = true;
                            int lableTicketTimeStepX = leftMargin;
                            int lableTicketTimeStepY = imgHeight + 2 * topMargin;

                            lableTicketTimeValidText.Font = new Font("Segoe UI", fontSize);

                            // Product type id 1 shows only validFrom as dd/MM/yyyy, and any other
                            // type shows validFrom-validUntil in the same format. validFrom must
                            // hold a value for every ticket, and validUntil too for types other
                            // than 1, because .Value throws InvalidOperationException on an empty
                            // nullable.
                            lableTicketTimeValidText.Text = ticketItem.productTypeId == 1 ? ticketItem.validFrom.Value.ToString("dd/MM/yyyy") : ticketItem.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticketItem.validUntil.Value.ToString("dd/MM/yyyy");
                            lableTicketTimeValidText.Location = new System.Drawing.Point(lableTicketTimeStepX, lableTicketTimeStepY);
                            lableTicketTimeValidText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketTimeValidText);

                            Label lableTicketSoLuongText = new Label();
                            lableTicketSoLuongText.AutoSize = true;
                            int lableTicketSoLuongX = leftMargin;
                            int lableTicketSoLuongY = lableHalfTicketStepY + 2 * topMargin;
                            lableTicketSoLuongText.Font = new Font("Segoe UI", fontSize);
                            lableTicketSoLuongText.Location = new System.Drawing.Point(lableTicketSoLuongX, lableTicketSoLuongY);

                            // Amounts use the vi-VN culture with no decimals, whose group
                            // separator is a dot, so 150000 shows as "150.000 VNĐ". A ticket
                            // without money shows "...".
                            lableTicketSoLuongText.Text = "Thành tiền: " + (ticketItem.money.HasValue ? ticketItem.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...");

                            lableTicketSoLuongText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketSoLuongText);
                            // Add the GroupBox to the Form
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                // The same payment-method test as at the top chooses the panel, so
                                // cards go to the panel that was cleared at the start.
                                ucStepTwoTM.pListTicket.Controls.Add(gb);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(gb);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same card contents as LoadTicketOrderFromDatatabse on taller cards, but it uses the
        /// given list, which becomes ListTicket. A null or empty list returns before the panels
        /// are cleared.
        /// </summary>
        public void LoadTicketOrderToPrint(List<QuayVeTicket> tickets, bool IsXuatVe = false)
        {
            if (tickets == null || !tickets.Any())
            {
                return;
            }
            int LineWidth = 200;
            // The grid matches the stored-order view except that rows step by 240 instead of 220,
            // so the second row starts at 1 × 240 + 20 = 260.
            int LineHeight = 240;
            int startPoint = 20;
            int leftMargin = 5;
            int topMargin = 10;
            int lineCount = 3;
            if (this._orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
            {
                lineCount = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }

            if (tickets != null && tickets.Any())
            {
                // ListTicket now refers to the caller's list itself, not a copy, so later changes
                // to that list show through ListTicket.
                ListTicket = tickets;
                int count = ListTicket.Count / lineCount;
                // The row count is rounded up as in the stored-order view: 9 tickets at 3 per row
                // give exactly 3 rows, and 10 give 4.
                count = tickets.Count % lineCount != 0 ? count + 1 : count;
                for (int i = 0; i < count; i++)
                {
                    int yStep = i * LineHeight + startPoint;
                    for (int j = 0; j < lineCount; j++)
                    {
                        int currIndex = i * lineCount + j;
                        var ticketItem = currIndex < ListTicket.Count ? ListTicket[currIndex] : null;
                        if (ticketItem != null)
                        {
                            int xStep = j * LineWidth + topMargin;
                            GroupBox gb = new GroupBox();

                            gb.Size = new System.Drawing.Size(LineWidth, LineHeight);

                            gb.Location = new System.Drawing.Point(xStep, yStep);
                            Label lableTenLoaiVe = new Label();

                            // Calculate the X position so that the Label is horizontally centered at the top of the GroupBox
                            int labelX = (gb.ClientSize.Width - lableTenLoaiVe.Width) / 2; // Centered horizontally
                            int lableSoThuTu = topMargin;
                            string lableSoThuTuText = "Mã vé: " + ticketItem.ticketId;
                            if (ticketItem.oldTicketId > 0)
                            {
                                lableSoThuTuText += " (B)";
                            }
                            else if (ticketItem.inOut > 0)
                            {
                                lableSoThuTuText += " (R)";
                            }
                            lableTenLoaiVe.Text = lableSoThuTuText;
                            lableTenLoaiVe.AutoSize = true;
                            // Set the initial position with margins
                            lableTenLoaiVe.Location = new System.Drawing.Point(labelX, lableSoThuTu);
                            lableTenLoaiVe.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTenLoaiVe);
                            int imgWidth = 150;
                            int imgHeight = imgWidth;
                            PictureBox pb = new PictureBox();

                            // Center the image horizontally
                            int imgXStep = (gb.ClientSize.Width - imgWidth) / 2; // Center it horizontally
                            // Here the image starts at 30, not 20. Lines then follow at 180 for
                            // the type, 200 for the validity and 220 for the amount, so these
                            // cards are 240 high.
                            int imgYStep = 2 * topMargin + 10; // Position it below the label with a 10px margin
                                                               // Set the size and location of the PictureBox
                            pb.Size = new System.Drawing.Size(imgWidth, imgHeight);
                            pb.Location = new System.Drawing.Point(imgXStep, imgYStep);

                            pb.SizeMode = PictureBoxSizeMode.Zoom;

                            pb.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            var str = ticketItem.qrCodeArrayByte;
                            // A null or empty payload leaves the image empty. A non-empty one is
                            // rendered, copied into the PictureBox, and the generated bitmap is
                            // disposed.
                            if (str != null && str.Any())
                            {
                                var barCodeImg = TicketToAztechCode(str);
                                pb.Image = new Bitmap(barCodeImg);
                                barCodeImg.Dispose();
                                pb.Refresh();
                            }
                            gb.Controls.Add(pb);
                            Label lableNumberHalfTicket = new Label();
                            lableNumberHalfTicket.AutoSize = true;
                            int lableHalfTicketStepX = leftMargin;
                            int lableHalfTicketStepY = imgHeight + 2 * topMargin + 10; // Position it below the label with a 10px margin

                            float fontSize = 8f;

                            lableNumberHalfTicket.Font = new Font("Segoe UI", fontSize);
                            lableNumberHalfTicket.Location = new System.Drawing.Point(lableHalfTicketStepX, lableHalfTicketStepY);
                            lableNumberHalfTicket.Text = "Loại: " + ticketItem.productTypeName;

                            lableNumberHalfTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableNumberHalfTicket);

                            Label lableTicketTimeValidText = new Label();
                            lableTicketTimeValidText.AutoSize = true;
                            int lableTicketTimeStepX = leftMargin;
                            int lableTicketTimeStepY = lableHalfTicketStepY + 2 * topMargin; // Position it below the label with a 10px margin
                            // The date rule is the same as in the stored-order view, and so is its
                            // need for validFrom, and validUntil for types other than 1, to hold
                            // values.
                            var lableTicketTime = ticketItem.productTypeId == 1 ? ticketItem.validFrom.Value.ToString("dd/MM/yyyy") : ticketItem.validFrom.Value.ToString("dd/MM/yyyy") + "-" + ticketItem.validUntil.Value.ToString("dd/MM/yyyy");

                            lableTicketTimeValidText.Font = new Font("Segoe UI", fontSize);

                            lableTicketTimeValidText.Text = lableTicketTime;
                            lableTicketTimeValidText.Location = new System.Drawing.Point(lableTicketTimeStepX, lableTicketTimeStepY);
                            lableTicketTimeValidText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketTimeValidText);
                            Label lableTicketSoLuongText = new Label();
                            lableTicketSoLuongText.AutoSize = true;
                            int lableTicketSoLuongX = leftMargin;
                            int lableTicketSoLuongY = lableTicketTimeStepY + 2 * topMargin;

                            lableTicketSoLuongText.Font = new Font("Segoe UI", fontSize);
                            lableTicketSoLuongText.Location = new System.Drawing.Point(lableTicketSoLuongX, lableTicketSoLuongY);
                            lableTicketSoLuongText.Text = "Thành tiền: " + (ticketItem.money.HasValue ? ticketItem.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...");

                            lableTicketSoLuongText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketSoLuongText);
                            // Add the GroupBox to the Form
                            if (_orderTicketItem.PaymentMethod == (int)PaymentMethod.TienMat)
                            {
                                // Cards go to the panel cleared at the start, chosen by the same
                                // payment-method test.
                                ucStepTwoTM.pListTicket.Controls.Add(gb);
                            }
                            else
                            {
                                ucStepTwo.pWebView.Controls.Add(gb);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Rebuilds the category buttons and product-type radio buttons in ucPanelDau, using the
        /// given categories and the product types from DanhMucBll. It also sets default
        /// CategoryItem and ProductTypeItem values on the order. Both groups are cleared first, so
        /// earlier buttons and their handlers are dropped.
        /// </summary>
        private void InitButtonCategory(ListCatoryTypeOutput lstCatogryTypes)
        {
            this.currLstCatogryTypes = lstCatogryTypes.Items;
            ucPanelDau.grpCategoryType.Controls.Clear();
            ucPanelDau.grpProductType.Controls.Clear();
            int count = 0;
            // Categories of type Free get no button. count counts only the buttons made, so
            // positions and names stay consecutive, e.g. btncatorytype0, btncatorytype1.
            foreach (var categoryType in lstCatogryTypes.Items.Where(m => m.categoryTypeId != CategoryType.Free))
            {
                var btncto = new System.Windows.Forms.Button();
                btncto.Width = buttonWidth;
                btncto.Height = buttonHeight;
                // Buttons sit side by side with no gap: the nth shown button starts at n ×
                // buttonWidth plus margin.
                btncto.Left = count * buttonWidth + margin;
                btncto.Top = 10;
                btncto.Name = "btncatorytype" + count.ToString();
                btncto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                btncto.FlatAppearance.BorderSize = 2;
                btncto.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
                btncto.BackColor = Color.White;
                btncto.ForeColor = Color.Black;
                btncto.Text = categoryType.categoryTypeName;
                btncto.Tag = categoryType;
                // The first shown category is highlighted and becomes the order's CategoryItem. If
                // every category is Free, CategoryItem keeps its earlier value.
                if (count == 0)
                {
                    btncto.BackColor = System.Drawing.SystemColors.ActiveCaption;
                    _orderTicketItem.CategoryItem = categoryType;
                }
                btncto.Click += ButtonCatgoryType_Click!;
                ucPanelDau.grpCategoryType.Controls.Add(btncto);
                count++;
            }

            ListProductTypeOutput lstProductType = DanhMucBll.GetProductTypesByLoaiVe(1);
            // When the lookup returns nothing, the product-type group stays empty and
            // ProductTypeItem keeps its earlier value.
            if (lstProductType != null && lstProductType.Items != null && lstProductType.Items.Any())
            {
                // The first product type is the default until the loop below meets a type with id
                // 11, which then takes over ProductTypeItem.
                _orderTicketItem.ProductTypeItem = lstProductType.Items[0];
                currLstProductTypes = lstProductType.Items;
                int xStep = 10;
                int yStep = 10;
                int intervalBetweenRadio = 20;
                int lineWidth = 10;
                // Radio buttons go ten to a row, with rows rounded up: 23 types give 2 full rows
                // plus 1, so 3 rows.
                int count1 = lstProductType.Items.Count / lineWidth;
                if (lstProductType.Items.Count % lineWidth != 0)
                {
                    count1 += 1;
                }
                for (int i = 0; i < count1; i++)
                {
                    // yStep builds on its own previous value. Starting from 10, row 0 is at 1 × 10
                    // + 8 = 18, row 1 at 2 × 18 + 8 = 44 and row 2 at 3 × 44 + 8 = 140.
                    yStep = (i + 1) * yStep + 8;
                    xStep = 10;
                    for (int j = 0; j < lineWidth; j++)
                    {
                        int currIndex = i * lineWidth + j;
                        var productType = currIndex < lstProductType.Items.Count ? lstProductType.Items[currIndex] : null;
                        if (productType != null)
                        {
                            var radioButton = new System.Windows.Forms.RadioButton();
                            // The name uses only the column j, so the first radio of every row is
                            // named rdProductType_0.
                            radioButton.Name = "rdProductType_" + j.ToString();
                            radioButton.AutoSize = true;
                            radioButton.Location = new System.Drawing.Point(xStep, yStep);
                            radioButton.Font = new Font(radioButton.Font.FontFamily, 8, radioButton.Font.Style);
                            radioButton.UseCompatibleTextRendering = true;
                            radioButton.Text = productType.typeName;
                            radioButton.Tag = productType;
                            // Checked is set before CheckedChanged is attached below, so marking
                            // type 11 here raises no handler call.
                            radioButton.Checked = productType.id == 11;
                            // The next radio's x is the measured text width plus 20, plus the
                            // 20-pixel gap. For example, text 80 wide moves xStep on by 80 + 20 +
                            // 20 = 120.
                            Size size = TextRenderer.MeasureText(radioButton.Text, radioButton.Font);
                            _orderTicketItem.ProductTypeItem = productType.id == 11 ? productType : _orderTicketItem.ProductTypeItem;
                            radioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged)!;
                            ucPanelDau.grpProductType.Controls.Add(radioButton);
                            int textWidth = size.Width + 20;
                            xStep += textWidth + intervalBetweenRadio;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets the order for a new sale and shows it on step one. The order gets validity from
        /// now, one copy and no order id or status, and the route and money fields are filled from
        /// the order's current selections.
        /// </summary>
        private void InitOrderTicketData()
        {
            _orderTicketItem.ValidFrom = DateTime.Now;
            // Days win over months for the validity end. Days 30 gives now + 30 days, and days 0
            // or null with months 1 gives now + 1 month. With neither, or with no product type
            // (where ?. yields null and the test is false), ValidUntil equals ValidFrom.
            _orderTicketItem.ValidUntil = _orderTicketItem.ProductTypeItem?.days > 0 ? _orderTicketItem.ValidFrom.Value.AddDays(_orderTicketItem.ProductTypeItem.days.Value) : _orderTicketItem.ProductTypeItem?.months > 0 ? _orderTicketItem.ValidFrom.Value.AddMonths(_orderTicketItem.ProductTypeItem.months.Value) : _orderTicketItem.ValidFrom;
            _orderTicketItem.SoBanIn = 1;
            _orderTicketItem.OrderId = 0;
            _orderTicketItem.OrderStatus = string.Empty;

            ucStepOne.txtSoBanIn.Text = _orderTicketItem.SoBanIn.ToString();
            ucStepOne.lblValidDateText.Text = _orderTicketItem.ValidFrom.Value.ToString("dd-MM-yyyy");
            ucStepOne.lblPassengerCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            // The route text starts as the origin name, and "-destination" is appended when a
            // destination is set, so a destination without an origin shows "-name".
            ucStepOne.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            ucStepOne.lblGaDiText.Text += _orderTicketItem.GaDenItem != null ? "-" + _orderTicketItem.GaDenItem.stationName : string.Empty;
            var lineName = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                lineName = _orderTicketItem.ListGa[0].stationName + "-" + _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count() - 1].stationName;
            }
            // A non-empty ListGa overrides that route with its first and last station names, so a
            // list of A, B, C shows "A-C".
            ucStepOne.lblGaDiText.Text = string.IsNullOrEmpty(lineName) ? ucStepOne.lblGaDiText.Text : lineName;
            // A null Money puts an empty string in the price box, since a null nullable's ToString
            // returns "", while the total below shows "0". The total here is Money alone, without
            // SoBanIn.
            ucStepOne.txtTicketPrice.Text = _orderTicketItem.Money.ToString();
            ucStepOne.lblThanhTien.Text = _orderTicketItem.Money.HasValue ? _orderTicketItem.Money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) : "0";
        }
        /// <summary>
        /// Looks up the station-to-station fare only when category, product type, origin and
        /// destination are all set; otherwise the order's price and the step-one fields keep their
        /// earlier values. The payment method goes in as LoaiBangGia, so the same trip can be
        /// priced differently per payment method.
        /// </summary>
        private void InitOrderMoneyByGaDiDen()
        {
            if ((_orderTicketItem.CategoryItem != null) && (_orderTicketItem.ProductTypeItem != null) && (_orderTicketItem.GaDiItem != null) && (_orderTicketItem.GaDenItem != null))
            {
                ApDungGiaVe(DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput()
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    StationFromId = _orderTicketItem.GaDiItem.id,
                    StationToId = _orderTicketItem.GaDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                }));
            }
        }

        /// <summary>
        /// Zone counterpart of InitOrderMoneyByGaDiDen: the fare between the origin and destination
        /// zones, looked up only when category, product type and both zones are set.
        /// </summary>
        private void InitOrderMoneyByZone()
        {
            if ((_orderTicketItem.CategoryItem != null) && (_orderTicketItem.ProductTypeItem != null) && (_orderTicketItem.ZoneDiItem != null) && (_orderTicketItem.ZoneDenItem != null))
            {
                ApDungGiaVe(DanhMucBll.GetPriceByZone(new ProductPriceZoneInput()
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    ZoneFromId = _orderTicketItem.ZoneDiItem.id,
                    ZoneToId = _orderTicketItem.ZoneDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                }));
            }
        }

        /// <summary>
        /// Line counterpart of InitOrderMoneyByGaDiDen: the fare between the origin and destination
        /// lines, looked up only when category, product type and both lines are set.
        /// </summary>
        private void InitOrderMoneyByTuyen()
        {
            if ((_orderTicketItem.CategoryItem != null) && (_orderTicketItem.ProductTypeItem != null) && (_orderTicketItem.TuyenDiItem != null) && (_orderTicketItem.TuyenDenItem != null))
            {
                // The result goes through ApDungGiaVe, like the station and zone lookups, so a
                // missing fare sets Money to 0 in the same way.
                ApDungGiaVe(DanhMucBll.GetPriceByTuyen(new ProductPriceTuyenInput()
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    TuyenFromId = _orderTicketItem.TuyenDiItem.id,
                    TuyenToId = _orderTicketItem.TuyenDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                }));
            }
        }

        /// <summary>
        /// Puts a looked-up fare (station, zone or line) on the order and step one; no fare found
        /// gives 0.
        /// </summary>
        private void ApDungGiaVe(ProductPriceOutput productPriceRes)
        {
            // Only a response with an item applies a fare. Price and Money both take item.price,
            // and ProductPriceId records the id of the price row used.
            if (productPriceRes != null && productPriceRes.item != null)
            {
                _orderTicketItem.Price = productPriceRes.item.price;
                _orderTicketItem.Money = productPriceRes.item.price;
                _orderTicketItem.ProductPriceId = productPriceRes.item.id;
                ucStepOne.txtTicketPrice.Text = productPriceRes.item.price.ToString();
                // The total is Money times SoBanIn, written with plain ToString and no grouping. A
                // price of 15000 with 2 copies shows "30000", unlike the N0 format
                // InitOrderTicketData uses.
                ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
            }
            else
            {
                // Only Money and the two text fields are set to zero; Price and ProductPriceId
                // keep whatever they held before.
                _orderTicketItem.Money = 0;
                ucStepOne.txtTicketPrice.Text = "0";
                ucStepOne.lblThanhTien.Text = "0";
            }
        }

        /// <summary>
        /// The NFC device id (hex digits, as frmThanhToanNFC gives it) as 16 bytes, cut or padded
        /// with zeros to 16.
        /// </summary>
        private List<byte> ParseDeviceIdTo16Bytes(string deviceId)
        {
            List<byte> bytes = new List<byte>();
            // Reads two hex characters per byte and stops at 16 bytes, at a trailing odd
            // character, or at once for null. "0A1B2C" gives 0A, 1B, 2C and then 13 zero bytes,
            // and "ABC" gives AB and then 15 zeros. A pair that is not hex makes Convert.ToByte
            // throw FormatException.
            for (int i = 0; deviceId != null && i + 1 < deviceId.Length && bytes.Count < 16; i += 2)
            {
                bytes.Add(Convert.ToByte(deviceId.Substring(i, 2), 16));
            }
            while (bytes.Count < 16)
            {
                bytes.Add(0);
            }
            return bytes;
        }

        /// <summary>
        /// Fills the order's station list with every known station whose id lies between the origin
        /// and destination ids. It then lays them out as a grid of 60 × 50 buttons in step one's
        /// station group.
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
            // Clear empties the existing list object itself, so any other holder of that same list
            // sees it emptied; the Where below then replaces it with a new list.
            _orderTicketItem.ListGa.Clear();
            if (currListSation != null && currListSation.Any() && _orderTicketItem.GaDiItem != null && _orderTicketItem.GaDenItem != null)
            {
                // Either direction gives the same inclusive id range. Origin 7 and destination 3
                // select ids 3 through 7, in currListSation's order.
                if (_orderTicketItem.GaDiItem.id <= _orderTicketItem.GaDenItem.id)
                {
                    _orderTicketItem.ListGa = currListSation.Where(m => m.id >= _orderTicketItem.GaDiItem.id && m.id <= _orderTicketItem.GaDenItem.id).ToList();
                }
                else
                {
                    _orderTicketItem.ListGa = currListSation.Where(m => m.id >= _orderTicketItem.GaDenItem.id && m.id <= _orderTicketItem.GaDiItem.id).ToList();
                }
            }
            // With no stations, the group's old buttons and height stay as they were, because
            // clearing happens only inside this branch.
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                int maxCols = 4;
                // The group width sets the column count. Below 333 gives 4, 334 to 1000 gives 8,
                // and anything else, including exactly 333, gives 12.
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
                // Rows are rounded up and the group is sized to fit: 10 stations at 8 columns give
                // 2 rows and a height of 2 × 50 + 2 × 20 = 140.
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
                            // Both branches equal j × 60 + 20, and i × 50 + 20 for Top, so the
                            // buttons touch each other inside a 20-pixel border.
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
        /// Builds the same station grid from zones. The stations are the origin zone's list
        /// followed by the destination zone's list, and the first and last of them become the
        /// order's origin and destination stations.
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

            // Nothing is collected unless both zones are set and the origin zone has stations.
            if (_orderTicketItem.ZoneDiItem != null && _orderTicketItem.ZoneDenItem != null && _orderTicketItem.ZoneDiItem.listStation != null && _orderTicketItem.ZoneDiItem.listStation.Any())
            {

                foreach (var v in _orderTicketItem.ZoneDiItem.listStation)
                {
                    // Ids already in the list are skipped, so a station shared by both zones
                    // appears once, where it first came. Zones [1, 2] and [2, 5] give 1, 2, 5.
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
                // GaDiItem and GaDenItem are overwritten from the list ends, 1 and 5 in that
                // example, and the station fare lookup reads those values afterwards.
                _orderTicketItem.GaDiItem = _orderTicketItem.ListGa[0];
                _orderTicketItem.GaDenItem = _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1];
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
        /// Builds the same grid from lines: the origin line's stations come first, then the
        /// destination line's, with duplicate ids dropped. The list ends become the order's origin
        /// and destination.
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

            if (_orderTicketItem.TuyenDiItem != null && _orderTicketItem.TuyenDenItem != null)
            {

                if (_orderTicketItem.TuyenDiItem != null)
                {
                    // Line id 8 adds GlobalData.ListGaTuyen2A and id 9 adds
                    // GlobalData.ListGaTuyen31. Any other id adds nothing, so two other lines
                    // leave the list empty and the grid untouched.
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
                // When both ends are on the same line, this pass finds every station already
                // present and adds none.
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
                _orderTicketItem.GaDiItem = _orderTicketItem.ListGa[0];
                _orderTicketItem.GaDenItem = _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count - 1];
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
        /// Shows the stations for the order's current price. A non-empty list is used as given.
        /// Otherwise StationBll is asked for stations from the origin at the order's category,
        /// product type, payment method and Money.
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
            // This fallback reads GaDiItem, CategoryItem and ProductTypeItem, so all three must be
            // set when lst is null or empty.
            if (lst == null || !lst.Any())
            {
                var v = StationBll.GetListGaByPrice(new ListGaPriceInput()
                {
                    StationID = _orderTicketItem.GaDiItem.id,
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod,
                    Price = _orderTicketItem.Money
                });
                // Only the tuyen2A part of the reply is used. If it is empty, lst stays as passed,
                // so ListGa becomes null or empty.
                if (v.tuyen2A != null && v.tuyen2A.Any())
                {
                    lst = v.tuyen2A;
                }
            }
            // ListGa takes the list object itself. Unlike the zone and line versions, this method
            // leaves GaDiItem and GaDenItem unchanged.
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
            // Reads the order's listStations. lastIndex > 0 needs a comma after at least one
            // character, so ",5" also gives an empty string.
            if (!string.IsNullOrEmpty(_orderTicketItem.listStations))
            {
                var lastIndex = _orderTicketItem.listStations.LastIndexOf(@",");
                if (lastIndex > 0)
                {
                    // The first id runs up to the first comma and the last id follows the last
                    // comma, so middle ids are ignored. A trailing comma, as in "3,4,", leaves the
                    // last id empty and int.Parse throws.
                    var idFirstStaion = _orderTicketItem.listStations.Substring(0, _orderTicketItem.listStations.IndexOf(@","));
                    var len = _orderTicketItem.listStations.Length - (lastIndex + 1);
                    var idLastStaion = _orderTicketItem.listStations.Substring(lastIndex + 1, len);
                    int StationId = int.Parse(idFirstStaion);
                    int StationToId = int.Parse(idLastStaion);

                    if (StationId > 0)
                    {
                        // Each id is looked up in currListSation and then in
                        // GlobalData.ListGaTuyen31, and the first match wins. An unknown first id
                        // with a known last id gives "-" followed by the last name.
                        var GaDiItem = currListSation.Concat(GlobalData.ListGaTuyen31).Where(m => m.id == StationId).FirstOrDefault();
                        if (GaDiItem != null)
                        {
                            strGaDaiHan = GaDiItem.stationName;
                        }
                    }
                    if (StationToId > 0)
                    {
                        var GaDenItem = currListSation.Concat(GlobalData.ListGaTuyen31).Where(m => m.id == StationToId).FirstOrDefault();
                        if (GaDenItem != null)
                        {
                            strGaDaiHan = strGaDaiHan + @"-" + GaDenItem.stationName;
                        }
                    }
                }
            }
            return strGaDaiHan;
        }

    }
}
