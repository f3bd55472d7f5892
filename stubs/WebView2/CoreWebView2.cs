// STAND-IN for the WebView2 core (an Edge renderer, which cannot run here); see WebView2.cs.
// Navigate fetches the page and hands its text to the control. Scripts cannot run: those added
// are kept in order and get an id, ExecuteScriptAsync gives "null" (a script's empty result).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly Action<string> _show;
        private readonly List<string> _scripts = new List<string>();

        internal CoreWebView2(Action<string> show)
        {
            _show = show;
        }

        public void Navigate(string uri)
        {
            _show("Đang tải " + uri + " ...");
            Task.Run(async () =>
            {
                try
                {
                    using (var res = await _http.GetAsync(uri))
                    {
                        string html = await res.Content.ReadAsStringAsync();
                        string text = PageText(html);
                        if (!res.IsSuccessStatusCode)
                            text = (int)res.StatusCode + " " + res.ReasonPhrase + "\r\n" + text;
                        _show(text);
                    }
                }
                catch (Exception ex)
                {
                    _show(uri + "\r\n" + ex.Message);
                }
            });
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            _scripts.Add(javaScript);
            return Task.FromResult(_scripts.Count.ToString());
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return Task.FromResult("null");
        }

        /// <summary>The page's text: scripts and styles dropped, a line per row/paragraph, cells tab-separated.</summary>
        internal static string PageText(string html)
        {
            string s = Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<br\s*/?>|</(p|div|tr|li|table|title|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            s = WebUtility.HtmlDecode(Regex.Replace(s, @"<[^>]*>", ""));
            var lines = new List<string>();
            foreach (string line in s.Split('\n'))
            {
                string t = Regex.Replace(line, @"[ \r]+", " ").Trim();
                if (t.Length > 0)
                    lines.Add(t);
            }
            return string.Join("\r\n", lines);
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
    }
}
