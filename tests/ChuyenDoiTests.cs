/*
 * Drives the exchange-ticket form through its own event handlers against a fresh test server.
 * OnForm signs in, opens frmBanVeChuyenDoi on an STA thread and closes it afterwards. The helpers
 * Enter and ClickLine invoke the named handlers with the controls they would normally receive. The
 * first test confirms a full sale and reads the order back from the server. The others check the
 * CCCD lookup and how malformed IDs are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>Exchange ticket bound to a CCCD and an NFC code: frmBanVeChuyenDoi (issue 9).</summary>
    public class ChuyenDoiTests
    {
        /// <summary>
        /// This passenger has to exist on the test server. The lookup test expects it to resolve to
        /// a named person.
        /// </summary>
        const string CCCD = "001099012345"; // a seeded passenger

        /// <summary>Signs in against a fresh replacement server, opens the form on an STA thread and runs body on it.</summary>
        static void OnForm(Action<frmBanVeChuyenDoi> body)
        {
            // Each test starts from a new server state, so orders created by one test do not
            // affect another.
            TestBackend.StartAtCounter();
            Sta(() =>
            {
                using (var f = new frmBanVeChuyenDoi(null))
                {
                    f.Show();
                    body(f);
                    // Yes is the answer given to any box raised while closing, so closing cannot
                    // hang on a modal box.
                    Answer(f.Close, DialogResult.Yes); // closing validates txtCCCD, which may answer with a box
                }
            });
        }

        static ucVeLuotStep1ChuyenDoi StepOne(frmBanVeChuyenDoi f) => Get<ucVeLuotStep1ChuyenDoi>(f, "ucStepOne");

        static void Enter(frmBanVeChuyenDoi f, string cccd)
        {
            StepOne(f).txtCCCD.Text = cccd;
            // Setting the text alone does not trigger the lookup. Calling the Enter key handler
            // runs it the way the scanner or keyboard would.
            Call(f, "TxtCCCD_KeyDown", StepOne(f).txtCCCD, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>Clicks the line button whose line has the id, in the boarding or alighting group.</summary>
        static void ClickLine(frmBanVeChuyenDoi f, string group, string handler, int lineId)
        {
            var panel = Get<ucPanelLeftLuots>(f, "ucPanelTrai");
            var grp = Get<Control>(panel, group);
            // Each line button carries its Line in Tag. The button is chosen by that id rather
            // than by its position or text.
            var btn = grp.Controls.OfType<Button>().First(b => ((Line)b.Tag).id == lineId);
            Call(f, handler, btn, EventArgs.Empty);
        }

        [Fact]
        public void IssuesExchangeTicketWithAztecCodeFromTheFormsHandlers()
        {
            OnForm(f =>
            {
                var header = Get<ucPanelHeader>(f, "ucPanelDau");
                var category = header.grpCategoryType.Controls.OfType<Button>().First();
                // The first category button is used. Its text is later compared with the ticket's
                // category name.
                Call(f, "ButtonCatgoryType_Click", category, EventArgs.Empty);
                // Checking the radio button with product type 13 selects that product. The ticket
                // on the server must carry the same id.
                header.grpProductType.Controls.OfType<RadioButton>().First(r => ((ProductType)r.Tag).id == 13).Checked = true;
                ClickLine(f, "grpGaDi", "ButtonTuyenDi_Click", 8);
                ClickLine(f, "grpGaDen", "ButtonTuyenDen_Click", 9);
                Assert.Equal(24, StepOne(f).grpDanhSachGaLenXuong.Controls.OfType<Button>().Select(b => b.Text).Distinct().Count());
                Enter(f, CCCD);
                StepOne(f).txtMaVeNFC.Text = "NFC-0001";

                // Every box shown during confirmation is answered Yes. The list of their texts is
                // returned for checking.
                var boxes = Answer(() => Call(f, "BtnXacNhan_Click", StepOne(f).btnXacNhan, EventArgs.Empty), DialogResult.Yes);

                Assert.Single(boxes); // only the "xác nhận" question
                var stepTwo = Get<ucVeLuotStep2TM>(f, "ucStepTwoTM");
                Assert.NotNull(stepTwo);
                var card = stepTwo.pListTicket.Controls.OfType<GroupBox>().Single();
                Assert.NotNull(card.Controls.OfType<PictureBox>().Single().Image);
                // Step two shows the new order's id in its search box. That id is then used to
                // fetch the order from the server.
                long orderId = long.Parse(stepTwo.txtOrderSearch.Text);
                var order = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { ticketId = 0, orderId = orderId, username = "banve01" }).OrderItem;
                var ticket = order.tickets.Single();
                Assert.Equal(13, ticket.productTypeId);
                Assert.Equal(category.Text, ticket.categoryTypeName);
                Assert.Equal(string.Join(",", Enumerable.Range(1, 24)), order.listStations);
                // The destination label joins the first station of one line list and the last
                // station of the other with a hyphen.
                Assert.Equal(GlobalData.ListGaTuyen2A.First().stationName + "-" + GlobalData.ListGaTuyen31.Last().stationName, stepTwo.lblGaDenText.Text);
                Assert.Equal(DateTime.Today, ticket.validFrom);
                // Validity runs from today to one month later less one day.
                Assert.Equal(DateTime.Today.AddMonths(1).AddDays(-1), ticket.validUntil);
                Assert.Contains(ticket.ticketId.ToString(), card.Controls.OfType<Label>().First().Text);
                var byCCCD = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { CCCD = CCCD, username = "banve01" });
                // The ticket must also be found by searching with the passenger's CCCD alone.
                Assert.Contains(byCCCD.tickets, t => t.ticketId == ticket.ticketId);
            });
        }

        [Fact]
        public void CCCDLooksUpThePassengerAndAnUnknownOneIsNotIdentified()
        {
            OnForm(f =>
            {
                // A known CCCD raises no box and fills the name, address and birth-date labels.
                Assert.Empty(Answer(() => Enter(f, CCCD), DialogResult.Yes));
                Assert.Equal("Nguyễn Văn An", StepOne(f).lblHoTen.Text);
                Assert.Equal("Đống Đa, Hà Nội", StepOne(f).lblAddress.Text);
                Assert.Equal("12/05/1999", StepOne(f).lblNgaySinh.Text);

                // An unknown 12-digit ID raises exactly one box, saying it is not identified.
                var boxes = Answer(() => Enter(f, "001099099999"), DialogResult.Yes);
                Assert.Contains("chưa được định danh", Assert.Single(boxes));
            });
        }

        [Fact]
        public void CCCDThatIsNot12DigitsIsRefused()
        {
            OnForm(f =>
            {
                // One value is 11 digits long and the other is 12 characters ending in a letter.
                // Both must be refused.
                foreach (string bad in new[] { "00109901234", "00109901234X" })
                {
                    string before = StepOne(f).lblHoTen.Text;
                    Assert.Contains("không đúng định dạng", Assert.Single(Answer(() => Enter(f, bad), DialogResult.Yes)));
                    // The name label keeps its previous text, so a refused ID does not trigger a
                    // lookup.
                    Assert.Equal(before, StepOne(f).lblHoTen.Text);
                }
                ClickLine(f, "grpGaDi", "ButtonTuyenDi_Click", 8);
                ClickLine(f, "grpGaDen", "ButtonTuyenDen_Click", 8);
                // Here the ID is set without pressing Enter. The refusal must therefore come from
                // the confirm handler.
                StepOne(f).txtCCCD.Text = "12345";
                StepOne(f).txtMaVeNFC.Text = "NFC-0002";
                var boxes = Answer(() => Call(f, "BtnXacNhan_Click", StepOne(f).btnXacNhan, EventArgs.Empty), DialogResult.Yes);
                // Two boxes appear: the confirmation question first, then the refusal naming the
                // entered ID.
                Assert.Equal(2, boxes.Count);
                Assert.Contains("căn cước 12345", boxes[1]);
                // Step two is never created, so no order was issued.
                Assert.Null(Get<ucVeLuotStep2TM>(f, "ucStepTwoTM"));
            });
        }
    }
}
