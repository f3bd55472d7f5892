/*
 * Hosts a ucPrintCCCD control whose txtQRContent box receives the text a card reader types, turns
 * the '|'-separated record into a QR code and prints it on the configured printer. Load builds the
 * control and wires its Enter key and two buttons to handlers here. Enter or the print button
 * leads to print(), which reads the box, shows the QR and its content, checks the printer with
 * GetPrinterName and prints through QRCodeLabelPrinter. before_qrContent and lastScanTime are
 * shared by the Enter handler and print(), and keep a repeated scan or a burst of scans from
 * printing twice.
 */
using QRCoder;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmPrintCCCD : Form
    {
        /// <summary>
        /// Created in the Load handler; every handler below dereferences it, so they rely on Load
        /// having run first.
        /// </summary>
        private ucPrintCCCD ucPrint = null;
        /// <summary>
        /// Trimmed text of the last record print() worked on; isDupliate compares against it, and
        /// the re-enter button empties it.
        /// </summary>
        string before_qrContent = string.Empty;
        /// <summary>
        /// Starts one minute back so the first Enter is never inside the 5000 ms window, since
        /// 60000 ms elapsed is more than 5000.
        /// </summary>
        private DateTime lastScanTime = DateTime.Now.AddMinutes(-1);
        /// <summary>
        /// Window, in milliseconds, after an accepted scan during which further Enter presses are
        /// discarded.
        /// </summary>
        int ScanMiliSecond = 5000;

        public frmPrintCCCD()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        private void frmPrintCCCD_Load(object sender, EventArgs e)
        {
            try
            {
                // The panel is emptied before the control is added, so loading again leaves a
                // single ucPrintCCCD in it.
                this.pPrint.Controls.Clear();
                ucPrint = new ucPrintCCCD(this);
                ucPrint.Dock = DockStyle.Fill;
                // These three subscriptions are what connect the user control's input box and
                // buttons to the logic in this form.
                ucPrint.txtQRContent.KeyDown += txtQRContent_KeyDown;
                ucPrint.btnPrintCCCD.Click += btnPrintCCCD_Click;
                ucPrint.btnNhapLai.Click += btnNhapLai_Click;
                ucPrint.BringToFront();
                this.pPrint.Controls.Add(ucPrint);
                // Leaves both boxes empty, no image shown and the caret in the input box, ready
                // for the reader to type.
                readyForInput();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Chuẩn bị sẵn sàng cho scan nhập liệu
        /// </summary>
        private void readyForInput()
        {
            ucPrint.txtQRContent.Text = string.Empty;
            ucPrint.txtContent.Text = string.Empty;
            // The old bitmap is disposed before the reference is dropped, so its GDI resources are
            // released now rather than at finalization.
            ucPrint.picQRCode.Image?.Dispose();
            ucPrint.picQRCode.Image = null;
            ucPrint.txtQRContent.Focus();
        }

        /// <summary>
        /// Kiểm tra cccd đã vừa được quét hay chưa
        /// </summary>
        /// <param name="qrContent"></param>
        /// <returns></returns>
        private bool isDupliate(string qrContent)
        {
            // Plain string equality; empty input matches only when before_qrContent is also empty.
            return (qrContent == before_qrContent);
        }

        /// <summary>
        /// Lấy tên máy in
        /// </summary>
        /// <returns>
        /// Trả về tên máy in hoặc rỗng
        /// </returns>
        private string GetPrinterName()
        {
            string printerName = GlobalData._setting.PrinterName;

            // A missing setting shows a warning and gives the empty string that print() treats as
            // "do not print".
            if (string.IsNullOrEmpty(printerName))
            {
                MessageBox.Show("Không có máy in được cấu hình trong appSettings.", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;
            }

            bool isPrinterInstalled = false;
            // Names are compared case-insensitively, so a setting that differs from the installed
            // name only by letter case still matches, and the configured spelling is returned.
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (printer.Equals(printerName, StringComparison.OrdinalIgnoreCase))
                {
                    isPrinterInstalled = true;
                    return printerName;
                }
            }

            if (!isPrinterInstalled)
            {
                MessageBox.Show($"Máy in '{printerName}' không tồn tại trong hệ thống.", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;
            }
            return printerName;
        }

        /// <summary>
        /// In thu phí
        /// </summary>
        private void print()
        {
            string printerName = string.Empty;
            string qrCodeContent = "";

            QRCode qrCode = null;

            #region tạo qr code
            try
            {
                // Strips only trailing whitespace and no-break spaces (U+00A0), such as a newline
                // the reader appends; leading and inner spaces stay. The value is stored before
                // any parsing, so a record that fails below still counts as the last one.
                before_qrContent = Regex.Replace(ucPrint.txtQRContent.Text, @"[\s\u00A0]+$", "");

                string[] lstContent = before_qrContent.Split('|');

                // Joins fields 0, 3 and 6 with no separator, e.g. "A|b|c|D|e|f|G" gives "ADG". A
                // record with fewer than seven fields throws here, and the catch below reports a
                // format error.
                qrCodeContent = lstContent[0] + lstContent[3] + lstContent[6];

                using QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrCodeGenerator.CreateQrCode(qrCodeContent, QRCodeGenerator.ECCLevel.Q);
                qrCode = new QRCode(qrCodeData);
                // 5 is the pixel size of each QR module in the rendered bitmap.
                Bitmap qrCodeImage = qrCode.GetGraphic(5);
                ucPrint.picQRCode.Image?.Dispose();
                ucPrint.picQRCode.Image = qrCodeImage;
                ucPrint.txtContent.Text = qrCodeContent;
            }
            catch (Exception)
            {
                MessageBox.Show("Dữ liệu CCCD không đúng định dạng.", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Resets the form so the bad text does not stay in the box for another attempt.
                readyForInput();
                return;
            }
            #endregion

            #region lấy tên máy in

            try
            {
                printerName = GetPrinterName();
                // GetPrinterName has already warned when it gives no printer; nothing is printed.
                if (string.IsNullOrEmpty(printerName)) return;
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion

            #region in
            try
            {
                QRCodeLabelPrinter qRCodeLabelPrinter = new QRCodeLabelPrinter(qrCode, printerName);
                qRCodeLabelPrinter.Print();
                // The input is reset only after a successful print; on failure the text and QR
                // stay on screen, so the print button can retry.
                readyForInput();
            }
            catch (Exception excep)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + excep.Message);
                MessageBox.Show("Lỗi khi lấy tên máy in:" + excep.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// Sự kiện nhấn nút in CCCD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrintCCCD_Click(object sender, EventArgs e)
        {
            try
            {
                // Whitespace-only text counts as empty, so nothing is parsed.
                if (ucPrint.txtQRContent.Text.Trim().Length > 0)
                {
                    print();
                }
                else
                {
                    MessageBox.Show("Vui lòng đặt CCCD vào đầu đọc trước khi in.", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ucPrint.txtQRContent.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Nhập lại CCCD để in
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNhapLai_Click(object sender, EventArgs e)
        {
            try
            {
                ucPrint.txtQRContent.Focus();
                // Emptying before_qrContent lets the same card print again; lastScanTime is not
                // touched, so the 5000 ms window still applies.
                before_qrContent = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Xử lý đầu đọc scan nhập tự động trên textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtQRContent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Không in 2 lần một loạt đều một cccd vì đầu đọc sẽ lặp scan thì dẫn đến 2 lần scan gửi dữ liệu
                // Yêu cầu: tần suất thực hiện giao dịch giữa 2 cccd nhỏ hơn 5s thì bỏ qua không in (ngăn chặn lỗi loi cccd đọc liên tiếp giống nhau trên nhiều dong máy)
                var currentScanTime = DateTime.Now;
                // Example: with an accepted scan at t = 0 s, an Enter at t = 3 s gives 3000 < 5000
                // and the text is thrown away; at t = 6 s it goes on.
                if ((currentScanTime - lastScanTime).TotalMilliseconds < ScanMiliSecond)
                {
                    ucPrint.txtQRContent.Text = string.Empty;
                    ucPrint.txtQRContent.Focus();
                    return;
                }

                ucPrint.btnPrintCCCD.Focus();

                // Same trimming as print(), so the comparison uses the form that print() stores.
                string strQrContent = Regex.Replace(ucPrint.txtQRContent.Text, @"[\s\u00A0]+$", "");

                // lastScanTime moves only when a print is attempted, so rejected duplicates don't
                // extend the window.
                if (isDupliate(strQrContent) == false)
                {
                    lastScanTime = currentScanTime;
                    // print() reads txtQRContent itself, so the box must still hold the text here;
                    // it is cleared only after print() returns.
                    print();
                }

                ucPrint.txtQRContent.Text = string.Empty;
                ucPrint.txtQRContent.Focus();
            }
        }
    }
}
