// STAND-IN for the WebView2 browser control (an Edge renderer, which cannot run here).
// Only the members the program calls. Navigate fetches the page over HTTP and shows its text
// (tags dropped, one line per row or paragraph, table cells separated by tabs) in a read-only box;
// ZoomFactor scales that text. No script can run: scripts added are kept, not executed.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : ScrollableControl // Mono docks a child box only in a scrollable container
    {
        private readonly TextBox _page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
        private readonly float _baseSize;
        private double _zoom = 1;
        private Task _init;

        public WebView2()
        {
            _baseSize = _page.Font.Size;
            Controls.Add(_page);
        }

        /// <summary>Null until EnsureCoreWebView2Async has run.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public double ZoomFactor
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                _page.Font = new Font(_page.Font.FontFamily, (float)(_baseSize * value));
            }
        }

        /// <summary>Makes CoreWebView2 once and raises CoreWebView2InitializationCompleted; later calls return the same task.</summary>
        public Task EnsureCoreWebView2Async(object environment = null, object controllerOptions = null)
        {
            if (_init == null)
            {
                CoreWebView2 = new CoreWebView2(ShowText);
                _init = Task.FromResult(true);
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            }
            return _init;
        }

        private void ShowText(string text)
        {
            if (IsDisposed)
                return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(new Action(() => ShowText(text)));
            else
                _page.Text = text;
        }
    }
}
