/*
 * Reads a keyboard-style card reader through Windows Raw Input, builds a QR code from fields of
 * the scanned '|'-separated record, shows it and prints a label. Raw keyboard input is registered
 * when the handle is created and again one second after a device arrives or leaves. WndProc hands
 * each WM_INPUT to ProcessRawInput, which collects key-down characters in buffer until Enter
 * passes the text to HandleInput. HandleInput applies the 5000 ms window and runs print or print2
 * on a worker thread, chosen by cccdPrintMode, and those reach controls only through Invoke. print
 * uses QRCodeLabelPrinter; print2 sends TSPL commands directly.
 */
using QRCoder;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmPrintCCCD2 : Form
    {
        /// <summary>
        /// Last record handed to print or print2; it is written on the worker thread and read on
        /// the UI thread by isDupliate.
        /// </summary>
        string before_qrContent = string.Empty;
        /// <summary>
        /// Starts one minute back so the first scan is never inside the 5000 ms window.
        /// </summary>
        private DateTime lastScanTime = DateTime.Now.AddMinutes(-1);
        /// <summary>
        /// Milliseconds after an accepted scan during which HandleInput drops further scans.
        /// </summary>
        int ScanMiliSecond = 5000;

        public frmPrintCCCD2()
        {
            try
            {
                InitializeComponent();
                // Makes the form see key events before its controls do.
                this.KeyPreview = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }


        private void frmPrintCCCD2_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing setting and a printer absent from the installed list give different
                // warnings; in both cases the form stays open and raw input still arrives.
                string printerName = GlobalData._setting.PrinterName;
                if (string.IsNullOrEmpty(printerName))
                {
                    MessageBox.Show("Bạn chưa cài đặt máy in ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (string.IsNullOrEmpty(GetPrinterName()))
                {
                    // GetPrinterName has already written its own message into lblContent; this
                    // dialog comes in addition to it.
                    MessageBox.Show($"Máy in {printerName} chưa được cài đặt", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        // Khai báo các hằng số
        const int RIDEV_INPUTSINK = 0x00000100;
        /// <summary>
        /// Command value for GetRawInputData that asks for the whole RAWINPUT record rather than
        /// only its header.
        /// </summary>
        const int RID_INPUT = 0x10000003;
        /// <summary>
        /// Header type value marking keyboard input; records of other device types are ignored.
        /// </summary>
        const int RIM_TYPEKEYBOARD = 1;
        const int WM_INPUT = 0x00FF;
        /// <summary>
        /// WM_DEVICECHANGE with either of the two event codes below starts the delayed
        /// re-registration in WndProc.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Holds the one pending re-registration timer, so a new device event can cancel it.
        /// </summary>
        private System.Threading.Timer reRegTimer;

        /// <summary>
        /// Characters collected from key-downs since the last Enter; ProcessRawInput fills and
        /// empties it on the UI thread, and print and print2 also clear it after a failure.
        /// </summary>
        private StringBuilder buffer = new StringBuilder();
        // P/Invoke để gọi hàm RegisterRawInputDevices
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        /// <summary>
        /// Called twice per message: first to learn the size, then to copy the data.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        [DllImport("user32.dll")]
        private static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// Turns a virtual key plus the keyboard state into the Unicode text that key would type.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

        // Cấu trúc RAWINPUTDEVICE để đăng ký sự kiện
        private struct RAWINPUTDEVICE
        {
            /// <summary>
            /// Field order and types follow the Win32 RAWINPUTDEVICE layout, which
            /// RegisterRawInputDevices reads by position.
            /// </summary>
            public ushort usUsagePage;
            public ushort usUsage;
            public int dwFlags;
            public IntPtr hwndTarget;
        }

        // Cấu trúc cho dữ liệu đầu vào
        private struct RAWINPUTHEADER
        {
            /// <summary>
            /// Follows the Win32 RAWINPUTHEADER layout; dwType tells which kind of data follows.
            /// </summary>
            public int dwType;
            public int dwSize;
            public IntPtr hDevice;
            public IntPtr wParam;
        }

        // Cấu trúc cho dữ liệu đầu vào bàn phím
        private struct RAWKEYBOARD
        {
            /// <summary>
            /// Field order follows Win32 RAWKEYBOARD; only VKey and Message are read.
            /// </summary>
            public ushort MakeCode;
            public ushort Flags;
            public ushort Reserved;
            public ushort VKey;
            public uint Message;
            public uint ExtraInformation;
        }

        // Cấu trúc cho dữ liệu đầu vào
        [StructLayout(LayoutKind.Explicit)]
        private struct RAWINPUTDATA
        {
            /// <summary>
            /// Only the keyboard member of the Win32 union is declared, which is enough because
            /// only keyboard records are read.
            /// </summary>
            [FieldOffset(0)]
            public RAWKEYBOARD keyboard; // Bàn phím
        }

        // Cấu trúc đầu vào hoàn chỉnh
        private struct RAWINPUT
        {
            /// <summary>
            /// Header followed by data, in the order GetRawInputData writes them into the buffer.
            /// </summary>
            public RAWINPUTHEADER header;
            public RAWINPUTDATA data;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call comes first so the handle exists; hwndTarget then sends WM_INPUT for
            // keyboards to this window.
            base.OnHandleCreated(e);

            // Khai báo thiết bị đầu vào RAW
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[1];
            rid[0].usUsagePage = 0x01;  // HID Generic Desktop
            rid[0].usUsage = 0x06;      // Keyboard
            rid[0].dwFlags = 0;        // Chỉ chạy khi cửa sổ này đang focus
            rid[0].hwndTarget = this.Handle;

            // Đăng ký bàn phím
            if (!RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE))))
            {
                // Failure is only reported; the form keeps running, but no WM_INPUT, and so no
                // scan, reaches it.
                MessageBox.Show("Đăng ký RawInput thất bại!");
            }
        }

        /// <summary>
        /// Same registration as in OnHandleCreated; the timer calls it right after
        /// UnregisterRawInput.
        /// </summary>
        private void RegisterRawInput()
        {
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[1];
            rid[0].usUsagePage = 0x01;  // HID Generic Desktop
            rid[0].usUsage = 0x06;      // Keyboard
            rid[0].dwFlags = 0;        // Chỉ chạy khi cửa sổ này đang focus
            rid[0].hwndTarget = this.Handle;

            // Đăng ký bàn phím
            var result = RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(rid[0]));
            if (!result)
            {
                MessageBox.Show("Đăng ký RawInput thiết bị thất bại!");
            }
        }

        /// <summary>
        /// Removal uses RIDEV_REMOVE with a zero target, as the API requires when removing; the
        /// timer runs this before registering again.
        /// </summary>
        private void UnregisterRawInput()
        {
            // Hủy đăng ký RawInput
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[1];
            rid[0].usUsagePage = 0x01;  // HID Generic Desktop
            rid[0].usUsage = 0x06;      // Keyboard
            rid[0].dwFlags = 0x00000001;        // RIDEV_REMOVE (flag to unregister)
            rid[0].hwndTarget = IntPtr.Zero;
            RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(rid[0]));
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                int eventType = m.WParam.ToInt32();
                // Either event restarts the countdown: disposing the old timer means a burst of
                // events leads to a single re-registration one second after the last.
                if (eventType == DBT_DEVICEARRIVAL || eventType == DBT_DEVICEREMOVECOMPLETE)
                {
                    // Hủy timer cũ nếu có
                    reRegTimer?.Dispose();

                    // Tạo timer mới, sau 1 giây (1000ms) thì gọi Re-register RawInput
                    reRegTimer = new System.Threading.Timer(_ =>
                    {
                        try
                        {
                            // The timer fires on a thread-pool thread, so the work is posted to
                            // the UI thread; any exception, such as one from a handle already
                            // gone, is swallowed.
                            this.BeginInvoke(new Action(() =>
                            {
                                UnregisterRawInput();
                                RegisterRawInput();
                            }));
                        }
                        catch { }
                    }, null, 1000, Timeout.Infinite);
                }
            }
            else if (m.Msg == WM_INPUT)
            {
                // LParam carries the raw input handle for this message.
                ProcessRawInput(m.LParam);
            }

            // Every message, WM_INPUT included, still goes to the base procedure for default
            // handling.
            base.WndProc(ref m);
        }

        private void ProcessRawInput(IntPtr hRawInput)
        {
            uint dwSize = 0;

            // With a null buffer this call only writes the needed byte count into dwSize.
            GetRawInputData(hRawInput, RID_INPUT, IntPtr.Zero, ref dwSize, (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER)));

            // Unmanaged memory of exactly that size; the finally block frees it on every path.
            IntPtr rawBuffer = Marshal.AllocHGlobal((int)dwSize); // Bộ nhớ để chứa dữ liệu RawInput
            try
            {

                // Data is used only when the bytes copied equal the size reported by the first
                // call.
                if (GetRawInputData(hRawInput, RID_INPUT, rawBuffer, ref dwSize, (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))) == dwSize)
                {
                    RAWINPUT raw = (RAWINPUT)Marshal.PtrToStructure(rawBuffer, typeof(RAWINPUT));

                    if (raw.header.dwType == RIM_TYPEKEYBOARD)
                    {
                        ushort vKey = raw.data.keyboard.VKey;
                        // Only key-down records are used, so each press yields one character and
                        // key-ups are ignored.
                        if (raw.data.keyboard.Message == 0x0100) // WM_KEYDOWN
                        {
                            char c = ConvertVirtualKeyToChar(vKey);

                            switch (c)
                            {
                                // Keys with no character, such as Shift, add nothing.
                                case '\0':
                                    break;
                                // Enter closes a scan: the collected text goes to HandleInput and
                                // the buffer starts over; the Enter itself is never stored.
                                case '\r':
                                case '\n':
                                    // Bỏ qua ký tự Enter nếu có
                                    HandleInput(buffer.ToString());
                                    buffer.Clear();
                                    break;
                                default:
                                    buffer.Append(c);
                                    break;
                            }
                        }

                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(rawBuffer); 
            }
        }

        private char ConvertVirtualKeyToChar(ushort vKey)
        {
            // One entry per virtual key, as GetKeyboardState fills it; the current Shift state is
            // what makes scanned capitals and symbols come out right.
            byte[] keyboardState = new byte[256];

            // Without the keyboard state no character can be computed, so the key counts as none.
            if (!GetKeyboardState(keyboardState)) {
                return '\0'; 
            }

            // Chuyển Virtual Key thành mã scan phần cứng
            uint scanCode = MapVirtualKey(vKey, 0);

            // Sử dụng ToUnicode để lấy ký tự Unicode
            StringBuilder sb = new StringBuilder(2);
            // Map type 0 above turns the virtual key into a scan code. A positive count means
            // characters were written, and only the first is returned; zero (no character) and
            // negative (dead key) fall through to '\0'.
            if (ToUnicode(vKey, scanCode, keyboardState, sb, sb.Capacity, 0) > 0)
            {
                return sb[0];
            }

            return '\0'; // Không xử lý được
        }

        private void HandleInput(string data)
        {
            // A bare Enter or whitespace-only text is ignored and leaves lastScanTime alone.
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }

            // Không in 2 lần một loạt đều một cccd vì đầu đọc sẽ lặp scan thì dẫn đến 2 lần scan gửi dữ liệu
            // Yêu cầu: tần suất thực hiện giao dịch giữa 2 cccd nhỏ hơn 5s thì bỏ qua không in (ngăn chặn lỗi loi cccd đọc liên tiếp giống nhau trên nhiều dong máy)
            var currentScanTime = DateTime.Now;
            // Example: with an accepted scan at t = 0 s, a scan at t = 2 s gives 2000 < 5000, so
            // it is dropped along with the buffer.
            if ((currentScanTime - lastScanTime).TotalMilliseconds < ScanMiliSecond)
            {
                buffer.Clear();
                return;
            }

            string strQrContent = buffer.ToString();
            before_qrContent = string.Empty;
            // Trailing whitespace and no-break spaces are stripped only for the comparison; the
            // untrimmed text is what gets printed.
            string processedString = Regex.Replace(strQrContent, @"[\s\u00A0]+$", "");

            if (isDupliate(processedString) == false)
            {
                // lastScanTime moves when printing starts, not when it ends, so the window counts
                // from acceptance.
                lastScanTime = currentScanTime;
                // Printing runs on a thread-pool thread so the UI thread keeps handling raw input;
                // this is why the print methods reach controls through Invoke.
                Task.Run(() =>
                {
                    // A null or 0 mode selects print; any other value selects print2.
                    if (GlobalData._setting.cccdPrintMode == null || GlobalData._setting.cccdPrintMode == 0)
                        print(strQrContent);
                    else
                        print2(strQrContent);
                });
                
            }
        }


        /// <summary>
        /// Kiểm tra cccd đã vừa được quét hay chưa
        /// </summary>
        /// <param name="qrContent"></param>
        /// <returns></returns>
        private bool isDupliate(string qrContent)
        {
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
            // Set directly here; the load handler calls this method on the UI thread.
            lblContent.Text = string.Empty;
            string printerName = GlobalData._setting.PrinterName;

            if (string.IsNullOrEmpty(printerName))
            {
                // The label is updated through Invoke only while the form has a live handle and is
                // not disposed.
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = "Không có máy in được cấu hình trong appSettings.";
                    }));
                }

                return string.Empty;
            }

            bool isPrinterInstalled = false;
            // Case-insensitive match against installed printers; the configured spelling is
            // returned.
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
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = $"Máy in '{printerName}' không tồn tại trong hệ thống.";
                    }));
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// In thu phí
        /// </summary>
        private void print(string strContentQR)
        {
            // Every control update in this method is guarded this way, so once the form is closed
            // or disposed they are skipped.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new Action(() =>
                {
                    lblContent.Text = string.Empty;
                }));
            }
            string printerName = "";
            string qrCodeContent = "";

            QRCode qrCode = null;

            #region tạo qr code
            try
            {
                // Stored before parsing, so a record that fails below still becomes the one
                // isDupliate compares with.
                before_qrContent = strContentQR;
                string[] lstContent = before_qrContent.Split('|');

                // The concatenation below reads fields 0, 3 and 6 of the '|'-separated record, so
                // a record with fewer than seven fields is dropped here.
                if (lstContent == null || lstContent.Count() < 7)
                {
                    return;
                }
                // Joins fields 0, 3 and 6 without separators, e.g. "A|b|c|D|e|f|G" gives "ADG".
                qrCodeContent = lstContent[0] + lstContent[3] + lstContent[6];

                using QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrCodeGenerator.CreateQrCode(qrCodeContent, QRCodeGenerator.ECCLevel.Q);
                qrCode = new QRCode(qrCodeData);
                
                // Hiển thị QR và nội dung lên form
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    // Invoke waits for the UI thread, so the preview is shown before printing
                    // starts; the bitmap uses 5 px per module and Zoom scales it to the box.
                    this.Invoke(new Action(() => {
                        Bitmap qrCodeImage = qrCode.GetGraphic(5);
                        picQRCode.SizeMode = PictureBoxSizeMode.Zoom;
                        // The old image is disposed so its GDI resources are freed before the new
                        // one is set.
                        picQRCode.Image?.Dispose();
                        picQRCode.Image = qrCodeImage;
                        picQRCode.Refresh();
                        lblContent.Text = qrCodeContent;
                    }));
                }
            }
            catch (Exception)
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = "Dữ liệu CCCD không đúng định dạng.";
                    }));
                }
                // The collected-character buffer is also emptied when the record cannot be turned
                // into a QR code.
                buffer.Clear();
                return;
            }
            #endregion

            #region lấy tên máy in

            try
            {
                // The name is taken as configured, without looking it up among installed printers.
                printerName = GlobalData._setting.PrinterName;
            }
            catch (Exception ex)
            {
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + ex.Message);
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = "Lỗi khi lấy tên máy in:" + ex.Message;
                    }));
                }
                return;
            }
            #endregion

            #region in
            try
            {
                // The QRCode object built above is what gets printed, so the label matches the
                // code on screen.
                QRCodeLabelPrinter qRCodeLabelPrinter = new QRCodeLabelPrinter(qrCode, printerName);
                qRCodeLabelPrinter.Print();
            }
            catch (Exception excep)
            {
                // Failures are logged and shown in the label, so no dialog blocks the worker
                // thread.
                GlobalData._log.Error("Lỗi khi lấy tên máy in: " + excep.Message);
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = "Lỗi khi lấy tên máy in:" + excep.Message;
                    }));
                }
            }
            #endregion
        }

        private void print2(string strContentQR)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new Action(() =>
                {
                    lblContent.Text = string.Empty;
                }));
            }
            string qrCodeContent = "";

            QRCode qrCode = null;

            #region tạo qr code và in
            try
            {
                // Stores, checks and joins the record's fields the same way print does.
                before_qrContent = strContentQR;
                string[] lstContent = before_qrContent.Split('|');

                if (lstContent == null || lstContent.Count() < 7)
                {
                    return;
                }
                qrCodeContent = lstContent[0] + lstContent[3] + lstContent[6];

                using QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrCodeGenerator.CreateQrCode(qrCodeContent, QRCodeGenerator.ECCLevel.Q);
                qrCode = new QRCode(qrCodeData);

                // Hiển thị QR và nội dung lên form
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    // Same on-screen preview as print; it comes before any label setting is read,
                    // so a bad setting still leaves the preview shown.
                    this.Invoke(new Action(() => {
                        Bitmap qrCodeImage = qrCode.GetGraphic(5);
                        picQRCode.SizeMode = PictureBoxSizeMode.Zoom;
                        picQRCode.Image?.Dispose();
                        picQRCode.Image = qrCodeImage;
                        picQRCode.Refresh();
                        lblContent.Text = qrCodeContent;
                    }));
                }

                // The three label sizes are in millimetres and read through .Value; an exception
                // here lands in the catch below, which logs it and shows the format message.
                string printerName = GlobalData._setting.PrinterName;
                int siteWidth = GlobalData._setting.siteWidth.Value;
                int siteHeight = GlobalData._setting.siteHeight.Value;
                int sizeOfQR = GlobalData._setting.sizeOfQR.Value;

                // Integer division, so 203 / 25 becomes 8, not 8.12; every millimetre value
                // converts at 8 dots per mm.
                int dotsPerMm = 203 / 25; // 8 px/mm
                // Number of rows in the module matrix, used as the code's width in modules.
                int moduleCount = qrCodeData.ModuleMatrix.Count;
                int totalQR = sizeOfQR * dotsPerMm;
                int lableW = siteWidth * dotsPerMm;
                int lableH = siteHeight * dotsPerMm;
                // Module width in dots that fits the requested size; e.g. sizeOfQR 20 gives
                // totalQR 160, and with 29 modules 160 / 29 = 5.
                int mWidthB = totalQR / moduleCount;
                if (mWidthB < 1) mWidthB = 1;
                // After these checks the width is always 5 or 6: 160 / 33 = 4 becomes 5 and 160 /
                // 21 = 7 becomes 6, so the printed code can come out smaller or larger than
                // sizeOfQR.
                if (mWidthB <= 4) mWidthB = 5;
                if (mWidthB > 6) mWidthB = 6;
                // Printed side length of the code in dots, used below to centre it.
                int QRWidthOut = mWidthB * moduleCount;
                // This centres the printed QR across the label width and down its height. With
                // lableW 320 and QRWidthOut 5 × 29 = 145, the X start is (320 − 145) / 2 = 87.
                int QRStartX = (lableW - QRWidthOut) / 2;
                int QRStartY = (lableH - QRWidthOut) / 2; 
                // This shifts each start by (2 × 8) − 3 = 13 dots, so the example X start becomes
                // 100.
                int startOffset = (2 * dotsPerMm) - 3;
                QRStartX = QRStartX + startOffset;
                QRStartY = QRStartY + startOffset;

                // TSPL job: label size and a 2 mm gap, print density and speed, origin and
                // direction, CLS to clear the image buffer, then a QR code at the computed
                // position with error level L, cell width mWidthB, automatic mode and no rotation,
                // and PRINT 1 for one copy.
                string tsplCommands =
                    $"SIZE {siteWidth} mm,{siteHeight} mm\r\n" +
                    "GAP 2 mm,0 mm\r\n" +
                    "DENSITY 10\r\n" +
                    "SPEED 4\r\n" +
                    "REFERENCE 0,0\r\n" +
                    "DIRECTION 1\r\n" +
                    "CLS\r\n" +
                    $"QRCODE {QRStartX},{QRStartY},L,{mWidthB},A,0,\"{qrCodeContent}\"\r\n" +
                    "PRINT 1\r\n";
                // The command text goes to the printer as raw data.
                QRCodeRawPrinterHelper.SendStringToPrinter(printerName, tsplCommands);
            }
            catch (Exception excep)
            {
                GlobalData._log.Error(excep);
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblContent.Text = "Lỗi định dạng CCCD";
                    }));
                }
                // Same buffer reset as on print's failure path.
                buffer.Clear();
            }
            #endregion
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returning true reports every key that reaches command-key processing as handled, so keys
        /// such as Enter, Tab or Esc take no action on the form's controls; scans still arrive
        /// through WM_INPUT in WndProc.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return true;
        }
    }
}
