/*
 * Sends real print jobs to the CUPS queue "PDF" and checks what lands there. A test reads the
 * highest job number before it acts and expects fixed offsets from it afterwards. It then waits
 * for that job's PDF, pulls out its images with pdfimages and decodes each one with ZXing. Ticket
 * printing uses codes from tickets the test back end issues. The CCCD screens and the key filter
 * are all fed the same scanned card and must print one QR code holding its number, birth date and
 * issue date.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using IxroVio.reader;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.QuayVe.reader;
using Xunit;
using static IxroVio.Tests.TestForms;
using ZXing;
using ZXing.Common;

namespace IxroVio.Tests
{
    /// <summary>
    /// Printing (issue 6) and the CCCD label screens (issue 13) on the cups-pdf queue "PDF"
    /// (stubs/cups/start-cups.sh): each print is a CUPS job whose PDF is read back and its code decoded.
    /// </summary>
    public class PrintTests
    {
        // A scanned ID card as the scanner types it: fields 0 (number), 3 (birth date), 6 (issue date).
        const string Card = "079300001234|123456789|NGUYEN VAN A|01011990|Nam|HA NOI|01012021";
        /// <summary>
        /// The text a CCCD label must carry: fields 0, 3 and 6 of Card, joined with no separator.
        /// </summary>
        const string CardQR = "079300001234" + "01011990" + "01012021";

        /// <summary>
        /// Runs once before any test in this class and points both printer settings at the "PDF"
        /// queue, so every print here becomes a job that lpstat and the PDF folders can see.
        /// </summary>
        static PrintTests()
        {
            var s = GlobalData._setting;
            s.PrinterName = s.TicketPrinterName = "PDF";
            s.TicketWidth = 400; s.TicketHeight = 300; s.siteWidth = 10; s.siteHeight = 10; s.sizeOfQR = 200;
        }

        [Fact]
        public void IssuedTicketsPrintOnePageEachThroughQRPrinter()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            // A shift must be open for banve01; its id goes with the sale as CaBanVe.
            int shift = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve01", createdBy = "banve01", id = 0, lyDo = "" }).Item.id;
            // With soBanIn = 2 the order yields two tickets, as asserted below; isOK.Value is used
            // as the order id.
            long orderId = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput
            {
                categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 7, listStations = "3,4,5,6,7",
                paymentMethod = 1, amountPaid = 12000, price = 12000, soBanIn = 2, nguoiThanhToan = "banve01",
                validFrom = DateTime.Today, validUntil = DateTime.Today.AddDays(1).AddSeconds(-1), Quay_Number = "Q01", CaBanVe = shift,
            }).isOK.Value;
            var tickets = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).tickets;
            // As the sale screens' print2: escaped bytes, one char each (ISO-8859-1).
            var codes = tickets.Select(t =>
            {
                var escaped = new List<byte>();
                Helper.EscapeChar(Convert.FromBase64String(t.qrCodeArrayByte).ToList(), escaped);
                // ISO-8859-1 maps each byte 0..255 to exactly one char, so the escaped bytes pass
                // through a string with none lost or merged.
                return Encoding.GetEncoding("ISO-8859-1").GetString(escaped.ToArray());
            }).ToList();
            Assert.Equal(2, codes.Count);

            GlobalData._QRPrinter = new QRAztechPrinter(string.Empty, GlobalData._setting.PrinterName);
            // Read right before printing, so job + 1 must be this print.
            int job = LastJob();
            GlobalData._QRPrinter.PrintTickets(codes);
            // Both codes must go into a single job. Its PDF holds one image per page, and they are
            // decoded and compared in page order.
            Assert.Equal(job + 1, LastJob());
            Assert.Equal(codes, Decode(Pdf(job + 1), BarcodeFormat.AZTEC));
        }

        [Fact]
        public void UnknownPrinterFailsAsPrintingReportsIt()
        {
            // An unknown printer name shows up only when Print runs, as an InvalidPrinterException
            // that names the printer. The raw string sender must also fail for that name, with any
            // exception type.
            var error = Assert.Throws<InvalidPrinterException>(() => new QRAztechPrinter("abc", "KhongCoMayIn").Print());
            Assert.Contains("KhongCoMayIn", error.Message);
            Assert.ThrowsAny<Exception>(() => QRCodeRawPrinterHelper.SendStringToPrinter("KhongCoMayIn", "CLS\r\n"));
        }

        [Fact]
        public void PrintCCCDPrintsScannedCardOnceAndNhapLaiAllowsItAgain()
        {
            int job = LastJob();
            Sta(() =>
            {
                var form = new frmPrintCCCD();
                form.Show();
                var uc = Get<ucPrintCCCD>(form, "ucPrint");
                // Acts as the scanner: the whole card text, then Enter passed by reflection to the
                // form's KeyDown handler.
                void Scan()
                {
                    uc.txtQRContent.Text = Card;
                    Call(form, "txtQRContent_KeyDown", uc.txtQRContent, new KeyEventArgs(Keys.Enter));
                }
                Scan();
                Assert.Equal(job + 1, LastJob());
                // A print clears the input box for the next card.
                Assert.Equal("", uc.txtQRContent.Text);
                Scan(); // again within 5 s
                Assert.Equal(job + 1, LastJob());
                // With lastScanTime a minute back the 5 s limit no longer applies, so only the
                // repeated card can stop this scan.
                Set(form, "lastScanTime", DateTime.Now.AddMinutes(-1));
                Scan(); // past 5 s, but the card just printed
                Assert.Equal(job + 1, LastJob());
                // After btnNhapLai the same card prints again, as job + 2.
                Call(form, "btnNhapLai_Click", uc.btnNhapLai, EventArgs.Empty);
                Scan();
                Assert.Equal(job + 2, LastJob());
                form.Close();
            });
            Assert.Equal(new[] { CardQR }, Decode(Pdf(job + 1), BarcodeFormat.QR_CODE));
        }

        [Fact]
        public void PrintCCCD2HandleInputPrintsByPrintMode()
        {
            int job = LastJob();
            string shown = null;
            Sta(() =>
            {
                var form = new frmPrintCCCD2();
                form.Show();
                // Each mode must add exactly one job: the count reaches job + 1 after mode 0 and
                // job + 2 after mode 1.
                foreach (int mode in new[] { 0, 1 })
                {
                    GlobalData._setting.cccdPrintMode = mode;
                    // Moved back so the second pass is not refused as a scan within 5 s of the
                    // first.
                    Set(form, "lastScanTime", DateTime.Now.AddMinutes(-1));
                    // The buffer is filled the way keystrokes would fill it, its text is handed to
                    // HandleInput, and then it is emptied.
                    var buffer = Get<StringBuilder>(form, "buffer");
                    buffer.Append(Card);
                    Call(form, "HandleInput", buffer.ToString());
                    buffer.Clear();
                    Assert.True(WaitFor(() => LastJob() == job + 1 + mode));
                }
                shown = Get<Label>(form, "lblContent").Text;
                form.Close();
            });
            GlobalData._setting.cccdPrintMode = 1;
            Assert.Equal(CardQR, shown);
            // Only the mode 0 job is decoded; the mode 1 job just has to complete.
            Assert.Equal(new[] { CardQR }, Decode(Pdf(job + 1), BarcodeFormat.QR_CODE));
            Assert.True(WaitFor(() => Completed(job + 2)));
        }

        [Fact]
        public void KeyMessageFilterTurnsBurstIntoOneLabelAndLetsSlowKeysThrough()
        {
            Sta(() =>
            {
                var filter = new KeyMessageFilter();
                var form = new Form();
                var box = new TextBox();
                form.Controls.Add(box);
                form.Show();
                box.Focus();
                int job = LastJob();
                // The scanner's keys: '|' arrives as Shift + VK_OEM_5.
                var keys = Card.SelectMany(c => c == '|' ? new[] { 0x10, 0xDC } : new[] { (int)c }).Concat(new[] { 13 }).ToList();
                Thread.Sleep(100);
                // Every key of Card, then Enter, goes through the filter back to back. Each must
                // be swallowed (true), and together they must make one print job.
                var swallowed = keys.Select(k => Key(filter, box, k)).ToList();
                Assert.True(swallowed.All(s => s));
                Assert.Equal(job + 1, LastJob());
                Assert.Equal(new[] { CardQR }, Decode(Pdf(job + 1), BarcodeFormat.QR_CODE));
                // Pumps messages for 200 ms, well past the 50 ms gap. An empty box then shows that
                // no swallowed key was passed on later.
                WaitFor(() => false, 200);
                Assert.Equal("", box.Text);

                // A key alone goes to its box once 50 ms pass without another; a lone Enter goes on at once.
                Assert.True(Key(filter, box, 'A'));
                // VK 'A' (0x41) reaches the box as a lowercase "a".
                Assert.True(WaitFor(() => box.Text == "a", 1000), box.Text);
                Thread.Sleep(100);
                Assert.True(Key(filter, box, 'B'));
                Assert.True(WaitFor(() => box.Text == "ab", 1000), box.Text);
                Thread.Sleep(100);
                // A lone Enter returns false, so it is passed on, and nothing is printed.
                Assert.False(Key(filter, box, 13));
                Assert.Equal(job + 1, LastJob());
            });
        }

        /// <summary>
        /// Builds a message with id 256 (WM_KEYDOWN) and the virtual key as wParam, and returns
        /// what PreFilterMessage answers: true when the filter swallows the key.
        /// </summary>
        static bool Key(KeyMessageFilter filter, Control target, int vk)
        {
            Message m = Message.Create(target.Handle, 256, (IntPtr)vk, IntPtr.Zero);
            return filter.PreFilterMessage(ref m);
        }

        /// <summary>
        /// Standard output is read to the end before WaitForExit, so a child with more output than
        /// the pipe holds cannot stall. Only stdout is returned.
        /// </summary>
        static string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        /// <summary>
        /// The highest job number lpstat lists for the queue, completed jobs included. For example,
        /// lines with PDF-41 and PDF-42 give 42, and no jobs gives 0.
        /// </summary>
        static int LastJob() => Regex.Matches(Run("lpstat", "-W all -o PDF"), @"PDF-(\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The \b stops job 4 from matching PDF-42.
        /// </summary>
        static bool Completed(int job) => Regex.IsMatch(Run("lpstat", "-W completed -o PDF"), $@"PDF-{job}\b");

        /// <summary>The PDF cups-pdf wrote for a job (Label 2 puts "-job_N" in its name).</summary>
        static string Pdf(int job)
        {
            string[] folders = { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"), "/var/spool/cups-pdf/ANONYMOUS" };
            string pdf = null;
            // Files are searched only once lpstat reports the job completed, and the lambda sets
            // pdf as a side effect. WaitFor gives up after 30 s, which fails the assertion.
            Assert.True(WaitFor(() => Completed(job) && (pdf = folders.Where(Directory.Exists).SelectMany(f => Directory.GetFiles(f, $"*-job_{job}.pdf")).FirstOrDefault()) != null));
            return pdf;
        }

        /// <summary>The code in each image of a PDF (one a page), taken out with pdfimages and read with ZXing.</summary>
        static List<string> Decode(string pdf, BarcodeFormat format)
        {
            string dir = Path.Combine(Path.GetTempPath(), "print-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Run("pdfimages", $"-png \"{pdf}\" {dir}/img");
            var reader = new BarcodeReader { Options = new DecodingOptions { PossibleFormats = new List<BarcodeFormat> { format }, TryHarder = true } };
            // pdfimages numbers its files, so sorting by name gives page order. An image ZXing
            // cannot read yields null, which then fails the comparison.
            var texts = Directory.GetFiles(dir).OrderBy(f => f).Select(f =>
            {
                using (var bmp = new Bitmap(f))
                    return reader.Decode(bmp)?.Text;
            }).ToList();
            Directory.Delete(dir, true);
            return texts;
        }
    }
}
