/*
 * Tests exercise the ticket search form, its transaction history form, the NFC writer form and the
 * ticket decoder against a test backend, which each test starts at the counter first. UI steps run
 * inside Sta. Answer returns the list of message texts shown while it supplies the given dialog
 * result. Call invokes private handlers by name, Get reaches private controls, and WaitFor polls
 * until asynchronous results arrive. Expected values are built from the backend's own ticket and
 * station data through Ticket and Name, so the assertions follow the seeded data. Cards are files
 * in NfcFolder that the writer form reads and overwrites.
 */
using System.Collections.Generic;
using System.Linq;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using System.Windows.Forms;
using Xunit;
using static IxroVio.Tests.TestForms;
using Timer = System.Windows.Forms.Timer;

namespace IxroVio.Tests
{
    /// <summary>Ticket search (frmTraCuuTicket), its history (frmTransactionLog) and the NFC rewrite, issue 11.</summary>
    public class TraCuuTicketTests
    {
        /// <summary>
        /// Fetches one seeded ticket by id with order id 0; Single fails the test if the lookup
        /// returns no ticket or more than one.
        /// </summary>
        static QuayVeTicket Ticket(int id) => QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { ticketId = id, orderId = 0, username = "banve01" }).tickets.Single();

        /// <summary>
        /// Searches both line lists for the station, so Single throws if the id is missing or
        /// appears on both lines.
        /// </summary>
        static string Name(int stationId) => GlobalData.ListGaTuyen2A.Concat(GlobalData.ListGaTuyen31).Single(s => s.id == stationId).stationName;

        [Fact]
        public void SearchListsTicketCardsAndHistoryOpensTheirGateEvents()
        {
            TestBackend.StartAtCounter();
            var t = Ticket(1001); // seeded sale 3 -> 7, a day ago, with one gate event at station 3
            Sta(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                // Going 1.9 days back keeps the range under the two-day limit, which the third
                // test breaks with 2.1, and still covers the sale seeded a day ago.
                Get<ucTouchDateTimePicker>(frm, "pickerFromDate").SelectedDate = DateTime.Now.AddDays(-1.9);
                var seen = Answer(DialogResult.No); // all sellers
                Call(frm, "fnTracuuTicket_Click");
                var list = Get<Panel>(frm, "pListTicket");
                // The search fills the panel asynchronously, so the test polls until a card exists
                // before reading its labels.
                Assert.True(WaitFor(() => list.Controls.Count > 0));
                var card = list.Controls.OfType<GroupBox>().Single();
                var texts = card.Controls.OfType<Label>().Select(l => l.Text).ToList();
                // Labels are compared in order: id, validity range, origin-destination names,
                // category, product type, and the amount formatted in vi-VN, where 10000 becomes
                // "10.000" followed by VNĐ.
                Assert.Equal(new[] { "Mã vé: 1001", t.validFrom.Value.ToString("dd/MM/yyyy") + "-" + t.validUntil.Value.ToString("dd/MM/yyyy"),
                    Name(3) + "-" + Name(7), "Đối tượng: " + t.categoryTypeName, "Loại: " + t.productTypeName,
                    "Thành tiền: " + t.money.Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + " VNĐ" }, texts);

                List<string> history = null;
                // The history click is expected to block until the log form closes. The timer
                // fires while the form is open, reads the rows once (history != null stops
                // repeats) and closes the form so PerformClick returns.
                var closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    var log = Application.OpenForms.OfType<frmTransactionLog>().FirstOrDefault();
                    if (log == null || history != null) return;
                    // Each row becomes station/event from subitems 1 and 2, and the ticket id
                    // shown in the log's search box is appended last, matching the assertion
                    // below.
                    history = log.lvTicketTransaction.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[2].Text).ToList();
                    history.Add(log.txtOldTicket.Text);
                    log.Close();
                };
                closer.Start();
                card.Controls.OfType<Button>().Single(b => b.Text == "Lịch sử").PerformClick();
                closer.Stop();
                Assert.Equal(new[] { Name(3) + "/Vào ga", "1001" }, history);
                // The seller-filter question is the only message, so a search answered No raises
                // nothing else.
                Assert.Equal(new[] { "Bạn chọn YES tìm kiếm theo người bán hoặc NO tìm kết tất cả?" }, seen);
                frm.Close();
            });
        }

        [Fact]
        public void GhiNfcWritesTheTicketToACardThatDecodesToIt()
        {
            TestBackend.StartAtCounter();
            byte[] cardId = Enumerable.Range(0xA0, 16).Select(i => (byte)i).ToArray(); // sold onto this card, as frmBanVeLuots does
            byte[] otherId = Enumerable.Range(0xB0, 16).Select(i => (byte)i).ToArray();
            // Sells a fresh ticket from station 3 to 5, bound to cardId's hex string as DeviceID.
            // isOK carries the new order id, and the sold ticket is read back by that order.
            long orderId = (long)QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput { categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 5, listStations = "3,4,5",
                paymentMethod = 1, amountPaid = 10000, soBanIn = 1, Quay_Number = "Q01", CaBanVe = 2, nguoiThanhToan = "banve01", TicketTypeID = 3, DeviceID = BitConverter.ToString(cardId).Replace("-", "") }).isOK;
            var sold = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).tickets.Single();
            int ticketId = sold.ticketId.Value;
            // The two files stand for two cards placed on the reader one after the other.
            string card = System.IO.Path.Combine(NfcFolder(), "ghinfc.card");
            string other = System.IO.Path.Combine(NfcFolder(), "ghinfc2.card");
            Sta(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                Get<TextBox>(frm, "txtTicket").Text = ticketId.ToString();
                Answer(DialogResult.Yes); // my sales
                Call(frm, "fnTracuuTicket_Click");
                var list = Get<Panel>(frm, "pListTicket");
                Assert.True(WaitFor(() => list.Controls.Count > 0));
                // The Ghi NFC button opens the writer form, which then waits for a card file to
                // appear.
                list.Controls.OfType<GroupBox>().Single().Controls.OfType<Button>().Single(b => b.Text == "Ghi NFC").PerformClick();
                var writer = Application.OpenForms.OfType<frmPrintNFC>().Single();
                System.IO.File.WriteAllBytes(card, cardId.Concat(new byte[58]).ToArray()); // the card, its memory blank
                var label = Get<Label>(writer, "lblThongBao");
                Assert.True(WaitFor(() => label.Text == "Ghi thẻ thành công"), label.Text);
                Assert.Equal(Convert.FromBase64String(sold.qrCodeArrayNFC), System.IO.File.ReadAllBytes(card)); // its own card: written as sold
                // Another card: the order is bound to it first, then the ticket's new payload is written.
                System.IO.File.Delete(card);
                // Clearing the label means the next WaitFor can only succeed on the second write's
                // message, not on the first write's stale text.
                label.Text = string.Empty;
                System.IO.File.WriteAllBytes(other, otherId.Concat(new byte[58]).ToArray());
                Assert.True(WaitFor(() => label.Text == "Ghi thẻ thành công"), label.Text);
                writer.Close();
                frm.Close();
            });
            // After the forms close, the second card's bytes are decoded directly. The parser must
            // accept them and return the sold ticket's id, its amount and origin station 3. The
            // order's DeviceID must now equal the other card's hex id.
            byte[] raw = System.IO.File.ReadAllBytes(other);
            System.IO.File.Delete(other);
            SelviDex.QuayVe.reader.Helper.Init();
            var res = SelviDex.QuayVe.reader.TicketParser.DecodeTicket(raw, new SelviDex.Entities.ReaderTicket());
            Assert.Equal(1, res.isOK);
            Assert.Equal((uint)ticketId, res.ticket.Id);
            Assert.Equal(sold.money, (long)res.ticket.Tien);
            Assert.Equal(3, res.ticket.GaDi);
            Assert.Equal(BitConverter.ToString(otherId).Replace("-", ""), QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).OrderItem.DeviceID);
        }

        [Fact]
        public void SearchOverTwoDaysIsRefusedAndAFailedSearchIsReported()
        {
            TestBackend.StartAtCounter();
            Sta(() =>
            {
                var frm = new frmTraCuuTicket();
                frm.Show();
                // At 2.1 days back the range is over the limit, so the search is refused: only the
                // warning is shown and the panel stays empty.
                Get<ucTouchDateTimePicker>(frm, "pickerFromDate").SelectedDate = DateTime.Now.AddDays(-2.1);
                var seen = Answer(DialogResult.OK);
                Call(frm, "fnTracuuTicket_Click");
                Assert.Equal(new[] { "Bạn không được tìm kiếm quá 2 ngày từ ngày bắt đầu đến ngày kết thúc." }, seen);
                Assert.Empty(Get<Panel>(frm, "pListTicket").Controls);

                seen.Dispose();
                using (var calendar = new TouchCalendar()) // another month releases the old month's day cells
                {
                    var days = Get<TableLayoutPanel>(calendar, "tblDays");
                    // Keeps the last day cell of the current month so the test can check it is
                    // disposed once SetDate moves forward a month.
                    var day = days.Controls[days.Controls.Count - 1];
                    calendar.SetDate(DateTime.Today.AddMonths(1));
                    Assert.True(day.IsDisposed);
                }
                Get<ucTouchDateTimePicker>(frm, "pickerFromDate").SelectedDate = DateTime.Now.AddDays(-1);
                QuayVeBll.AdminApiUrl = "http://127.0.0.1:1/api/admin"; // the server cannot be reached
                seen = Answer(DialogResult.No);
                Call(frm, "fnTracuuTicket_Click");
                // Two messages are expected, the seller question and then the failure with the
                // "Lỗi: " prefix. The joined text is shown if the wait times out.
                Assert.True(WaitFor(() => seen.Count == 2), string.Join("; ", seen));
                Assert.StartsWith("Lỗi: ", seen[1]);
                // Restores the backend URL so later tests in the same process reach the test
                // server again.
                QuayVeBll.AdminApiUrl = TestBackend.BaseUrl + "/api/admin";
                frm.Close();
            });
        }

        [Fact]
        public void TransactionLogSearchesByTicketIdAndShowsAnUnknownScannedTicketsDates()
        {
            TestBackend.StartAtCounter();
            var t = Ticket(1002); // seeded sale 14 -> 20 on the other line, two gate events
            Sta(() =>
            {
                var log = new frmTransactionLog();
                log.Show();
                log.txtOldTicket.Text = "1002";
                // Invokes the click handler directly with a null sender and empty arguments.
                Call(log, "btnOldTicketSearch_Click", null, EventArgs.Empty);
                // The route label joins the origin and destination names the server holds for the
                // ticket.
                Assert.Equal(t.tenGaDi + "-" + t.tenGaDen, log.lblGaDiText.Text);
                Assert.Equal(new[] { Name(14) + "/Vào ga", Name(20) + "/Ra ga" }, log.lvTicketTransaction.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "/" + i.SubItems[2].Text));
                log.txtOldTicket.Text = "999998"; // no such ticket: nothing of 1002 stays shown
                Call(log, "btnOldTicketSearch_Click", null, EventArgs.Empty);
                // Every detail label must fall back to "..." when the lookup finds no ticket.
                Assert.Equal(new[] { "...", "...", "...", "...", "..." }, new[] { log.lblOldTicketStatusText, log.lblGaDiText, log.lblLoaiText, log.lblMoney, log.lblValidDateText }.Select(l => l.Text));

                // a scanned paper ticket the server does not know: its own dates, in order
                var from = new DateTime(2030, 1, 2, 8, 0, 0);
                // Builds the payload of an unknown ticket id whose validity ends three days after
                // its start. Paper wraps it with the 16 bytes 0 to 15.
                byte[] plain = ApiServer.TicketPayload.Plain(999999, 15000, 3, from, from.AddDays(3), new List<int> { 3, 4 });
                byte[] paper = ApiServer.TicketPayload.Paper(1, plain, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray());
                ((System.Threading.Tasks.Task)log.DecodeQrCodeTicket(paper)).Wait();
                // The shown range is start and end in dd/MM/yyyy, start first, three days apart.
                Assert.Equal("02/01/2030-05/01/2030", log.lblValidDateText.Text);
                log.Close();
            });
        }
    }
}
