/*
 * Shows one ticket's details and its usage history, filled in one of three ways: InitData from a
 * caller, a manual search of a typed ticket id, or scans from QR, EMV and NFC readers. The
 * constructor resolves the reader COM ports from the vid/pid settings before Shown creates the
 * readers and starts two WMI device watchers, so the ports must be resolved before the readers are
 * built. Reader callbacks share _lastRawData and _lastUpdate to drop repeated scans. They then
 * decode the data, query QuayVeBll and push the result into the first open frmTransactionLog
 * through InitData, opening one if none is found. Plug-in events resolve the ports and build the
 * readers again, plug-out events dispose readers whose port is gone, and FormClosing releases
 * readers and watchers.
 */
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxroVio
{
    public partial class frmTransactionLog : Form
    {
        #region Reader
        // ----------------- Reader -----------------
        private QRReader? qrReader;
        /// <summary>
        /// Created in InitReaderDevice only when EMVCOM_PORT is non-empty; null means no EMV
        /// reader. It is set back to null on unplug or when the form closes.
        /// </summary>
        private EmvReader? emvReader;
        /// <summary>
        /// Watches device-arrival events (EventType = 2); created in Shown, and its handler runs on
        /// a WMI thread, not the UI thread.
        /// </summary>
        private ManagementEventWatcher? PluginReaderWatcher;
        private ManagementEventWatcher? PlugoutReaderWatcher;
        // debounce state
        private static DateTime lastInsertTime = DateTime.MinValue;
        /// <summary>
        /// Last accepted removal event, compared against debounce in
        /// PlugoutReaderWatcher_EventArrived.
        /// </summary>
        private static DateTime lastRemoveTime = DateTime.MinValue;
        /// <summary>
        /// An event is accepted only if more than 2 seconds passed since the last accepted one of
        /// its kind: with an arrival accepted at t=0, another at t=1.5 s is dropped, one at t=2.1 s
        /// runs. Exactly 2 s is also dropped, since the test is strict.
        /// </summary>
        private static TimeSpan debounce = TimeSpan.FromSeconds(2); // 2 giây debounce
        #endregion
        /// <summary>
        /// The ticket on display; set by InitData and replaced by a successful search in
        /// OldTicketSearch_Click.
        /// </summary>
        private QuayVeTicket? _ticket;
        /// <summary>
        /// Set only by InitData; the search path writes its history straight to the list view and
        /// leaves this field unchanged.
        /// </summary>
        private List<QuayVeTicketTransaction>? _trans;
        /// <summary>
        /// Time of the last key let through ProcessCmdKey; it starts far in the past so the first
        /// key always passes.
        /// </summary>
        private DateTime _lastKeyDown = new DateTime(2000, 1, 1);
        /// <summary>
        /// Any value above zero makes InitData store the data without redrawing; every call in this
        /// file passes 0.
        /// </summary>
        private int? _Loai = null;
        /// <summary>
        /// Station list used to turn station ids into names in InitTicketTransaction;
        /// OldTicketSearch_Click reads GlobalData.ListGaTuyen2A directly instead.
        /// </summary>
        private List<Station>? _currListStation;
        /// <summary>
        /// Set true by the card-arrival callback and false by CardRemoved.
        /// </summary>
        private bool bIsExistCard = false;
        /// <summary>
        /// Shared by the NFC, QR and EMV callbacks. Each check also requires a value above zero,
        /// and comparisons with a null int? are false, so null or 0 turns repeat suppression off.
        /// </summary>
        private int? _duplicateWindowSeconds = 3;
        private string _lastDeviceID = string.Empty;
        /// <summary>
        /// Bytes of the last accepted scan from any reader; the QR and EMV callbacks compare new
        /// payloads against it byte by byte.
        /// </summary>
        private byte[]? _lastRawData;
        /// <summary>
        /// Time of the last accepted scan from any reader, the start of the repeat-suppression
        /// window.
        /// </summary>
        private DateTime _lastUpdate = new DateTime(2000, 1, 1);
        /// <summary>
        /// The ports are resolved here, ahead of Shown, which creates readers on the ports this
        /// step stores in GlobalData._setting. Errors are shown and logged, and the form is still
        /// constructed.
        /// </summary>
        public frmTransactionLog()
        {
            try
            {
                InitializeComponent();
                this.KeyPreview = true;
                _currListStation = GlobalData.ListGaTuyen2A;
                // Fills EMVCOM_PORT and QRCOM_PORT from the vid/pid settings so InitReaderDevice
                // can open them.
                this.InitSettingEMV_QRCOMPORT();

            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Hàm truyền tham số vào form để hiển thị thông tin vé và giao dịch
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="trans"></param>
        /// <param name="Loai"></param>
        public void InitData(QuayVeTicket ticket, List<QuayVeTicketTransaction> trans, int Loai)
        {
            // The values are stored even when no redraw follows, so with Loai above zero the
            // labels and list keep what they showed before.
            _ticket = ticket;
            _trans = trans;
            _Loai = Loai;
            // _Loai was just assigned from an int, so it is never null here and the comparison is
            // a plain integer test.
            if (_Loai <= 0)
            {
                this.InitTicketTransaction();
            }
        }

        /// <summary>
        /// Puts the caret in the ticket id box so an operator can type an id and press the search
        /// button.
        /// </summary>
        private void frmTransactionLog_Load(object sender, EventArgs e)
        {
            try
            {
                txtOldTicket.Focus();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Readers and device watchers start only once the form is shown, so the callbacks' Invoke
        /// and BeginInvoke calls on this form have a window handle to post to. Failures go to a
        /// tray notification and the log instead of a message box.
        /// </summary>
        private void frmTransactionLog_Shown(object sender, EventArgs e)
        {
            try
            {
                // ----------------- Init Reader -----------------
                this.InitReaderDevice();
                #region --xử lý cắm phụ kiện--
                // ----------------- ManagementEventWatcher -----------------
                PluginReaderWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2")); // chèn thiết bị
                // The handler runs on a WMI thread; it reaches the UI only through BeginInvoke.
                PluginReaderWatcher.EventArrived += PluginReaderWatcher_EventArrived;
                // Events are delivered from here until FormClosing detaches, stops and disposes
                // the watcher.
                PluginReaderWatcher.Start();
                // Same query for device removal (EventType = 3).
                PlugoutReaderWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3")); // rút thiết bị
                PlugoutReaderWatcher.EventArrived += PlugoutReaderWatcher_EventArrived;
                PlugoutReaderWatcher.Start();
                #endregion

                // nế nút trạng thái đầu đọc
                Button btnQRStatus = new Button();
                // ResetQR_EMVStatus finds this button by this Name; renaming it stops later status
                // updates.
                btnQRStatus.Name = "btnQRStatus";
                btnQRStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                btnQRStatus.Width = 80;
                btnQRStatus.Height = 40;
                btnQRStatus.Font = new Font("Segoe UI", 8);
                // Text and color show Status only at this moment; later changes come only through
                // ResetQR_EMVStatus.
                btnQRStatus.Text = (qrReader != null && qrReader.Status == true) ? "Qr bật" : "Qr tắt";
                // The location is relative to grpOrder's client area. With the designer's 448x659
                // group box the button lands at (10, 609), since grpOrder.Left is 0 while docked
                // left. The top-left anchor keeps it there on resize.
                btnQRStatus.Location = new Point(grpOrder.Left + 10, grpOrder.Height - 50);
                btnQRStatus.FlatStyle = FlatStyle.Flat;
                btnQRStatus.FlatAppearance.BorderSize = 2;
                btnQRStatus.FlatAppearance.BorderColor = Color.DimGray;
                btnQRStatus.BackColor = (qrReader != null && qrReader.Status == true) ? Color.Green : System.Drawing.SystemColors.Control;
                grpOrder.Controls.Add(btnQRStatus);

                Button btnEMVStatus = new Button();
                btnEMVStatus.Name = "btnEMVStatus";
                btnEMVStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                btnEMVStatus.Width = 80;
                btnEMVStatus.Height = 40;
                btnEMVStatus.Text = (emvReader != null && emvReader.Status == true) ? "Emv bật" : "Emv tắt";
                btnEMVStatus.FlatStyle = FlatStyle.Flat;
                btnEMVStatus.Font = new Font("Segoe UI", 8);
                btnEMVStatus.FlatAppearance.BorderSize = 2;
                btnEMVStatus.FlatAppearance.BorderColor = Color.DimGray;
                btnEMVStatus.BackColor = (emvReader != null && emvReader.Status == true) ? Color.Green : System.Drawing.SystemColors.Control;
                // x = 80 + 20 = 100, just right of the QR button, which spans 10 to 90.
                btnEMVStatus.Location = new Point(btnQRStatus.Width + 20, grpOrder.Height - 50);
                grpOrder.Controls.Add(btnEMVStatus);

            }
            catch (Exception Ex)
            {
                ShowSystemNotification("Cảnh báo", Ex.Message);
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Hàm hiển thị thông tin vé và giao dịch
        /// </summary>
        private void InitTicketTransaction()
        {
            // Resets every label to "..." and empties the list, then refills them from _ticket and
            // _trans. When _ticket is null everything stays reset.
            try
            {
                // ListView.Clear removes columns as well as items, so the columns added below do
                // not pile up across calls.
                this.lvTicketTransaction.Clear();
                this.txtOldTicket.Text = string.Empty;
                lblOldTicketStatusText.Text = "...";
                lblGaDiText.Text = "...";
                lblLoaiText.Text = "...";
                lblMoney.Text = "...";
                lblValidDateText.Text = "...";
                if (_ticket != null)
                {
                    // Thong tin ve
                    if (_ticket.ticketId != null)
                    {
                        // Inside the null check, this always takes the ToString branch.
                        this.txtOldTicket.Text = _ticket.ticketId != null ? _ticket.ticketId.ToString()! : "0";
                        lblOldTicketStatusText.Text = _ticket.tenStatus;
                        lblGaDiText.Text = _ticket.tenGaDi + "-" + _ticket.tenGaDen;
                        if (string.IsNullOrEmpty(lblGaDiText.Text))
                        {
                            var sSearchStation = _currListStation.Where(m => m.id == _ticket.stationId).FirstOrDefault();
                            if (sSearchStation != null)
                            {
                                lblGaDiText.Text = sSearchStation.stationName!;
                            }
                        }

                        // Phân tích tuyến ga
                        if (!string.IsNullOrEmpty(_ticket.listStations))
                        {
                            string routeText = string.Empty;
                            // Route parsing needs a comma past position 0: a single id such as
                            // "7", or ",7", skips it and keeps the station names sent with the
                            // ticket.
                            int iLastPos = _ticket.listStations.LastIndexOf(",");
                            if (iLastPos > 0)
                            {
                                // The text before the first comma is the departure id and the
                                // text after the last comma the destination id: "3,5,9" gives 3 and 9.
                                int StationId = int.Parse(_ticket.listStations.Substring(0, _ticket.listStations.IndexOf(",")));
                                // The number of characters after the last comma: for "3,5,9" the
                                // last comma is at 3, the length is 5, so iLength = 5 - 4 = 1 and
                                // str is "9".
                                int iLength = _ticket.listStations.Length - (iLastPos + 1);
                                string str = _ticket.listStations.Substring(iLastPos + 1, iLength);
                                // int.Parse throws on empty or non-numeric text. For example,
                                // "3,5," gives an empty str, the catch below shows the error, and
                                // the labels not yet set keep "...".
                                int StationToId = int.Parse(str);
                                // Ids of zero or below count as no station; if only the
                                // destination is found, routeText starts with "-".
                                if (StationId > 0)
                                {
                                    var sSearchStation = _currListStation.Where(m => m.id == StationId).FirstOrDefault();
                                    if (sSearchStation != null)
                                    {
                                        routeText = sSearchStation.stationName!;
                                    }
                                }
                                if (StationToId > 0)
                                {
                                    var sSearchStation = _currListStation.Where(m => m.id == StationToId).FirstOrDefault();
                                    if (sSearchStation != null)
                                    {
                                        routeText += "-" + sSearchStation.stationName!;
                                    }
                                }
                                // If neither id matched a known station, the name pair from the
                                // ticket stays.
                                if (!string.IsNullOrEmpty(routeText))
                                {
                                    lblGaDiText.Text = routeText;
                                }
                            }
                        }
                        lblLoaiText.Text = _ticket.categoryTypeName + "-" + _ticket.productTypeName;
                        // N0 with vi-VN groups thousands with dots, so 15000 becomes "15.000 VNĐ".
                        // A null amount shows a bare "0" with no currency suffix.
                        lblMoney.Text = _ticket.money != null ? _ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ" : "0";
                        // A null validFrom or validUntil makes .Value throw; the catch below
                        // reports it and this label keeps "...".
                        lblValidDateText.Text = _ticket.validFrom!.Value.ToString("dd/MM/yyyy") + "-" + _ticket.validUntil!.Value.ToString("dd/MM/yyyy");
                    }

                    // Lich su su dung cua ve
                    if (_trans != null && _trans.Any())
                    {
                        lvTicketTransaction.Columns.Add("Thời gian");
                        lvTicketTransaction.Columns.Add("Ga");
                        lvTicketTransaction.Columns.Add("Chiều");
                        // The columns split the list's client width 40/30/30, cut to whole pixels:
                        // a width of 700 gives 280, 210 and 210.
                        int totalWidth = lvTicketTransaction.ClientSize.Width;
                        lvTicketTransaction.Columns[0].Width = ((int)(totalWidth * 0.4));
                        lvTicketTransaction.Columns[1].Width = ((int)(totalWidth * 0.3));
                        lvTicketTransaction.Columns[2].Width = ((int)(totalWidth * 0.3));
                        foreach (var st in _trans)
                        {
                            // A transaction with no time gets an empty first cell.
                            ListViewItem item = new ListViewItem(st.tgThucHien != null ? st.tgThucHien.Value.ToString("dd/MM/yyyy HH:mm:ss") : string.Empty);
                            string tenGa = st.tenGa!;
                            item.SubItems.Add(tenGa);
                            string chieu = st.tenAction!;
                            item.SubItems.Add(chieu);
                            lvTicketTransaction.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(Ex);
            }
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which releases the readers and the watchers.
            this.Close();
        }

        private void btnOldTicketSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // OldTicketSearch_Click catches its own errors, so this handler only reports what
                // escapes it.
                this.OldTicketSearch_Click();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Hàm tra cứu thông tin vé từ mã vé nhập vào theo button tra cứu
        /// </summary>
        private void OldTicketSearch_Click()
        {
            try
            {
                var sendModel = new QuayVeListTicketInput();
                // The id is parsed before anything is cleared, so non-numeric or too-large input
                // throws and leaves the previous ticket on screen. An empty box searches for
                // ticket id 0.
                sendModel.ticketId = string.IsNullOrEmpty(this.txtOldTicket.Text) ? 0 : Convert.ToInt32(this.txtOldTicket.Text);
                sendModel.orderId = 0;
                sendModel.username = GlobalData._LoginData.data.user.userName;

                #region clear danh sách giao dịch của vé
                // The old ticket's history and labels are cleared before the lookup, so results
                // from two tickets never mix.
                lvTicketTransaction.Clear();
                lblOldTicketStatusText.Text = "...";
                lblGaDiText.Text = "...";
                lblLoaiText.Text = "...";
                lblMoney.Text = "...";
                lblValidDateText.Text = "...";
                #endregion
                // Tra cứu vé
                var ticketModel = QuayVeBll.ListTicketByOrderId(sendModel);
                // When nothing is found, the labels keep the "..." set above.
                if (ticketModel != null && ticketModel.isOK > 0 && ticketModel.tickets != null && ticketModel.tickets.Any())
                {
                    // Thong tin ve
                    _ticket = ticketModel.tickets[0];
                    // Only the first ticket returned is used.
                    lblOldTicketStatusText.Text = _ticket.tenStatus;
                    lblGaDiText.Text = _ticket.tenGaDi + "-" + _ticket.tenGaDen;
                    if (!string.IsNullOrEmpty(_ticket.listStations))
                    {
                        string routeText = string.Empty;
                        int iLastPos = _ticket.listStations.LastIndexOf(",");
                        if (iLastPos > 0)
                        {
                            // As in InitTicketTransaction, the text before the first comma is
                            // the departure id and the text after the last comma is the
                            // destination id. int.Parse throws on non-numeric text, and the catch
                            // below reports that in a message box.
                            int StationId = int.Parse(_ticket.listStations.Substring(0, _ticket.listStations.IndexOf(",")));
                            int iLength = _ticket.listStations.Length - (iLastPos + 1);
                            string str = _ticket.listStations.Substring(iLastPos + 1, iLength);
                            int StationToId = int.Parse(str);
                            if (StationId > 0)
                            {
                                // Station names come from the global list here, not from
                                // _currListStation.
                                var sSearchStation = GlobalData.ListGaTuyen2A.Where(m => m.id == StationId).FirstOrDefault();
                                if (sSearchStation != null)
                                {
                                    routeText = sSearchStation.stationName!;
                                }
                            }
                            if (StationToId > 0)
                            {
                                var sSearchStation = GlobalData.ListGaTuyen2A.Where(m => m.id == StationToId).FirstOrDefault();
                                if (sSearchStation != null)
                                {
                                    routeText += "-" + sSearchStation.stationName!;
                                }
                            }
                            if (!string.IsNullOrEmpty(routeText))
                            {
                                lblGaDiText.Text = routeText;
                            }
                        }
                    }
                    lblLoaiText.Text = _ticket.categoryTypeName + "-" + _ticket.productTypeName;
                    lblMoney.Text = _ticket.money != null ? _ticket.money.Value.ToString("N0", new CultureInfo("vi-VN")) + " VNĐ" : "0";
                    lblValidDateText.Text = _ticket.validFrom!.Value.ToString("dd/MM/yyyy") + "-" + _ticket.validUntil!.Value.ToString("dd/MM/yyyy");

                    // History is fetched with the same request, and only after a ticket was found.
                    // Its rows go straight to the list view without touching _trans.
                    var histoModel = QuayVeBll.TicketTransactionByTicketId(sendModel);
                    if (histoModel != null && histoModel.isOK > 0 && histoModel.transactions != null && histoModel.transactions.Any())
                    {
                        // Lich su su dung cua ve
                        lvTicketTransaction.Columns.Add("Thời gian");
                        lvTicketTransaction.Columns.Add("Ga");
                        lvTicketTransaction.Columns.Add("Chiều");
                        int totalWidth = lvTicketTransaction.ClientSize.Width;
                        lvTicketTransaction.Columns[0].Width = ((int)(totalWidth * 0.4));
                        lvTicketTransaction.Columns[1].Width = ((int)(totalWidth * 0.3));
                        lvTicketTransaction.Columns[2].Width = ((int)(totalWidth * 0.3));
                        foreach (var st in histoModel.transactions)
                        {
                            ListViewItem item = new ListViewItem(st.tgThucHien != null ? st.tgThucHien.Value.ToString("dd/MM/yyyy HH:mm:ss") : string.Empty);
                            string tenGa = st.tenGa!;
                            item.SubItems.Add(tenGa);
                            string chieu = st.tenAction!;
                            item.SubItems.Add(chieu);
                            lvTicketTransaction.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Chặn phím liên tục.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A key message within 50 ms of the last accepted one returns true, marking it
            // handled, so neither the form nor the focused control acts on it. The time is
            // measured from the last accepted key: keys at 0, 30 and 60 ms give pass, drop, pass.
            if ((DateTime.Now - _lastKeyDown).TotalMilliseconds < 50)
            {
                return true;
            }
            _lastKeyDown = DateTime.Now;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each reader and watcher is disposed and then set to null, so a second close, or the null
        /// checks in the plug-out handler, skip it.
        /// </summary>
        private void frmTransactionLog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                #region --Đóng kết nối khi tắt màn hình-- 
                if (qrReader != null)
                {
                    qrReader.DisposeReader();
                    qrReader = null;
                }
                if (emvReader != null)
                {
                    emvReader.DisposeReader();
                    emvReader = null;
                }
                // ---------- Dispose watcher khi thoát app ----------
                if (PluginReaderWatcher != null)
                {
                    // The handler is detached before Stop and Dispose, so the watcher no longer
                    // calls into this form.
                    PluginReaderWatcher.EventArrived -= PluginReaderWatcher_EventArrived;
                    PluginReaderWatcher.Stop();
                    PluginReaderWatcher.Dispose();
                    PluginReaderWatcher = null;
                }
                if (PlugoutReaderWatcher != null)
                {
                    PlugoutReaderWatcher.EventArrived -= PlugoutReaderWatcher_EventArrived;
                    PlugoutReaderWatcher.Stop();
                    PlugoutReaderWatcher.Dispose();
                    PlugoutReaderWatcher = null;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are only logged; e.Cancel is never set, so the form still closes.
                GlobalData._log.Error("Lỗi khi Dispose watcher: " + ex.Message);
            }
        }

        #region Init Device
        /// <summary>
        /// phân giải tìm danh sách thiết bị phụ trợ
        /// </summary>
        private void InitSettingEMV_QRCOMPORT()
        {
            // The setting holds a vid and a pid separated by '|' or '&', with spaces removed:
            // "AAAA | BBBB" splits into "AAAA" and "BBBB". Only the first two pieces are used.
            if (!string.IsNullOrEmpty(GlobalData._setting.EMVCOM))
            {
                string[]? vidPid = GlobalData._setting.EMVCOM.Replace(" ", "").Split(new[] { "|" }, StringSplitOptions.None);
                // A '|' split that yields one piece falls back to '&'. If that also yields one
                // piece, the stored port keeps its earlier value, or becomes empty if it was null.
                if (vidPid.Length < 2)
                {
                    vidPid = GlobalData._setting.EMVCOM.Replace(" ", "").Split(new[] { "&" }, StringSplitOptions.None);
                }
                if (vidPid.Length > 1)
                {
                    string vid = vidPid[0];
                    string pid = vidPid[1];
                    // FindMyDevicePort returns an empty string when nothing matches, so rerunning
                    // this after a plug event can clear a port.
                    GlobalData._setting.EMVCOM_PORT = FindMyDevicePort(vid, pid);
                }

                if (string.IsNullOrEmpty(GlobalData._setting.EMVCOM_PORT))
                {
                    // Null becomes empty, so later string checks on the port always see a string.
                    GlobalData._setting.EMVCOM_PORT = string.Empty;
                }
            }
            // Same resolution for the QR reader, stored in QRCOM_PORT.
            if (!string.IsNullOrEmpty(GlobalData._setting.QRCOM))
            {
                string[]? vidPid = GlobalData._setting.QRCOM.Replace(" ", "").Split(new[] { "|" }, StringSplitOptions.None);
                if (vidPid.Length < 2)
                {
                    vidPid = GlobalData._setting.QRCOM.Replace(" ", "").Split(new[] { "&" }, StringSplitOptions.None);
                }
                if (vidPid.Length > 1)
                {
                    string vid = vidPid[0];
                    string pid = vidPid[1];
                    GlobalData._setting.QRCOM_PORT = FindMyDevicePort(vid, pid);
                }

                if (string.IsNullOrEmpty(GlobalData._setting.QRCOM_PORT))
                {
                    GlobalData._setting.QRCOM_PORT = string.Empty;
                }
            }

        }

        /// <summary>
        /// Tìm portcom của 
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="pid"></param>
        /// <returns></returns>
        private string FindMyDevicePort(string vid, string pid)
        {
            // WMI query for Plug and Play devices whose name contains "(COM"; the using block
            // disposes the searcher.
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
            {
                foreach (var device in searcher.Get())
                {
                    // A plain substring test: both the vid and the pid must appear somewhere in
                    // PNPDeviceID, and the first device in enumeration order that matches wins.
                    string deviceId = device["PNPDeviceID"].ToString();
                    if (deviceId.Contains(vid) && deviceId.Contains(pid))
                    {
                        // Takes "COM" plus its digits from the device name: "USB Serial Device
                        // (COM7)" gives "COM7", with the prefix kept. That string is what QRReader
                        // and EmvReader receive.
                        Match match = Regex.Match(device["Name"].ToString(), @"COM(\d+)");
                        if (match.Success)
                        {
                            return match.Value;
                        }
                    }
                }
            }
            // No device matched, or a matching device's name held no COM number.
            return string.Empty;
        }

        /// <summary>
        /// Hàm thiết lập trạng thái theo trạng thái của Quét QR, Chip EMV
        /// </summary>
        private void ResetQR_EMVStatus()
        {
            // Looks only at grpOrder's direct children, where Shown added the two status buttons;
            // before Shown runs it changes nothing. Its callers post it with BeginInvoke because
            // it touches controls.
            if (grpOrder != null && grpOrder.Controls != null && grpOrder.Controls.Count > 0)
            {
                foreach (var item in grpOrder.Controls)
                {
                    if (item is Button)
                    {
                        Button btnIcon = (Button)item;
                        if (btnIcon.Name == "btnQRStatus")
                        {
                            // qrReader is read when this runs, which for a posted call may be
                            // after the field was set to null; the button then shows the off
                            // state.
                            btnIcon.Text = (qrReader != null && qrReader.Status == true) ? "Qr bật" : "Qr tắt";
                            btnIcon.BackColor = (qrReader != null && qrReader.Status == true) ? Color.Green : System.Drawing.SystemColors.Control;
                        }
                        else if (btnIcon.Name == "btnEMVStatus")
                        {
                            btnIcon.Text = (emvReader != null && emvReader.Status == true) ? "Emv bật" : "Emv tắt";
                            btnIcon.BackColor = (emvReader != null && emvReader.Status == true) ? Color.Green : System.Drawing.SystemColors.Control;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hàm khởi tạo đầu đọc QR Code hoặc Đầu đọc Thẻ chip EMV
        /// </summary>
        private void InitReaderDevice()
        {
            // Runs from Shown and again after each accepted plug-in event. Readers are built only
            // while their field is null, but every callback is reassigned with '=' on each run,
            // replacing the earlier delegate. The NFCCard callbacks are static, so they are shared
            // with every other user of NFCCard.
            try
            {
                string nfcCmd = "Access IS NFC0 0";

                // Nạp khóa keyA/keyB từ setting TicketSecretKey
                Helper.Init();

                #region --Gán hàm callback khi phát hiện CCCD / vé lượt--
                // Gán callback
                NFCCard.CCCDArrivaled = (NFCCard c) =>
                {
                    c.BACAuthen("001099000001", "01011990", "01012030");
                };
                // Runs for each arriving card; the handler reads the card and passes its bytes to
                // DecodeQrCodeTicket.
                NFCCard.VeLuotArrivaled = (NFCCard c) =>
                {
                    bIsExistCard = true;

                    if (bIsExistCard)
                    {
                        // The 74 bytes are read from the card before the repeat check below.
                        var buffer = c.ReadData(74); // hoặc số byte bạn cần
                        // Any card arriving within _duplicateWindowSeconds (3 seconds) of the last accepted
                        // read from any reader is ignored, even a different card. The buffer has
                        // already been read from the card by then.
                        if (((DateTime.Now - _lastUpdate).TotalSeconds < _duplicateWindowSeconds) && _duplicateWindowSeconds > 0)
                        {
                            return;// trong khoảng chống đọc lặp => không xử lý
                        }
                        // A copy as an array is kept, so the QR and EMV callbacks compare later
                        // payloads against the card data too.
                        _lastRawData = buffer.ToArray();
                        _lastUpdate = DateTime.Now; // Lưu thời gian qr gần nhất - chống lặp

                        // Take(74) caps the payload at 74 bytes, the length DecodeQrCodeTicket
                        // passes through unchanged.
                        var data = buffer.Take(74).ToList();

                        // Chuyển sang HEX string
                        string hex = BitConverter.ToString(data.ToArray()).Replace("-", "");
                        // Hex dump of the payload, written to the console only.
                        Console.WriteLine("data: " + hex);

                        // The returned task is not awaited; DecodeQrCodeTicket logs its own
                        // errors.
                        DecodeQrCodeTicket(data.ToArray());
                    }
                };
                NFCCard.CardRemoved = () =>
                {
                    // Only clears the flag; no screen changes on removal.
                    bIsExistCard = false;
                };

                // Thiết lập lắng nghe
                NFCCard.LookupCard(nfcCmd);
                #endregion

                #region --Khoi tao doc ma QR code voi QRReader--
                // With an empty QRCOM_PORT the reader stays null and no QR callback is set.
                if (qrReader == null)
                {
                    if (!string.IsNullOrEmpty(GlobalData._setting.QRCOM_PORT))
                    {
                        qrReader = new QRReader(GlobalData._setting.QRCOM_PORT);
                    }
                }
                if (qrReader != null)
                {
                    // Reassigned on every run, so only the latest delegate receives scans.
                    qrReader.QRPresent = (List<byte> data) =>
                    {
                        // A payload is dropped only if it is byte-identical to the last accepted
                        // one and arrives within _duplicateWindowSeconds. A different payload is
                        // always processed at once.
                        if (_lastRawData != null && _lastRawData.Length > 0 && _lastRawData.SequenceEqual(data))
                        {
                            if (((DateTime.Now - _lastUpdate).TotalSeconds < _duplicateWindowSeconds) && _duplicateWindowSeconds > 0)
                            {
                                return;// Qr giống lần trước => Không xử lý
                            }
                        }

                        // A copy as an array is stored for the next SequenceEqual comparison.
                        _lastRawData = data.ToArray();
                        _lastUpdate = DateTime.Now; // Lưu thời gian qr gần nhất - chống lặp

                        // Xu ly du lieu ve
                        DecodeQrCodeTicket(data.ToArray());
                    };
                }
                #endregion

                #region --dkhoi tao doc the chip voi Emvreader--
                // Same lazy creation for the EMV reader on EMVCOM_PORT.
                if (emvReader == null)
                {
                    if (!string.IsNullOrEmpty(GlobalData._setting.EMVCOM_PORT))
                    {
                        emvReader = new EmvReader(GlobalData._setting.EMVCOM_PORT);
                    }
                }
                if (emvReader != null)
                {
                    emvReader.Iso8583Present = (List<byte> data) =>
                    {
                        // Same repeat rule as the QR callback. _lastRawData is shared, so a
                        // payload equal to the last scan from another reader is also dropped
                        // inside the window.
                        if (_lastRawData != null && _lastRawData.Length > 0 && _lastRawData.SequenceEqual(data))
                        {
                            if (((DateTime.Now - _lastUpdate).TotalSeconds < _duplicateWindowSeconds) && _duplicateWindowSeconds > 0)
                            {
                                return;// Qr giống lần trước => Không xử lý
                            }
                        }
                        _lastRawData = data.ToArray();
                        _lastUpdate = DateTime.Now; // Lưu thời gian qr gần nhất - chống lặp

                        // Hex dump of the whole frame, written to the console only.
                        string hCode = BitConverter.ToString(data.ToArray()).Replace("-", "");
                        Console.WriteLine("Iso8583Present: " + hCode);

                        // Lay 32 byte tu vi tri 9 làm HMAC (Có IV)
                        List<byte> hmac = data.Skip(9).Take(32).ToList();
                        // Bytes 9 to 40 of the frame, at most 32 bytes. A 20-byte frame gives 11
                        // bytes, and a frame of 9 bytes or fewer gives an empty list, which
                        // DecodeEMVTicket reports as an invalid card.
                        DecodeEMVTicket(hmac);
                    };
                }
                #endregion
            }
            catch (Exception ex)
            {
                // May run on the WMI thread after a plug-in event, so the notification is posted
                // to the UI thread.
                this.BeginInvoke(new Action(() => ShowSystemNotification("Cảnh báo", ex.Message)));
                GlobalData._log.Error(ex);
            }
        }

        /// <summary>
        /// Gửi HMAC để check thông tin đầu EMV
        /// </summary>
        /// <param name="hmac"></param>
        public void DecodeEMVTicket(List<byte> hmac)
        {
            // Runs on the reader's thread and reaches the UI only through Invoke. It looks up
            // history by the card's HMAC and shows it with a blank ticket.
            try
            {
                // HMAC xa thẻ gửi về
                string hmacStr = BitConverter.ToString(hmac.ToArray()).Replace("-", "");
                // An empty hex string, from an empty byte list, shows the invalid-card message.
                if (!string.IsNullOrEmpty(hmacStr))
                {
                    QuayVeLichSuGiaoDichInput model = new QuayVeLichSuGiaoDichInput();
                    // Both date bounds are set to the current time.
                    model.tuNgay = DateTime.Now;
                    model.hmac = hmacStr;
                    model.denNgay = DateTime.Now;
                    model.username = GlobalData._LoginData.data.user.userName;
                    // Thông tin vé
                    QuayVeTicket ticket = new QuayVeTicket();
                    List<QuayVeTicketTransaction> lstTrans = new List<QuayVeTicketTransaction>();

                    // Lịch sử sử dụng vé
                    var tranModel = QuayVeBll.TicketTransactionByHmac(model);
                    // Each server transaction is copied field by field, with tapID going to id.
                    if (tranModel != null && tranModel.transactions != null && tranModel.transactions.Any())
                    {
                        foreach (var tran in tranModel.transactions)
                        {
                            var item = new QuayVeTicketTransaction();
                            item.id = tran.tapID;
                            item.tenGa = tran.tenGa;
                            item.tgThucHien = tran.tgThucHien;
                            item.tenAction = tran.tenAction;
                            lstTrans.Add(item);
                        }
                    }

                    // The first open frmTransactionLog, which may be this form itself, receives
                    // the result instead of a second window.
                    var frm = Application.OpenForms.OfType<frmTransactionLog>().FirstOrDefault();
                    if (frm == null)
                    {
                        // Invoke is synchronous and ShowDialog is modal, so the reader's thread
                        // waits here until the new dialog closes.
                        this.Invoke(
                           new Action(() =>
                           {
                               frm = new frmTransactionLog();
                               frm.InitData(ticket, lstTrans, 0);
                               frm.BringToFront();
                               frm.StartPosition = FormStartPosition.CenterParent;
                               frm.ShowDialog();
                           })
                       );
                    }
                    else
                    {
                        // Ghi đè tham số
                        this.Invoke(
                           new Action(() =>
                           {
                               // Loai 0 makes InitData redraw the open form with the new data.
                               frm.InitData(ticket, lstTrans, 0);
                               frm.BringToFront();
                           })
                       );
                    }
                }
                else
                {
                    this.Invoke(
                                new Action(() =>
                                {
                                    MessageBox.Show("Thẻ EMV không hợp lệ", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                })
                            );
                }
            }
            catch (Exception ex)
            {
                // The error is shown and logged on the UI thread.
                this.Invoke(
                             new Action(() =>
                             {
                                 MessageBox.Show(ex.Message, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                 GlobalData._log.Error(ex);
                             })
                         );
            }
        }

        /// <summary>
        /// Xử ly dữ liệu vé
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task DecodeQrCodeTicket(byte[] data)
        {
            try
            {
                // Up to 37 bytes, or 38 to 74, are used whole. Over 74, the first byte is dropped
                // and the next 74 are kept: a 76-byte frame yields bytes 1 to 74.
                var raw = data.Count() <= 37 ? data.ToArray() : data.Count() == 74 ? data.ToArray() : data.Count() > 74 ? data.Skip(1).Take(74).ToArray() : data.ToArray();

                ReaderTicket ticket = new ReaderTicket();
                // DecodeTicket fills ticket from the raw bytes; a null result means nothing could
                // be decoded.
                var res = SelviDex.QuayVe.reader.TicketParser.DecodeTicket(raw!, ticket);

                if (res == null)
                {
                    this.Invoke(
                                    new Action(() =>
                                    {
                                        MessageBox.Show("Không giải mã được thông tin vé", "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    })
                                );
                    return;
                }
                // A non-positive isOK shows the parser's own message and stops.
                if (res.isOK <= 0)
                {
                    this.Invoke(
                                    new Action(() =>
                                    {
                                        MessageBox.Show(res.msg, "Cảnh báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    })
                                );
                    return;
                }

                var sendModelVeHanhKhach = new QuayVeListTicketInput();
                // The decoded id is used to look the ticket up on the server.
                sendModelVeHanhKhach.ticketId = (int)res.ticket.Id;
                sendModelVeHanhKhach.orderId = 0;
                sendModelVeHanhKhach.username = GlobalData._LoginData.data.user.userName;
                var ticketModel = QuayVeBll.ListTicketByOrderId(sendModelVeHanhKhach);

                // A ticket built from the decoded bytes alone; it is shown only when the server
                // returns no ticket. Loaive 1 picks the first product name, any other value the
                // second.
                QuayVeTicket ti = new QuayVeTicket();
                ti.ticketId = (int)res.ticket.Id;
                ti.productTypeId = (int)res.ticket.Loaive;
                ti.productTypeName = res.ticket.Loaive == 1 ? "Vé lượt" : "Vé thời gian";
                ti.stationId = (int)res.ticket.GaDi;
                // When the server lookup below returns a ticket, ti is replaced and these values
                // are not shown.
                ti.validFrom = res.ticket.NgayHieuLuc;
                ti.validUntil = res.ticket.NgayHetHan;
                ti.money = (long)res.ticket.Tien;
                List<QuayVeTicketTransaction> trs = new List<QuayVeTicketTransaction>();

                // With a server ticket, its history is fetched too. A null history response throws
                // here, and the catch only logs it.
                if (ticketModel != null && ticketModel.tickets != null && ticketModel.tickets.Any())
                {
                    // Thong tin ve
                    ti = ticketModel.tickets[0];

                    var histoModel = QuayVeBll.TicketTransactionByTicketId(sendModelVeHanhKhach);
                    // trs may be null; InitTicketTransaction then skips the history list.
                    trs = histoModel.transactions;
                }

                // As in DecodeEMVTicket, the first open instance, possibly this form, receives the
                // result.
                var frm = Application.OpenForms.OfType<frmTransactionLog>().FirstOrDefault();
                // Invoke needs a live form with a window handle; otherwise the result is dropped
                // without notice.
                if (!this.IsDisposed && this.IsHandleCreated)
                {
                    if (frm == null)
                    {
                        // Khởi tạo đối tượng và bind
                        frm = new frmTransactionLog();
                        frm.BringToFront();
                        frm.InitData(ti, trs, 0);
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        // Hiển thị lên Invoke sau khi bind hoàn tất
                        this.Invoke(new Action(() =>
                        {
                            // Shown modeless, unlike the modal dialog in DecodeEMVTicket, so the
                            // caller's thread does not wait.
                            frm.Show();
                        }));
                    }
                    else
                    {
                        // Ghi đè tham số
                        this.Invoke(new Action(() =>
                        {
                            frm.InitData(ti, trs, 0);
                            frm.BringToFront();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, never shown to the operator.
                GlobalData._log.Error(ex);
            }
        }

        #endregion
        #region xử lý sự kiện cắm rút phụ trợ
        /// <summary>
        /// Runs on a WMI thread. Port resolution and reader setup run directly on that thread, and
        /// only the UI updates are posted.
        /// </summary>
        private void PluginReaderWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Uses the static lastInsertTime, shared by all instances of this form.
                if (DateTime.Now - lastInsertTime > debounce)
                {
                    lastInsertTime = DateTime.Now; // reset debounce

                    // The watcher raises this on its own thread: the notification and the status
                    // buttons are posted to the UI thread, which has the message loop they need.
                    this.BeginInvoke(new Action(() => ShowSystemNotification("Thiết bị mới được cắm", string.Join(", ", SerialPort.GetPortNames()))));

                    // Kiểm ra portcom và mở lại kết nối
                    InitSettingEMV_QRCOMPORT();
                    // lúc này mới chạy khởi tạo phụ trợ thẻ
                    this.InitReaderDevice();

                    // Posted after the readers are rebuilt, so the buttons reflect the new reader
                    // state.
                    this.BeginInvoke(new Action(ResetQR_EMVStatus));

                }
            }
            catch (Exception Ex)
            {
                GlobalData._log.Error(Ex);
            }
        }

        /// <summary>
        /// Runs on a WMI thread. Each reader whose configured port no longer appears among the
        /// serial ports is disposed.
        /// </summary>
        private void PlugoutReaderWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Uses the static lastRemoveTime, independent of the arrival debounce.
                if (DateTime.Now - lastRemoveTime > debounce)
                {
                    lastRemoveTime = DateTime.Now; // reset debounce

                    this.BeginInvoke(new Action(() => ShowSystemNotification("Thiết bị vừa bị rút", string.Join(", ", SerialPort.GetPortNames()))));

                    // Duyệt các cổng để tìm cổng không còn tồn tại
                    var sDeviceList = SerialPort.GetPortNames() ?? Array.Empty<string>();
                    // With ports ["COM3"] and the QR reader on "COM7", the QR reader is disposed.
                    // An empty QRCOM_PORT never matches a port name, so any QR reader present is
                    // disposed too.
                    if (!sDeviceList.Contains(GlobalData._setting.QRCOM_PORT))
                    {
                        if (qrReader != null)
                        {
                            qrReader.DisposeReader();
                            // Status is cleared before ResetQR_EMVStatus is posted, so the button
                            // shows "off" whether it runs before or after the field is set to null.
                            qrReader.Status = false;
                            this.BeginInvoke(new Action(ResetQR_EMVStatus));
                            // Null lets the next plug-in event's InitReaderDevice build a new
                            // reader.
                            qrReader = null;
                        }
                    }
                    if (!sDeviceList.Contains(GlobalData._setting.EMVCOM_PORT))
                    {
                        if (emvReader != null)
                        {
                            emvReader.DisposeReader();
                            // Same order as for the QR reader: Status is cleared before the button
                            // update is posted.
                            emvReader.Status = false;
                            this.BeginInvoke(new Action(ResetQR_EMVStatus));
                            emvReader = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
            }
        }
        /// <summary>
        /// Hàm hiển thị thông tin thông báo
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void ShowSystemNotification(string title, string message)
        {
            // A new tray icon is created on every call. It is freed only by the timer below, which
            // ticks only on the UI thread, so the device watchers post their calls there.
            NotifyIcon notifyIcon = new NotifyIcon
            {
                Icon = System.Drawing.SystemIcons.Information,
                Visible = true,
                BalloonTipTitle = title,
                BalloonTipText = message
            };

            // Asks for a 3000 ms balloon; the timer below removes the icon later.
            notifyIcon.ShowBalloonTip(3000); // hiển thị trong 3 giây

            // tự động ẩn icon sau vài giây
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // 4000 ms, one second after the requested balloon time.
            timer.Interval = 4000;
            // The timer is stopped on its first tick, so the icon is hidden and disposed exactly
            // once.
            timer.Tick += (s, e) =>
            {
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                timer.Stop();
            };
            timer.Start();
        }
        #endregion
    }
}
