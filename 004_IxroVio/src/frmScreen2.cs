/*
 * Shows a grid of ticket cards on a second screen and counts down an expiry time in the title bar.
 * LoadTicketOrderToPrint throws away all of the form's controls and builds a scrolling panel of
 * GroupBoxes, five per row. Each card holds the ticket id with a marker, an Aztec code, the
 * validity dates and the type and price. Each call resets the count to 180 and starts timer1,
 * which the designer ticks once a second. timer1_Tick lowers _CountLimit and rewrites the title
 * until it reaches zero. TicketToAztechCode turns a base64 payload into the card's code image.
 */
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.QuayVe.reader;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace IxroVio
{
    public partial class frmScreen2 : Form
    {
        /// <summary>
        /// Seconds left before expiry. LoadTicketOrderToPrint resets it, and timer1_Tick counts it
        /// down to zero and no lower.
        /// </summary>
        private int _CountLimit = 180;
        /// <summary>
        /// Title prefix. The countdown text is appended to it.
        /// </summary>
        private string _strText = "Màn hình thông tin ";
        public frmScreen2()
        {
            try
            {
                InitializeComponent();
                this.KeyPreview = true;
                // Stretches the designer's background image to fill the form until tickets replace
                // it.
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void frmScreen2_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = _strText;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void LoadTicketOrderToPrint(List<QuayVeTicket> tickets)
        {
            // A null or empty list leaves the current screen, count and timer untouched.
            if (tickets == null || !tickets.Any())
            {
                return;
            }

            _CountLimit = 180;
            timer1.Start();

            const int itemWidth = 200; // Kích thước của mỗi Item
            const int itemHeight = 220; // Kích thước của mỗi Item
            const int lblPadding = 20; // Khoảng cách giữa các Item
            const int paddingLabel = 5; // Khoảng cách giữa các Item
            const int paddingTop = 10; // Khoảng cách giữa các Item
            const int maxItemPerRow = 5; // Số lượng Item mỗi row            

            // xóa thông tin hóa đơn đang in trước đó
            foreach (Control c in Controls.Cast<Control>().ToArray()) c.Dispose();
            // Disposing removes each old card, and Clear empties whatever is left before the new
            // panel is added.
            Controls.Clear();

            var panelTicket = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = System.Drawing.Color.White};
            if (tickets != null && tickets.Any())
            {
                // Ceiling division: 12 tickets give 12 / 5 = 2, and the remainder of 2 adds a row,
                // for 3 rows.
                int countRow = (tickets.Count() / maxItemPerRow);
                countRow = tickets.Count() % maxItemPerRow != 0 ? countRow + 1 : countRow;
                for (int row = 0; row < countRow; row++)
                {
                    // lblPadding is the vertical offset of the first row. Row 2 starts at 2 * 220
                    // + 20 = 460.
                    var top = row * itemHeight + lblPadding;

                    for (int itemPosition = 0; itemPosition < maxItemPerRow; itemPosition++)
                    {
                        int ticketIndex = row * maxItemPerRow + itemPosition;
                        // In the last row, positions past the end give no ticket. For 12 tickets,
                        // row 2 positions 2 to 4 map to indexes 12 to 14 and are skipped, and null
                        // list entries are skipped too.
                        var ticket = ticketIndex < tickets.Count() ? tickets[ticketIndex] : null;
                        if (ticket == null)
                        {
                            continue;
                        }

                        const int qrSize = 150;

                        // paddingTop serves here as the left margin, so position 4 starts at 4 *
                        // 200 + 10 = 810.
                        var left = itemPosition * itemWidth + paddingTop;

                        // Tạo một GroupBox mới cho mỗi Item
                        var item = new GroupBox
                        {
                            Size = new Size(itemWidth, itemHeight),
                            Location = new Point(left, top)
                        };

                        // Tạo và thêm dòng thông tin vào Item
                        var ticketIdLabel = new Label();
                        // The offset uses the label's default width before any text is set, so it
                        // does not depend on the length of the ticket id.
                        var leftTicketId = (item.ClientSize.Width - ticketIdLabel.Width) / 2;
                        var topTicketId = paddingTop + 10;
                        ticketIdLabel.Text = "Mã vé:" + ticket.ticketId;
                        // A positive oldTicketId adds "(B)" and wins over inOut. A positive inOut
                        // adds "(R)" only when oldTicketId is null or zero.
                        if ((ticket.oldTicketId ?? 0) > 0)
                        {
                            ticketIdLabel.Text += " (B)";
                        }
                        else if ((ticket.inOut ?? 0) > 0)
                        {
                            ticketIdLabel.Text += " (R)";
                        }
                        ticketIdLabel.AutoSize = true;
                        ticketIdLabel.Location = new Point(leftTicketId, topTicketId);
                        ticketIdLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        item.Controls.Add(ticketIdLabel);

                        var pictureBoxQRCode = new PictureBox();
                        pictureBoxQRCode.Size = new Size(qrSize, qrSize);
                        // Centered across the card, 1 * 10 + 2 * 10 = 30 pixels from its top.
                        pictureBoxQRCode.Location = new Point((item.ClientSize.Width - qrSize) / 2, 1 * paddingTop + 2 * paddingTop);
                        pictureBoxQRCode.SizeMode = PictureBoxSizeMode.Zoom;
                        pictureBoxQRCode.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        // With no payload the PictureBox stays empty, and the rest of the card is
                        // still drawn.
                        if (ticket.qrCodeArrayByte != null && ticket.qrCodeArrayByte.Any())
                        {
                            using Bitmap img = TicketToAztechCode(ticket.qrCodeArrayByte);
                            // A copy is stored because the generated bitmap is disposed when the
                            // using scope ends.
                            pictureBoxQRCode.Image = new Bitmap(img);
                            pictureBoxQRCode.Refresh();
                            pictureBoxQRCode.Update();
                        }
                       
                        item.Controls.Add(pictureBoxQRCode);
                        var lblTicketDateTime = new Label();
                        lblTicketDateTime.AutoSize = true;
                        var leftTicketDateTime = paddingLabel;
                        // Just under the code: 150 + 2 * 10 + 10 = 180.
                        var topTicketDateTime = qrSize + 2 * paddingTop + 10;
                        string strTicketDateTime;
                        //vé lượt: chỉ hiện ngày hiệu lực
                        if (ticket.productTypeId == 1)
                        {
                            // Product type 1 shows only its start date in dd/MM/yyyy form, and
                            // other types show a "from-until" range.
                            strTicketDateTime = $"{ticket.validFrom.Value.ToString("dd/MM/yyyy")}";
                        }
                        else
                        {
                            strTicketDateTime = $"{ticket.validFrom.Value.ToString("dd/MM/yyyy")}-{ticket.validUntil.Value.ToString("dd/MM/yyyy")}";
                        }
                        lblTicketDateTime.Font = new Font("Segoe UI", 8);
                        lblTicketDateTime.Text = strTicketDateTime;
                        lblTicketDateTime.Location = new Point(leftTicketDateTime, topTicketDateTime);
                        lblTicketDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        item.Controls.Add(lblTicketDateTime);

                        // Display product type money
                        var ticketMoneyLabel = new Label();
                        // N0 with vi-VN groups thousands with dots, so 50000 becomes "50.000 VNĐ".
                        // A missing amount shows "...".
                        var strMoney = ticket.money.HasValue ? $"{ticket.money.Value.ToString("N0", new CultureInfo("vi-VN"))} VNĐ" : "...";
                        ticketMoneyLabel.AutoSize = true;
                        var leftTickerMoney = paddingLabel;
                        // Another 20 pixels down, at 200, inside the 220-pixel card.
                        var topTicketMoney = topTicketDateTime + 2 * paddingTop;
                        ticketMoneyLabel.Font = new Font("Segoe UI", 8);
                        ticketMoneyLabel.Location = new Point(leftTickerMoney, topTicketMoney);
                        ticketMoneyLabel.Text = $"Loại: {ticket.productTypeName}" + "-" + strMoney;
                        ticketMoneyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        item.Controls.Add(ticketMoneyLabel);

                        panelTicket.Controls.Add(item);

                        Controls.Add(panelTicket);
                    }
                }

                // Lays out and repaints once, after every card has been added.
                panelTicket.PerformLayout();

                panelTicket.Refresh();
            }
        }

        /// <summary>
        /// Decodes the base64 text, passes the bytes through Helper.EscapeChar, and maps them one
        /// byte per character with ISO-8859-1. ZXing then draws a 150 by 150 Aztec symbol with no
        /// margin. Bad base64 throws to the caller.
        /// </summary>
        private Bitmap TicketToAztechCode(string qrCodeArrayByte)
        {
            int width = 150;

            byte[] data = Convert.FromBase64String(qrCodeArrayByte);

            var arr = new List<byte>();
            Helper.EscapeChar(data.ToList<byte>(), arr);
            // ISO-8859-1 maps each byte 0 to 255 to exactly one character, so no byte is lost in
            // the string.
            var encoding = System.Text.Encoding.GetEncoding("ISO-8859-1");
            string aztecPayload = encoding.GetString(arr.ToArray());

            BarcodeWriterPixelData bw = new BarcodeWriterPixelData();
            bw.Format = BarcodeFormat.AZTEC;
            bw.Options = new EncodingOptions
            {
                Height = width,
                Width = width,
                Margin = 0,
                PureBarcode = true,
            };
            var pix = bw.Write(aztecPayload);
            // A 32bpp row has no padding, so the writer's 4 bytes per pixel copy straight into
            // Scan0.
            var bitmap = new Bitmap(pix.Width, pix.Height, PixelFormat.Format32bppRgb);
            var bitmapData = bitmap.LockBits(new Rectangle(0, 0, pix.Width, pix.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                Marshal.Copy(pix.Pixels, 0,
                   bitmapData.Scan0, pix.Pixels.Length);
            }
            catch
            {
                // A failed copy yields null. The finally block still unlocks the bits first.
                return null;
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            return bitmap;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The count stops at zero, and the last title keeps showing 0.
            if (_CountLimit <= 0)
            {
                timer1.Stop();
                return;
            }
            // The count drops before it is shown, so the first tick after a load displays 179.
            _CountLimit--;

            this.Text = _strText + string.Format("Thời gian hết hạn trong vòng {0} giây", _CountLimit.ToString());
        }
    }
}
