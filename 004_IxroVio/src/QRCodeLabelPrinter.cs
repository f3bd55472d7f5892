using QRCoder;
using System.Drawing.Printing;

namespace IxroVio
{
    /// <summary>
    /// Prints the CCCD QR label with System.Drawing.Printing on a named printer: one label of
    /// TicketWidth × TicketHeight, the QR drawn sizeOfQR square at (siteWidth, siteHeight), all in
    /// hundredths of an inch.
    /// </summary>
    public class QRCodeLabelPrinter
    {
        private readonly QRCode qr;
        private readonly string printerName;

        public QRCodeLabelPrinter(QRCode qr, string printerName)
        {
            this.qr = qr;
            this.printerName = printerName;
        }

        public void Print()
        {
            PrintDocument document = QRAztechPrinter.CreateDocument(printerName, "CCCD");
            document.PrintPage += (sender, e) =>
            {
                int size = GlobalData._setting.sizeOfQR ?? 100;
                using (Bitmap image = qr.GetGraphic(5))
                {
                    e.Graphics.DrawImage(image, GlobalData._setting.siteWidth ?? 0, GlobalData._setting.siteHeight ?? 0, size, size);
                }
                e.HasMorePages = false;
            };
            document.Print();
        }
    }
}
