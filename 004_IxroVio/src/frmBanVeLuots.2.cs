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
        /// Turns the base64 ticket payload into an Aztec code bitmap. It returns null if copying
        /// the pixels fails. Invalid base64 throws from FromBase64String before any bitmap is made.
        /// </summary>
        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            Bitmap bitmap = null;
            int barWidth = 150;
            var ticketByte = Convert.FromBase64String(qrCodeArrayByte);
            BitConverter.ToString(ticketByte);
            List<byte> listToByte = new List<byte>();
            Helper.EscapeChar(ticketByte.ToList(), listToByte);
            // ISO-8859-1 maps every byte 0–255 to exactly one char. This keeps the escaped bytes
            // one-to-one in the string the barcode writer encodes, which UTF-8 would not do.
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            string codeString = iso.GetString(listToByte.ToArray());
            // Margin 0 with PureBarcode gives only the symbol with no quiet zone or text, so the
            // PictureBox can zoom it to fill its 150x150 area.
            BarcodeWriterPixelData width = new BarcodeWriterPixelData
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
            var pixelData = width.Write(codeString);
            // Format32bppRgb matches the 4 bytes per pixel in the writer's pixel buffer, so one
            // Marshal.Copy of Pixels.Length fills the whole locked area.
            Bitmap bitMap = new Bitmap(pixelData.Width, pixelData.Height, PixelFormat.Format32bppRgb);
            var bitMapData = bitMap.LockBits(new System.Drawing.Rectangle(0, 0, pixelData.Width, pixelData.Height),
                 ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(pixelData.Pixels, 0, bitMapData.Scan0, pixelData.Pixels.Length);
            }
            catch
            {
                return bitmap;
            }
            finally
            {
                // Unlocking runs on both paths, so the bitmap is never left locked, even when the
                // null return is taken.
                bitMap.UnlockBits(bitMapData);
            }
            return bitMap;
        }
        /// <summary>
        /// Rebuilds the ticket cards for an order from the ticket service. An OrderId of zero or
        /// less returns early and leaves the panels as they were.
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
            quayVeListTicket.username = GlobalData._LoginData.data.user.userName;
            int LineWidth = 200;
            int LineHeight = 220;
            int startPoint = 20;
            int leftMargin = 5;
            int topMargin = 10;
            int lineCount = 3;
            // Payment method 1 lays out 4 cards per row in ucStepTwoTM.pListTicket. Any other
            // value lays out 3 per row in ucStepTwo.pWebView. The panel is cleared first so a
            // reload does not stack new cards over the old ones.
            if (this._orderTicketItem.PaymentMethod == 1)
            {
                lineCount = 4;
                ucStepTwoTM.pListTicket.Controls.Clear();
            }
            else
            {
                ucStepTwo.pWebView.Controls.Clear();
            }
            // The panel is already cleared at this point. If the result is not OK or holds no
            // tickets, the panel stays empty and ListTicket keeps its previous value.
            var ticketResult = QuayVeBll.ListTicketByOrderId(quayVeListTicket);
            if (ticketResult.isOK > 0 && ticketResult.tickets != null && ticketResult.tickets.Any())
            {
                int top = 0;
                ListTicket = ticketResult.tickets;
                // Rounds the row count up. For example, 7 tickets at 3 per row give 7/3 = 2 rows
                // plus 1 for the remainder, so 3 rows.
                int count = ticketResult.tickets.Count / lineCount;
                count = ticketResult.tickets.Count % lineCount != 0 ? count + 1 : count;
                for (int i = 0; i < count; i++)
                {
                    // Row i sits at i*220+20. Row 0 is at y=20 and row 1 at y=240, so each
                    // 220-high card sits directly below the one above it.
                    int yStep = i * LineHeight + startPoint;
                    top += yStep > 0 ? LineHeight : yStep;
                    for (int j = 0; j < lineCount; j++)
                    {
                        int currIndex = i * lineCount + j;
                        var ticketItem = currIndex < ticketResult.tickets.Count ? ticketResult.tickets[currIndex] : null;
                        if (ticketItem != null)
                        {
                            // Column j sits at j*200+10. With 4 per row the cards span x=10 to
                            // x=810.
                            int xStep = j * LineWidth + topMargin;
                            GroupBox gb = new GroupBox();

                            gb.Size = new System.Drawing.Size(LineWidth, LineHeight);

                            gb.Location = new System.Drawing.Point(xStep, yStep);
                            Label lableTenLoaiVe = new Label();

                            // Calculate the X position so that the Label is horizontally centered at the top of the GroupBox
                            int labelX = (gb.ClientSize.Width - lableTenLoaiVe.Width) / 2; // Centered horizontally
                            int lableSoThuTu = topMargin;
                            string lableSoThuTuText = "Mã vé: " + ticketItem.ticketId;
                            // A replacement marker (B) takes precedence over (R). A ticket with
                            // both oldTicketId > 0 and inOut > 0 shows only (B).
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
                            int imgYStep = 2 * topMargin; // Position it below the label with a 10px margin
                            // Set the size and location of the PictureBox
                            pb.Size = new System.Drawing.Size(imgWidth, imgHeight);
                            pb.Location = new System.Drawing.Point(imgXStep, imgYStep);

                            pb.SizeMode = PictureBoxSizeMode.Zoom;

                            pb.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            var str = ticketItem.qrCodeArrayByte;
                            // A ticket with no payload gets an empty PictureBox, but its card is
                            // still added.
                            if (str != null && str.Any())
                            {
                                var barCodeImg = TicketToAztechCode(str);
                                // The PictureBox gets its own copy of the generated bitmap.
                                pb.Image = new Bitmap(barCodeImg);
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
                            lableNumberHalfTicket.Text = "Loại: " + ticketItem.productTypeName; ;

                            lableNumberHalfTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableNumberHalfTicket);

                            Label lableTicketTimeValidText = new Label();
                            lableTicketTimeValidText.AutoSize = true;
                            int lableTicketTimeStepX = leftMargin;
                            // The validity line sits just under the image at 150+20 = 170. The
                            // type line is at 180 and the amount at 200.
                            int lableTicketTimeStepY = imgHeight + 2 * topMargin;

                            lableTicketTimeValidText.Font = new Font("Segoe UI", fontSize);

                            // Product type 1 shows a single date. Every other type shows a
                            // "from-until" range. validFrom must have a value, and for types other
                            // than 1 so must validUntil, or .Value throws.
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

                            // A null amount shows "..." rather than 0. vi-VN N0 groups with dots,
                            // so 15000 is shown as "15.000 VNĐ".
                            lableTicketSoLuongText.Text = "Thành tiền: " + (ticketItem.money.HasValue ? ticketItem.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...");

                            lableTicketSoLuongText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketSoLuongText);
                            // Add the GroupBox to the Form
                            if (_orderTicketItem.PaymentMethod == 1)
                            {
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
        /// Same card layout as LoadTicketOrderFromDatatabse, but it uses the given list, which
        /// becomes ListTicket. A null or empty list returns before the panels are cleared.
        /// </summary>
        public void LoadTicketOrderToPrint(List<QuayVeTicket> tickets, bool IsXuatVe = false)
        {
            if (tickets == null || !tickets.Any())
            {
                return;
            }
            int LineWidth = 200;
            int LineHeight = 220;
            int startPoint = 20;
            int leftMargin = 5;
            int topMargin = 10;
            int lineCount = 3;
            if (this._orderTicketItem.PaymentMethod == 1)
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
                int top = 0;
                ListTicket = tickets;
                int count = ListTicket.Count / lineCount;
                count = tickets.Count % lineCount != 0 ? count + 1 : count;
                for (int i = 0; i < count; i++)
                {
                    int yStep = i * LineHeight + startPoint;
                    top += yStep > 0 ? LineHeight : yStep;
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
                            // the type and 200 for the validity and the amount.
                            int imgYStep = 2 * topMargin + 10; // Position it below the label with a 10px margin
                                                               // Set the size and location of the PictureBox
                            pb.Size = new System.Drawing.Size(imgWidth, imgHeight);
                            pb.Location = new System.Drawing.Point(imgXStep, imgYStep);

                            pb.SizeMode = PictureBoxSizeMode.Zoom;

                            pb.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            var str = ticketItem.qrCodeArrayByte;
                            if (str != null && str.Any())
                            {
                                var barCodeImg = TicketToAztechCode(str);
                                pb.Image = new Bitmap(barCodeImg);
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
                            lableNumberHalfTicket.Text = "Loại: " + ticketItem.productTypeName; ;

                            lableNumberHalfTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableNumberHalfTicket);

                            Label lableTicketTimeValidText = new Label();
                            lableTicketTimeValidText.AutoSize = true;
                            int lableTicketTimeStepX = leftMargin;
                            int lableTicketTimeStepY = lableHalfTicketStepY + 2 * topMargin; // Position it below the label with a 10px margin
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
                            int lableTicketSoLuongY = lableHalfTicketStepY + 2 * topMargin;

                            lableTicketSoLuongText.Font = new Font("Segoe UI", fontSize);
                            lableTicketSoLuongText.Location = new System.Drawing.Point(lableTicketSoLuongX, lableTicketSoLuongY);
                            lableTicketSoLuongText.Text = "Thành tiền: " + (ticketItem.money.HasValue ? ticketItem.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" : "...");

                            lableTicketSoLuongText.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                            // Add the Label to the GroupBox
                            gb.Controls.Add(lableTicketSoLuongText);
                            // Add the GroupBox to the Form
                            if (_orderTicketItem.PaymentMethod == 1)
                            {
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
        /// Builds one button per passenger category, skipping categoryTypeId 3. It also builds the
        /// product-type radio buttons and sets the default selections on _orderTicketItem.
        /// </summary>
        private void InitButtonCategory(ListCatoryTypeOutput lstCatogryTypes)
        {
            this.currLstCatogryTypes = lstCatogryTypes.Items;
            ucPanelDau.grpCategoryType.Controls.Clear();
            ucPanelDau.grpProductType.Controls.Clear();
            int count = 0;
            foreach (var categoryType in lstCatogryTypes.Items.Where(m => m.categoryTypeId != 3))
            {
                var btncto = new System.Windows.Forms.Button();
                btncto.Width = buttonWidth;
                btncto.Height = buttonHeight;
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
                // The first category shown is highlighted and becomes the selected category. If
                // every item has id 3, CategoryItem keeps whatever it held before.
                if (count == 0)
                {
                    btncto.BackColor = System.Drawing.SystemColors.ActiveCaption;
                    _orderTicketItem.CategoryItem = categoryType;
                }
                btncto.Click += ButtonCatgoryType_Click!;
                ucPanelDau.grpCategoryType.Controls.Add(btncto);
                count++;
            }

            // The first product type is the default unless one with id 11 exists, in which case
            // that one is checked and selected instead.
            ListProductTypeOutput lstProductType = DanhMucBll.GetProductTypesByLoaiVe(1);
            if (lstProductType != null && lstProductType.Items != null && lstProductType.Items.Any())
            {
                _orderTicketItem.ProductTypeItem = lstProductType.Items[0];
                currLstProductTypes = lstProductType.Items;
                int xStep = 10;
                int yStep = 10;
                int intervalBetweenRadio = 20;
                int lineWidth = 10;
                // Radio buttons are placed 10 per row, with the row count rounded up. For example,
                // 12 types give 2 rows.
                int count1 = lstProductType.Items.Count / lineWidth;
                if (lstProductType.Items.Count % lineWidth != 0)
                {
                    count1 += 1;
                }
                for (int i = 0; i < count1; i++)
                {
                    // yStep builds on its previous value rather than on a fixed base. Row 0 is at
                    // 1*10+8 = 18 and row 1 at 2*18+8 = 44.
                    yStep = (i + 1) * yStep + 8;
                    xStep = 10;
                    for (int j = 0; j < lineWidth; j++)
                    {
                        int currIndex = i * lineWidth + j;
                        var productType = currIndex < lstProductType.Items.Count ? lstProductType.Items[currIndex] : null;
                        if (productType != null)
                        {
                            var radioButton = new System.Windows.Forms.RadioButton();
                            radioButton.Name = "rdProductType_" + j.ToString();
                            radioButton.AutoSize = true;
                            radioButton.Location = new System.Drawing.Point(xStep, yStep);
                            radioButton.Font = new Font(radioButton.Font.FontFamily, 8, radioButton.Font.Style);
                            radioButton.UseCompatibleTextRendering = true;
                            radioButton.Text = productType.typeName;
                            radioButton.Tag = productType;
                            radioButton.Checked = productType.id == 11;
                            Size size = TextRenderer.MeasureText(radioButton.Text, radioButton.Font);
                            _orderTicketItem.ProductTypeItem = productType.id == 11 ? productType : _orderTicketItem.ProductTypeItem;
                            radioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged)!;
                            ucPanelDau.grpProductType.Controls.Add(radioButton);
                            // Each radio advances x by its measured text width plus 20 for the
                            // glyph plus 20 of spacing.
                            int textWidth = size.Width + 20;
                            xStep += textWidth + intervalBetweenRadio;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets the order to one copy, today's date and no order id, then redraws the step-one
        /// labels from the current selections.
        /// </summary>
        private void InitOrderTicketData()
        {
            _orderTicketItem.ValidFrom = DateTime.Now;
            _orderTicketItem.ValidUtil = DateTime.Now;
            _orderTicketItem.SoBanIn = 1;
            _orderTicketItem.OrderId = 0;
            _orderTicketItem.OrderStatus = string.Empty;

            ucStepOne.txtSoBanIn.Text = _orderTicketItem.SoBanIn.ToString();
            ucStepOne.lblValidDateText.Text = _orderTicketItem.ValidFrom.Value.ToString("dd-MM-yyyy");
            ucStepOne.lblPassengerCategoryText.Text = _orderTicketItem.CategoryItem != null ? _orderTicketItem.CategoryItem.categoryTypeName : string.Empty;
            ucStepOne.lblGaDiText.Text = _orderTicketItem.GaDiItem != null ? _orderTicketItem.GaDiItem.stationName : string.Empty;
            // The label shows "from-to" station names. A non-empty ListGa replaces it with the
            // names of the first and last stations in that list.
            ucStepOne.lblGaDiText.Text += _orderTicketItem.GaDenItem != null ? "-" + _orderTicketItem.GaDenItem.stationName : string.Empty;
            var lineName = string.Empty;
            if (_orderTicketItem.ListGa != null && _orderTicketItem.ListGa.Any())
            {
                lineName = _orderTicketItem.ListGa[0].stationName + "-" + _orderTicketItem.ListGa[_orderTicketItem.ListGa.Count() - 1].stationName;
            }
            ucStepOne.lblGaDiText.Text = string.IsNullOrEmpty(lineName) ? ucStepOne.lblGaDiText.Text : lineName;
            // A null Money renders as an empty string here, while the total label below shows "0".
            ucStepOne.txtTicketPrice.Text = _orderTicketItem.Money.ToString();
            ucStepOne.lblThanhTien.Text = _orderTicketItem.Money.HasValue ? _orderTicketItem.Money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) : "0";
        }
        /// <summary>
        /// Looks up the fare only when category, product type and both stations are set. Otherwise
        /// the price fields are left unchanged.
        /// </summary>
        private void InitOrderMoneyByGaDiDen()
        {
            if ((_orderTicketItem.CategoryItem != null) && (_orderTicketItem.ProductTypeItem != null) && (_orderTicketItem.GaDiItem != null) && (_orderTicketItem.GaDenItem != null))
            {
                var productPriceRes = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput()
                {
                    CategoryType = _orderTicketItem.CategoryItem.categoryTypeId,
                    ProductType = _orderTicketItem.ProductTypeItem.id,
                    StationFromId = _orderTicketItem.GaDiItem.id,
                    StationToId = _orderTicketItem.GaDenItem.id,
                    LoaiBangGia = _orderTicketItem.PaymentMethod
                });
                if (productPriceRes != null && productPriceRes.item != null)
                {
                    _orderTicketItem.Price = productPriceRes.item.price;
                    _orderTicketItem.Money = productPriceRes.item.price;
                    _orderTicketItem.ProductPriceId = productPriceRes.item.id;
                    ucStepOne.txtTicketPrice.Text = productPriceRes.item.price.ToString();
                    // The total is the unit price times the copy count. For example, 15000 × 2
                    // gives "30000", shown without the vi-VN grouping used elsewhere.
                    ucStepOne.lblThanhTien.Text = (_orderTicketItem.Money * _orderTicketItem.SoBanIn).ToString();
                }
                else
                {
                    // When no price is found, Money is set to 0, but Price and ProductPriceId keep
                    // their earlier values.
                    _orderTicketItem.Money = 0;
                    ucStepOne.txtTicketPrice.Text = "0";
                    ucStepOne.lblThanhTien.Text = "0";
                }
            }
        }
    }
}
