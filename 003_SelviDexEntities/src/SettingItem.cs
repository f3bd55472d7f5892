/*
 * Groups settings, all nullable: a station id, two printer names, ticket and site sizes as
 * integers, labels per row, QR size and a cccd print mode. It also holds the QRCOM, EMVCOM, MAC
 * and QUAYNUM strings.
 */
namespace SelviDex.Entities
{
    public class SettingItem
    {
        public int? StationID { get; set; }
        public string? PrinterName { get; set; }
        public string? TicketPrinterName { get; set; }
        public int? TicketWidth { get; set; }
        public int? TicketHeight { get; set; }
        public int? numLabelsPerRow { get; set; }
        public int? siteWidth { get; set; }
        public int? siteHeight { get; set; }
        public int? sizeOfQR { get; set; }
        public int? cccdPrintMode { get; set; }
        public string? QRCOM { get; set; }
        public string? EMVCOM { get; set; }
        public string? MAC { get; set; }
        public string? QUAYNUM { get; set; }
    }
}
