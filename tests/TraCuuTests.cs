using System.Linq;
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>frmTraCuu: supplement (bán vé bổ sung) for an old ticket, issue 10.</summary>
    public class TraCuuTests
    {
        const string Cccd = "001099012345"; // seed: ticket 1001 (3→7) was sold with this CCCD, last gate event 170 at station 3

        /// <summary>Signs in on a fresh back end, opens frmTraCuu on an STA thread and runs the test on it with the texts of
        /// the message boxes so far; they are answered with <paramref name="answer"/> where they have that button, else OK.
        /// <paramref name="line"/> changes the signed-in counter's stations before the form opens.</summary>
        static void WithForm(System.Action<frmTraCuu, System.Collections.Generic.List<string>> test, DialogResult answer = DialogResult.OK, System.Action line = null)
        {
            TestBackend.StartAtCounter();
            line?.Invoke();
            Sta(() =>
            {
                using (var boxes = Answer(answer))
                using (var frm = new frmTraCuu())
                {
                    frm.Show();
                    Application.DoEvents();
                    test(frm, boxes);
                    frm.Close();
                }
            });
        }

        static void Search(frmTraCuu frm, string text)
        {
            Get<ucSearchTicket>(frm, "ucTraCuu").txtOldTicket.Text = text;
            Call(frm, "BtnOldTicketSearch_Click", null, System.EventArgs.Empty);
        }

        static string Name(int id) => GlobalData.ListGaTuyen2A.Single(x => x.id == id).stationName;

        static bool ConfirmEnabled(frmTraCuu frm) => Get<ucVeLuotStep1BoSung>(frm, "ucStepOne").btnXacNhan.Enabled;

        [Fact]
        public void OldTicketIsSupplementedToAFartherStationAtTheFareDifference()
        {
            WithForm((frm, boxes) =>
            {
                Search(frm, "1001");
                Assert.Empty(boxes); // the station grids end in a "..." filler cell
                Assert.True(ConfirmEnabled(frm));
                var search = Get<ucSearchTicket>(frm, "ucTraCuu");
                Assert.Equal(Name(3) + "-" + Name(7), search.lblGaDiText.Text);
                Assert.Single(search.lvTicketTransaction.Items.Cast<ListViewItem>());

                // destination: station 10, farther than the old ticket's 7
                var grpGaDen = Get<ucPanelLeft>(frm, "ucPanelTrai").grpGaDen;
                var btn10 = grpGaDen.Controls.OfType<Button>().First(b => (b.Tag as Station)?.id == 10);
                Call(frm, "ButtonGaDen_Click", btn10, System.EventArgs.Empty);
                var old = Get<QuayVeTicket>(frm, "_oldTicketItem");
                System.Func<int, long?> fareOf = category => DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput { CategoryType = category, ProductType = 1, StationFromId = 3, StationToId = 10, LoaiBangGia = 1 }).item.price;
                var fare = fareOf(1);
                var step1 = Get<ucVeLuotStep1BoSung>(frm, "ucStepOne");
                Assert.Equal((fare - old.money).ToString(), step1.txtTicketPrice.Text);
                Assert.True(fare - old.money > 0);

                // another passenger category is priced again: a student's fare to 10 is below the old ticket's
                var categories = Get<ucPanelHeader>(frm, "ucPanelDau").grpCategoryType.Controls.OfType<Button>();
                Call(frm, "ButtonCatgoryType_Click", categories.First(b => ((CategoryType)b.Tag).categoryTypeId == 2), System.EventArgs.Empty);
                Assert.True(fareOf(2) < old.money);
                Assert.Equal("0", step1.txtTicketPrice.Text);
                Call(frm, "ButtonCatgoryType_Click", categories.First(b => ((CategoryType)b.Tag).categoryTypeId == 1), System.EventArgs.Empty);
                Assert.Equal((fare - old.money).ToString(), step1.txtTicketPrice.Text);

                step1.txtNhanTienMat.Text = "50000";
                Call(frm, "TinhLaiTienTraLai");
                Assert.Equal("trả lại: " + (50000 - (fare - old.money)).Value.ToString("N0", new System.Globalization.CultureInfo("vi-VN")), step1.lblTraiLai.Text);

                Call(frm, "BtnXacNhan_Click", null, System.EventArgs.Empty);
                WaitFor(() => Get<ucVeLuotStep2TM>(frm, "ucStepTwoTM") != null);
                var step2 = Get<ucVeLuotStep2TM>(frm, "ucStepTwoTM");
                Assert.NotNull(step2);
                long orderId = long.Parse(step2.txtOrderSearch.Text);
                Assert.Contains(string.Format("Xuất 1 của yêu cầu {0} vé thành công!", orderId), boxes);
                var issued = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).tickets.Single();
                Assert.Equal(1001, issued.oldTicketId);
                Assert.Equal(fare - old.money, issued.money);
                Assert.Equal(10, issued.stationToId);
                var card = step2.pListTicket.Controls.OfType<GroupBox>().Single();
                Assert.Contains(card.Controls.OfType<Label>(), l => l.Text == "Mã vé: " + issued.ticketId + " (B)");

                // the ticket goes to the ticket printer, whatever the other printer is called
                int shown = boxes.Count;
                string printer = GlobalData._setting.PrinterName;
                GlobalData._setting.TicketPrinterName = "PDF";
                GlobalData._setting.PrinterName = "Khong co may in";
                Call(frm, "btnPrint_Click", null, System.EventArgs.Empty);
                GlobalData._setting.PrinterName = printer;
                Assert.Equal(shown, boxes.Count);

                // back to step one, where an old ticket is searched again on the station grid
                Call(frm, "BtnQuayLai_Click", null, System.EventArgs.Empty);
                Search(frm, "1001");
                Assert.Equal(shown, boxes.Count);
                Assert.True(Get<ucPanelLeft>(frm, "ucPanelTrai").Visible);
            }, DialogResult.Yes, () => GlobalData.ListGaTuyen2A = GlobalData.ListGaTuyen2A.Take(11).ToList()); // 11 stations
        }

        [Fact]
        public void OldTicketIsFoundByItsCccd()
        {
            WithForm((frm, _) =>
            {
                // a second, newer ticket sold to the same CCCD, which has entered at station 3
                var order = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput
                {
                    paymentMethod = 1, stationId = 3, stationToId = 7, price = 12000, amountPaid = 12000, categoryTypeId = 1, productTypeId = 1,
                    nguoiThanhToan = "banve01", soBanIn = 1, inOut = 0, CaBanVe = 2, Quay_Number = "Q01", CCCD = Cccd, DeviceID = "", TicketTypeID = 1,
                    listStations = "3,4,5,6,7",
                });
                var ticket = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = order.isOK, ticketId = 0, username = "banve01" }).tickets.Single();
                QuayVeBll.XacNhanXuatVeCK_GenTicketTransaction(ticket.ticketId);

                Search(frm, Cccd);
                var search = Get<ucSearchTicket>(frm, "ucTraCuu");
                Assert.Single(search.lvTicketTransaction.Items.Cast<ListViewItem>()); // that ticket's history only
                Assert.True(ConfirmEnabled(frm));
                Assert.Equal(ticket.ticketId, Get<OrderTicketItem>(frm, "_orderTicketItem").OldTicketId);
            });
        }

        [Fact]
        public void NoSupplementAfterAnExitOrOnceSupplemented()
        {
            WithForm((frm, _) =>
            {
                Search(frm, "1002"); // seed: last gate event 171 (exit)
                Assert.Equal(2, Get<ucSearchTicket>(frm, "ucTraCuu").lvTicketTransaction.Items.Count);
                Assert.False(ConfirmEnabled(frm));

                // ticket 1001 (last gate event 170) once a supplement to stations 10..12 has been sold for it
                var order = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput
                {
                    paymentMethod = 1, stationId = 10, stationToId = 12, price = 3000, amountPaid = 3000, categoryTypeId = 1, productTypeId = 1,
                    nguoiThanhToan = "banve01", soBanIn = 1, oldTicketId = 1001, inOut = 0, CaBanVe = 2, Quay_Number = "Q01", CCCD = "", DeviceID = "", TicketTypeID = 1,
                    listStations = "10,11,12",
                });
                Search(frm, "1001");
                var search = Get<ucSearchTicket>(frm, "ucTraCuu");
                Assert.Single(search.lvTicketTransaction.Items.Cast<ListViewItem>());
                Assert.False(ConfirmEnabled(frm));

                var ticket = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = order.isOK, ticketId = 0, username = "banve01" }).tickets.Single();
                Search(frm, ticket.ticketId.ToString());
                Assert.Equal(Name(10) + "-" + Name(12), search.lblGaDiText.Text); // route whose first station id has two digits
            });
        }
    }
}
