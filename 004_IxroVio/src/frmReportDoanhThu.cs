/*
 * Shows a web revenue report inside an embedded WebView2 browser, first putting the current
 * login's tokens, user and resources from GlobalData into the page's localStorage. Load builds the
 * injection script and derives the report address from the configured auth API address, then
 * starts the browser setup without waiting for it. FormClosing clears localStorage, cancels that
 * first close and closes the form again once the clear has run. ProcessCmdKey reports every
 * command key as handled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SelviDex.QuayVe.reader;
using ZXing;
using ZXing.Common;
using SelviDex.Dto.QuayVeSettingDto;
using ZXing.QrCode;
using log4net;
using Label = System.Windows.Forms.Label;
using System.Net.Http;
using System.Text.Json;
using System.Net;
using System.Drawing.Printing;
using System.IO.Ports;
using static System.Net.WebRequestMethods;
using SelviDex.Dto.LoginDto;
using Microsoft.Web.WebView2.WinForms;
using System.Net.Http.Headers;
using System.Threading;
using SelviDex.Entities;
using Timer = System.Windows.Forms.Timer;
namespace IxroVio
{
    public partial class frmReportDoanhThu : Form
    {
        public DateTime _lastKeyDown = new DateTime(2000, 1, 1);
        public frmReportDoanhThu()
        {
            InitializeComponent();
        }



        private void frmReportDoanhThu_Load(object sender, EventArgs e)
        {
            try
            {
                string Url = GlobalData._setting.AuthApiUrl;

                int index = Url.LastIndexOf("/api");

                // Each value is placed inside a single-quoted JavaScript string. A null expiresAt
                // falls back to the current local time, the user is written as JSON, and resources
                // become a comma-joined list or an empty string.
                string script = $@"
                    localStorage.setItem('access-token', '{GlobalData._LoginData.data.accessToken}');
                    localStorage.setItem('refresh-token', '{GlobalData._LoginData.data.refreshToken}');
                    localStorage.setItem('expires-at', '{GlobalData._LoginData.data.expiresAt ?? System.DateTime.Now}');
                    localStorage.setItem('user', '{System.Text.Json.JsonSerializer.Serialize(GlobalData._LoginData.data.user)}');
                    localStorage.setItem('resources', '{(GlobalData._LoginData.data.resources != null && GlobalData._LoginData.data.resources.Any() ? string.Join(",", GlobalData._LoginData.data.resources) : string.Empty)}');
                ";

                // The report page path replaces everything from the last "/api" onward.
                Url = $"{Url.Substring(0, index)}/admin/bao-cao-doanh-thu-ban-ve-theo-ca-user";

                // When the configured auth address contains "10.10", the derived host is dropped
                // and the report is taken from a fixed endpoint instead.
                if (GlobalData._setting.AuthApiUrl.Contains("10.10"))
                {
                    string endpoint = "https://admin.ticketing.example";
                    Url = $"{endpoint}/admin/bao-cao-doanh-thu-ban-ve-theo-ca-user";
                }
                    
                // Removing earlier controls keeps a repeated Load from stacking browsers in the
                // panel.
                panelReport.Controls.Clear();
                if (!string.IsNullOrEmpty(Url))
                {
                    WebView2 webBrowser = new WebView2();
                    webBrowser.Dock = DockStyle.Fill;
                    panelReport.Controls.Add(webBrowser);


                    // Order matters. The script is registered only after the WebView2 core exists,
                    // and before Navigate, so the report page's first document already sees the
                    // tokens.
                    // Its errors come after Load has returned, so it shows them itself.
                    async void LoadWebViewAsync()
                    {
                        try
                        {
                            // Null arguments use the default WebView2 environment and controller
                            // options.
                            await webBrowser.EnsureCoreWebView2Async(null, null);

                            // The script runs at the creation of every document in this view,
                            // including later navigations, not only the first page.
                            await webBrowser.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);

                            // Resets the zoom to 100 percent.
                            webBrowser.ZoomFactor = 1;

                            webBrowser.CoreWebView2.Navigate(Url);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            GlobalData._log.Error(ex);
                        }
                    }

                    // LoadWebViewAsync returns at its first await, so Load finishes before the
                    // page is shown.
                    LoadWebViewAsync();
                    webBrowser.EnsureCoreWebView2Async();
                }

            }
            catch (Exception ex)
            {
                // Reports synchronous failures, such as a missing "/api" segment, before the
                // browser exists.
                MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Removes the stored tokens from the WebView2 profile when the form closes. The close
        /// waits for the clear and is made again once it has run, without this handler. Errors are
        /// swallowed so closing is never blocked.
        /// </summary>
        private async void frmReportDoanhThu_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The report browser is the only WebView2 that Load puts in the panel.
                WebView2 webBrowser = panelReport.Controls.OfType<WebView2>()?.ToList().FirstOrDefault();

                // CoreWebView2 stays null until initialization has finished, and in that case the
                // form closes without a clear.
                if (webBrowser != null && webBrowser.CoreWebView2 != null)
                {
                    // Cancelling must happen before the first await, while the close is still
                    // being decided.
                    e.Cancel = true;
                    // Unhooking stops the later close from entering this branch again and looping.
                    FormClosing -= frmReportDoanhThu_FormClosing;
                    await webBrowser.CoreWebView2.ExecuteScriptAsync("localStorage.clear();");
                }
            }
            catch (Exception)
            {

            }
            // Cancel is true when the clear branch ran, even when the script call threw.
            if (e.Cancel)
            {
                // BeginInvoke queues Close to run after this handler has returned.
                BeginInvoke(new Action(Close));
            }
        }

         

        /// <summary>
        /// Every key that reaches command-key processing is reported as handled, so this form never
        /// runs the default shortcut or dialog-key handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return true;
        }
    }
}
