/*
 * Starts the counter program and loads its configuration. Main applies the settings file, builds
 * the shared ticket printer from it, configures log4net, installs the key filter, then alternates
 * sign-in and the main window. LoadSettings fills GlobalData._setting and copies the back-end URLs
 * into the business classes' static fields, so it has to run before any form calls them.
 */
using log4net.Config;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;
using System.Text.Json;

namespace IxroVio
{
    /// <summary>
    /// Start of the counter program: reads appsettings.json beside the exe, points the business
    /// layer at the back end, sets up logging and runs sign-in, then the main window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Settings come first because the ticket printer below takes its name from them and
            // the business calls need the URLs set there.
            LoadSettings(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json"));
            GlobalData._QRPrinter = new QRAztechPrinter(string.Empty, GlobalData._setting.TicketPrinterName);
            // Logging is configured only here, so anything logged on the earlier lines runs with
            // log4net unconfigured.
            XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
            Application.AddMessageFilter(new reader.KeyMessageFilter());
            DialogResult result = DialogResult.Retry;
            // Cancel on sign-in ends the program; the loop repeats only while the closed main
            // window set its DialogResult to Retry, which brings sign-in back.
            while (result == DialogResult.Retry && new frmDangNhap().ShowDialog() == DialogResult.OK)
            {
                frmMain main = new frmMain();
                Application.Run(main);
                result = main.DialogResult;
            }
        }

        /// <summary>
        /// Reads the settings file into GlobalData._setting (the QuayVeSettings section mapped onto
        /// QuayVeSetting) and sets every business-layer base URL.
        /// </summary>
        public static void LoadSettings(string path)
        {
            string json = File.ReadAllText(path);
            QuayVeSetting setting = JsonSerializer.Deserialize<QuayVeSetting>(json);
            // The JSON is read twice: the whole file supplies top-level fields such as AuthApiUrl
            // and UserApiUrl, and the QuayVeSettings section supplies the fields copied below,
            // with MAC landing in MacAddress. Without that section, the next line throws
            // NullReferenceException.
            SettingItem item = JsonSerializer.Deserialize<AppSettingItem>(json).QuayVeSettings;
            setting.StationID = item.StationID;
            setting.PrinterName = item.PrinterName;
            setting.TicketPrinterName = item.TicketPrinterName;
            setting.TicketWidth = item.TicketWidth;
            setting.TicketHeight = item.TicketHeight;
            setting.numLabelsPerRow = item.numLabelsPerRow;
            setting.siteWidth = item.siteWidth;
            setting.siteHeight = item.siteHeight;
            setting.sizeOfQR = item.sizeOfQR;
            setting.cccdPrintMode = item.cccdPrintMode;
            setting.QRCOM = item.QRCOM;
            setting.EMVCOM = item.EMVCOM;
            setting.MacAddress = item.MAC;
            setting.QUAYNUM = item.QUAYNUM;
            GlobalData._setting = setting;

            // AdminApiUrl is read from the root; if it is absent, GetProperty throws
            // KeyNotFoundException.
            string adminApiUrl = JsonDocument.Parse(json).RootElement.GetProperty("AdminApiUrl").GetString();
            AuthenBll.AuthEndpoint = setting.AuthApiUrl;
            InitSettingBll.AuthEndpoint = setting.AuthApiUrl;
            DanhMucBll.AdminApiUrl = adminApiUrl;
            StationBll.AdminApiUrl = adminApiUrl;
            QuayVeBll.AdminApiUrl = adminApiUrl;
            QuayVeBll.UserApiUrl = setting.UserApiUrl;
            QuayUserAPIVeBll.UserApiUrl = setting.UserApiUrl;
        }
    }
}
