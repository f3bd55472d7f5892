/*
 * Exercises the counter's single-journey sale form, frmBanVeRa, by calling its event handlers
 * rather than through user input, and checks results both on the form and on the replacement
 * server. OnForm starts the server at a counter, points both printers at "PDF", then opens the
 * form on an STA thread and runs the test body there. Run performs an action and pumps messages
 * until a condition holds or a timeout passes. Meanwhile it confirms cash-payment dialogs and
 * collects message-box texts, so a test can assert that none appeared. Private members are read by
 * name, and ServerOrder re-reads an order from the server for comparison.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto.StationDto;
using SelviDex.Dto.QuayVeSettingDto;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>Single-journey ticket sold at the counter's station: frmBanVeRa (issue 8).</summary>
    public class BanVeRaTests
    {
        /// <summary>Signs in against a fresh replacement server, opens the form on an STA thread and runs body on it.</summary>
        static void OnForm(Action<frmBanVeRa> body)
        {
            // The business layer keeps its state statically, so every test starts from a freshly
            // started server at a counter.
            TestBackend.StartAtCounter();
            GlobalData._setting.TicketPrinterName = GlobalData._setting.PrinterName = "PDF";
            GlobalData._QRPrinter = new QRAztechPrinter(string.Empty, "PDF");
            Sta(() =>
            {
                // The using disposes the form even when the body throws; Close runs only after a
                // body that returns.
                using (var f = new frmBanVeRa(null))
                {
                    f.Show();
                    body(f);
                    f.Close();
                }
            });
        }

        static OrderTicketItem Order(frmBanVeRa f) => Get<OrderTicketItem>(f, "_orderTicketItem");
        static ucVeLuotStep1 StepOne(frmBanVeRa f) => Get<ucVeLuotStep1>(f, "ucStepOne");

        /// <summary>
        /// Pumps the form's messages until done() or the timeout, meanwhile confirming each payment
        /// dialog and answering each message box (whose texts are returned).
        /// </summary>
        static List<string> Run(Action act, Func<bool> done = null, int ms = 1500)
        {
            // seen.Add fails for a dialog already handled, so a payment dialog still open on a
            // later pass is not clicked twice.
            var seen = new HashSet<Form>();
            using (var boxes = Answer(other: f =>
            {
                if (f is frmThanhToanTM tm && tm.btnDongY.Visible && tm.btnDongY.Enabled && seen.Add(f))
                    tm.BeginInvoke(new Action(tm.btnDongY.PerformClick)); // outside this tick, so its boxes get answered
            }))
            {
                act();
                // With no done condition the wait never ends early, so the whole ms passes while
                // boxes keep being answered.
                WaitFor(done ?? (() => false), ms);
                return boxes;
            }
        }

        /// <summary>
        /// Fetches the order as banve01 with ticketId 0, giving the server's own record of status,
        /// amount, stations and tickets.
        /// </summary>
        static QuayVeOrderItem ServerOrder(long orderId) => QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).OrderItem;

        /// <summary>Ticket cards of a panel.</summary>
        static List<GroupBox> Cards(Control panel) => panel.Controls.OfType<GroupBox>().ToList();

        [Fact]
        public void CashSaleIsIssuedAtTheServerFareShownWithAztecAndPrinted()
        {
            OnForm(f =>
            {
                // The fare from station 1 to 12 must match the order's Money and the price box, so
                // the form shows the server's fare.
                var fare = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput { CategoryType = 1, ProductType = 1, StationFromId = 1, StationToId = 12, LoaiBangGia = 1 }).item.price;
                Assert.Equal(fare, Order(f).Money);
                Assert.Equal(fare.ToString(), StepOne(f).txtTicketPrice.Text);

                // Closing this cash dialog with btnNotDongY must raise OnCloseForm exactly once.
                using (var tm = new frmThanhToanTM(Order(f), GlobalData.ListGaTuyen2A)) // "Đóng" tells its subscribers once
                {
                    int closes = 0;
                    tm.OnCloseForm += (s, e) => closes++;
                    tm.Show();
                    tm.btnNotDongY.PerformClick();
                    Assert.Equal(1, closes);
                }

                var boxes = Run(() => Call(f, "BtnXacNhan_Click", StepOne(f).btnXacNhan, EventArgs.Empty), ms: 2500);
                Assert.Equal(new string[0], boxes); // no shift/price error and no printer error from the print a second later

                // Confirmation stores the server's order id in the form's order item, which the
                // server-side checks below use.
                long orderId = Order(f).OrderId.Value;
                Assert.True(orderId > 0);
                var order = ServerOrder(orderId);
                Assert.True(order.orderStatus > 0);
                Assert.Equal(fare, order.amountPaid);
                // The issued order's station list is just "3".
                Assert.Equal("3", order.listStations);
                var step2 = Get<ucVeLuotStep2TM>(f, "ucStepTwoTM");
                var card = Assert.Single(Cards(step2.pListTicket));
                Assert.Contains("Mã vé:" + order.tickets[0].ticketId, card.Controls.OfType<Label>().First().Text);
                Assert.NotNull(card.Controls.OfType<PictureBox>().Single().Image);

                // "Hiển thị lại vé" reloads the order from the server.
                step2.pListTicket.Controls.Clear();
                step2.lblOrderStatusText.Text = string.Empty;
                Assert.Equal(new string[0], Run(() => Call(f, "btnOrderSearch_Click", step2.btnOrderSearch, EventArgs.Empty), ms: 0));
                Assert.Equal(order.tenStatus, step2.lblOrderStatusText.Text);
                Assert.NotNull(Assert.Single(Cards(step2.pListTicket)).Controls.OfType<PictureBox>().Single().Image);
            });
        }

        [Fact]
        public void TransferSaleShowsPaymentQrAndCompletesWhenPaidEachTime()
        {
            OnForm(f =>
            {
                var ids = new List<long>();
                // The route text is kept so that, after going back for the second sale, the form
                // can be checked to show the same stations.
                string route = StepOne(f).lblGaDiText.Text; // the line's start and end stations
                for (int sale = 0; sale < 2; sale++) // the second sale in the same form gets its own QR window
                {
                    if (sale > 0)
                        Call(f, "BtnQuayLai_Click", null, EventArgs.Empty);
                    Assert.Equal(route, StepOne(f).lblGaDiText.Text);
                    StepOne(f).rdPhuongThucCK.Checked = true;
                    // The radio button is checked and its handler called directly; transfer must
                    // set PaymentMethod to 0.
                    Call(f, "RadioButtonPhuongThucTT_CheckedChanged", StepOne(f).rdPhuongThucCK, EventArgs.Empty);
                    Assert.Equal(0, Order(f).PaymentMethod);

                    frmThanhToanQR qr = null;
                    // Waits up to 3000 ms for a QR payment window to open, keeping the first one
                    // found.
                    var boxes = Run(() => Call(f, "BtnXacNhan_Click", StepOne(f).btnXacNhan, EventArgs.Empty),
                        () => (qr = Application.OpenForms.OfType<frmThanhToanQR>().FirstOrDefault()) != null, 3000);
                    Assert.Equal(new string[0], boxes);
                    Assert.NotNull(qr);
                    long orderId = Order(f).OrderId.Value;
                    // Each sale must create a new order: the id may not repeat across loop passes.
                    Assert.DoesNotContain(orderId, ids);
                    ids.Add(orderId);
                    // Before payment the server shows the order with status 0 or null.
                    Assert.Equal(0, ServerOrder(orderId).orderStatus ?? 0);
                    // The pay URL is read from the QR window's _qrCodeData member and is posted to
                    // below to pay the order.
                    string payUrl = Get<string>(qr, "_qrCodeData");
                    Assert.NotNull(qr.Controls.Find("picQRCode", true).OfType<PictureBox>().Single().Image);

                    var step2 = Get<ucVeLuotStep2>(f, "ucStepTwo");
                    using (var http = new HttpClient())
                        Assert.True(http.PostAsync(payUrl, null).Result.IsSuccessStatusCode);
                    boxes = Run(() => { }, () => qr.IsDisposed && Cards(step2.pWebView).Any(), 5000);
                    Run(() => { }, ms: 1500); // the print starts a second after the tickets show
                    Assert.Equal(new string[0], boxes);
                    Assert.True(qr.IsDisposed);
                    Assert.True(ServerOrder(orderId).orderStatus > 0);
                    Assert.NotNull(Assert.Single(Cards(step2.pWebView)).Controls.OfType<PictureBox>().Single().Image);
                }

                // A wallet request that fails shows its error and opens no QR window.
                Call(f, "BtnQuayLai_Click", null, EventArgs.Empty);
                // Pointing the user API at a path the server lacks makes the wallet request fail.
                QuayVeBll.UserApiUrl = TestBackend.BaseUrl + "/api/none";
                var failed = Run(() => Call(f, "BtnXacNhan_Click", StepOne(f).btnXacNhan, EventArgs.Empty), ms: 2000);
                // Exactly one message box appears, and its text starts with "Lỗi: ".
                Assert.StartsWith("Lỗi: ", Assert.Single(failed));
                Assert.Empty(Application.OpenForms.OfType<frmThanhToanQR>());
            });
        }

        [Fact]
        public void CashReceivedOverTenMillionIsResetElseChangeIsShown()
        {
            OnForm(f =>
            {
                long fare = Order(f).Money.Value;
                var txt = StepOne(f).txtNhanTienMat;
                // Receiving 50000 shows the change, 50000 minus the fare, in vi-VN grouping; a
                // 12000 fare would give "trả lại: 38.000".
                txt.Text = "50000";
                Call(f, "TxtNhanTienMat_Validating", txt, new CancelEventArgs());
                Assert.Equal("trả lại: " + (50000 - fare).ToString("N0", new System.Globalization.CultureInfo("vi-VN")), StepOne(f).lblTraiLai.Text);

                // One over ten million is rejected: the box is reset to "0" and the change label
                // to "...".
                txt.Text = "10000001";
                Call(f, "TxtNhanTienMat_Validating", txt, new CancelEventArgs());
                Assert.Equal("0", txt.Text);
                Assert.Equal("...", StepOne(f).lblTraiLai.Text);
            });
        }
    }
}
