using QRCoder;
using System.Diagnostics;
using System.Text;

namespace IxroVio
{
    /// <summary>
    /// Raw label printing: SendStringToPrinter hands label commands (TSPL) unchanged to the named
    /// print queue (CUPS, through lp -o raw); printQR prints the CCCD QR label for a text on the
    /// PrinterName printer (KeyMessageFilter calls it from the scanner's key burst).
    /// </summary>
    public static class QRCodeRawPrinterHelper
    {
        public static void SendStringToPrinter(string printerName, string raw)
        {
            ProcessStartInfo info = new ProcessStartInfo("lp", "-d \"" + printerName + "\" -o raw -t CCCD")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            using (Process lp = Process.Start(info))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(raw);
                lp.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                lp.StandardInput.Close();
                string error = lp.StandardError.ReadToEnd();
                lp.WaitForExit();
                if (lp.ExitCode != 0)
                {
                    throw new Exception($"Máy in '{printerName}': {error.Trim()}");
                }
            }
        }

        public static void printQR(string text)
        {
            try
            {
                QRCodeData qrCodeData = new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
                new QRCodeLabelPrinter(new QRCode(qrCodeData), GlobalData._setting.PrinterName).Print();
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }
    }
}
