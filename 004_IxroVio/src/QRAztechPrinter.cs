using System.Drawing.Printing;
using ZXing;
using ZXing.Common;

namespace IxroVio
{
    /// <summary>
    /// Prints ticket Aztec codes with System.Drawing.Printing on a named printer. The data is the
    /// ticket payload after Helper.EscapeChar, one char per byte (ISO-8859-1), drawn as the forms'
    /// TicketToAztechCode draws it. Print prints this ticket; PrintTickets prints one page per
    /// ticket (GlobalData._QRPrinter, made at start on the TicketPrinterName printer). A page is
    /// TicketWidth × TicketHeight (hundredths of an inch) when those settings are set, the code
    /// drawn 150 square at (siteWidth, siteHeight).
    /// </summary>
    public class QRAztechPrinter
    {
        private readonly string data;
        private readonly string printerName;

        public QRAztechPrinter(string data, string printerName)
        {
            this.data = data;
            this.printerName = printerName;
        }

        public void Print()
        {
            PrintTickets(new List<string> { data });
        }

        public void PrintTickets(List<string> tickets)
        {
            if (tickets == null || tickets.Count == 0)
            {
                return;
            }
            int index = 0;
            PrintDocument document = CreateDocument(printerName, "Ve");
            document.PrintPage += (sender, e) =>
            {
                BarcodeWriter writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.AZTEC,
                    Options = new EncodingOptions { Width = 150, Height = 150, Margin = 0, PureBarcode = true }
                };
                using (Bitmap aztec = writer.Write(tickets[index]))
                {
                    e.Graphics.DrawImage(aztec, GlobalData._setting.siteWidth ?? 0, GlobalData._setting.siteHeight ?? 0, 150, 150);
                }
                index++;
                e.HasMorePages = index < tickets.Count;
            };
            document.Print();
        }

        /// <summary>
        /// A document on the named printer, its page sized by TicketWidth/TicketHeight. An unknown
        /// printer fails with InvalidPrinterException, as PrintDocument.Print reports it (Mono's
        /// PrinterSettings throws NullReferenceException on the name instead; the name is kept).
        /// </summary>
        internal static PrintDocument CreateDocument(string printerName, string documentName)
        {
            PrintDocument document = new PrintDocument { DocumentName = documentName };
            try
            {
                document.PrinterSettings.PrinterName = printerName;
            }
            catch (NullReferenceException)
            {
            }
            if (!document.PrinterSettings.IsValid)
            {
                throw new InvalidPrinterException(document.PrinterSettings);
            }
            if (GlobalData._setting.TicketWidth > 0 && GlobalData._setting.TicketHeight > 0)
            {
                document.DefaultPageSettings.PaperSize = new PaperSize("Tem", GlobalData._setting.TicketWidth.Value, GlobalData._setting.TicketHeight.Value);
                document.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            }
            return document;
        }
    }
}
