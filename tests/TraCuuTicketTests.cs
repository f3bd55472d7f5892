using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace IxroVio.Tests
{
    /// <summary>Ticket search (frmTraCuuTicket), its history (frmTransactionLog) and the NFC rewrite, issue 11.</summary>
    public class TraCuuTicketTests
    {
        static QuayVeTicket Ticket(int id) => QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { ticketId = id, orderId = 0, username = "banve01" }).tickets.Single();

        static string Name(int stationId) => GlobalData.ListGaTuyen2A.Concat(GlobalData.ListGaTuyen31).Single(s => s.id == stationId).stationName;

        [Fact]
        public void SearchListsTicketCardsAndHistoryOpensTheirGateEvents()
        {
            TraCuuUi.SignIn();
            var t = Ticket(1001); // seeded sale 3 -> 7, a day ago, with one gate event at station 3
            TraCuuUi.Run(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                TraCuuUi.Get<ucTouchDateTimePicker>(frm, "pickerFromDate").SelectedDate = DateTime.Now.AddDays(-1.9);
                var seen = TraCuuUi.Answer("No"); // all sellers
                TraCuuUi.Call(frm, "fnTracuuTicket_Click");
                var list = TraCuuUi.Get<Panel>(frm, "pListTicket");
                Assert.True(TraCuuUi.WaitFor(() => list.Controls.Count > 0));
                var card = list.Controls.OfType<GroupBox>().Single();
                var texts = card.Controls.OfType<Label>().Select(l => l.Text).ToList();
                Assert.Equal(new[] { "Mã vé: 1001", t.validFrom.Value.ToString("dd/MM/yyyy") + "-" + t.validUntil.Value.ToString("dd/MM/yyyy"),
                    Name(3) + "-" + Name(7), "Đối tượng: " + t.categoryTypeName, "Loại: " + t.productTypeName,
                    "Thành tiền: " + t.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" }, texts);

                List<string> history = null;
                var closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    var log = Application.OpenForms.OfType<frmTransactionLog>().FirstOrDefault();
                    if (log == null || history != null) return;
                    history = log.lvTicketTransaction.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[2].Text).ToList();
                    history.Add(log.txtOldTicket.Text);
                    log.Close();
                };
                closer.Start();
                card.Controls.OfType<Button>().Single(b => b.Text == "Lịch sử").PerformClick();
                closer.Stop();
                Assert.Equal(new[] { Name(3) + "/Vào ga", "1001" }, history);
                Assert.Equal(new[] { "Bạn chọn YES tìm kiếm theo người bán hoặc NO tìm kết tất cả?" }, seen);
                frm.Close();
            });
        }

        [Fact]
        public void GhiNfcWritesTheTicketToACardThatDecodesToIt()
        {
            TraCuuUi.SignIn();
            byte[] cardId = Enumerable.Range(0xA0, 16).Select(i => (byte)i).ToArray(); // sold onto this card, as frmBanVeLuots does
            long orderId = (long)QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput { categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 5, listStations = "3,4,5",
                paymentMethod = 1, amountPaid = 10000, soBanIn = 1, Quay_Number = "Q01", CaBanVe = 2, nguoiThanhToan = "banve01", TicketTypeID = 3, DeviceID = BitConverter.ToString(cardId).Replace("-", "") }).isOK;
            int ticketId = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).tickets.Single().ticketId.Value;
            if (string.IsNullOrEmpty(GlobalData._setting.NFCFOLDER))
                GlobalData._setting.NFCFOLDER = "nfc"; // as appsettings.json
            SelviDex.QuayVe.reader.NFCCard.LookupCard("Access IS NFC0 0"); // the reader runs once per process: use its folder
            var reader = (Stubs.NfcReader.NfcFolderReader)typeof(SelviDex.QuayVe.reader.NFCCard).GetField("reader", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string card = System.IO.Path.Combine(reader.Folder, "ghinfc.card");
            TraCuuUi.Run(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                TraCuuUi.Get<TextBox>(frm, "txtTicket").Text = ticketId.ToString();
                TraCuuUi.Answer("Yes"); // my sales
                TraCuuUi.Call(frm, "fnTracuuTicket_Click");
                var list = TraCuuUi.Get<Panel>(frm, "pListTicket");
                Assert.True(TraCuuUi.WaitFor(() => list.Controls.Count > 0));
                list.Controls.OfType<GroupBox>().Single().Controls.OfType<Button>().Single(b => b.Text == "Ghi NFC").PerformClick();
                var writer = Application.OpenForms.OfType<frmPrintNFC>().Single();
                System.IO.File.WriteAllBytes(card, cardId.Concat(new byte[58]).ToArray()); // the card, its memory blank
                var label = TraCuuUi.Get<Label>(writer, "lblThongBao");
                Assert.True(TraCuuUi.WaitFor(() => label.Text == "Ghi thẻ thành công"), label.Text);
                writer.Close();
                frm.Close();
            });
            byte[] raw = System.IO.File.ReadAllBytes(card);
            System.IO.File.Delete(card);
            SelviDex.QuayVe.reader.Helper.Init();
            var res = SelviDex.QuayVe.reader.TicketParser.DecodeTicket(raw, new SelviDex.Entities.ReaderTicket());
            Assert.Equal((uint)ticketId, res.ticket.Id);
        }

        [Fact]
        public void SearchOverTwoDaysIsRefused()
        {
            TraCuuUi.SignIn();
            TraCuuUi.Run(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                TraCuuUi.Get<ucTouchDateTimePicker>(frm, "pickerFromDate").SelectedDate = DateTime.Now.AddDays(-2.1);
                var seen = TraCuuUi.Answer("OK");
                TraCuuUi.Call(frm, "fnTracuuTicket_Click");
                Assert.Equal(new[] { "Bạn không được tìm kiếm quá 2 ngày từ ngày bắt đầu đến ngày kết thúc." }, seen);
                Assert.Empty(TraCuuUi.Get<Panel>(frm, "pListTicket").Controls);
                frm.Close();
            });
        }

        [Fact]
        public void TransactionLogSearchesByTicketIdAndShowsAnUnknownScannedTicketsDates()
        {
            TraCuuUi.SignIn();
            var t = Ticket(1002); // seeded sale 14 -> 20 on the other line, two gate events
            TraCuuUi.Run(() =>
            {
                var log = new frmTransactionLog();
                log.Show();
                log.txtOldTicket.Text = "1002";
                TraCuuUi.Call(log, "btnOldTicketSearch_Click", null, EventArgs.Empty);
                Assert.Equal(t.tenGaDi + "-" + t.tenGaDen, log.lblGaDiText.Text);
                Assert.Equal(new[] { Name(14) + "/Vào ga", Name(20) + "/Ra ga" }, log.lvTicketTransaction.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[2].Text));

                // a scanned paper ticket the server does not know: its own dates, in order
                var from = new DateTime(2030, 1, 2, 8, 0, 0);
                byte[] plain = ApiServer.TicketPayload.Plain(999999, 15000, 3, from, from.AddDays(3), new List<int> { 3, 4 });
                byte[] paper = ApiServer.TicketPayload.Paper(1, plain, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray());
                ((System.Threading.Tasks.Task)log.DecodeQrCodeTicket(paper)).Wait();
                Assert.Equal("02/01/2030-05/01/2030", log.lblValidDateText.Text);
                log.Close();
            });
        }
    }

    /// <summary>Drives the lookup/shift forms: an STA thread, private members, message boxes answered.</summary>
    static class TraCuuUi
    {
        /// <summary>Fresh server, banve01 signed in, the counter's station and the line stations loaded as sign-in does.</summary>
        public static void SignIn()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            GlobalData._setting.StationID = 3;
            GlobalData._setting.TicketSecretKey = "000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F";
            GlobalData._station = StationBll.GetStationByID(3).station;
            var list = StationBll.GetListStationByTuyen();
            GlobalData.ListGaTuyen2A = list.tuyen2A;
            GlobalData.ListGaTuyen31 = list.tuyen31;
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var t = new Thread(() => { try { body(); } catch (Exception ex) { error = ex; } });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null)
                throw new Exception(error.ToString());
        }

        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>From now on every message box on this thread is read into the list and answered with the button `answer`.</summary>
        public static List<string> Answer(string answer)
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    seen.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    f.Controls.OfType<Button>().First(b => b.Text == answer).PerformClick();
                }
            };
            timer.Start();
            return seen;
        }

        /// <summary>Pumps messages until the condition holds or 10 s pass.</summary>
        public static bool WaitFor(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }
    }
}
