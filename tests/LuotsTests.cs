/*
 * Drives frmBanVeLuots through its own event handlers on an STA thread, with a customer screen
 * attached and a fresh test server for each test. Open signs in and registers one answerer for
 * message boxes. That answerer also fills the CCCD dialog with cccd and confirms it. Order reads
 * the form's current order, so tests can compare the fare, the ID and the validity with the
 * server. Payment is completed by posting to the URL behind the payment QR code. Card writes go to
 * files in the folder returned by NfcFolder.
 */
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using Xunit;
using static IxroVio.Tests.TestForms;

namespace IxroVio.Tests
{
    /// <summary>
    /// frmBanVeLuots (issue 7) against the back-end replacement, driven through its own handlers on an
    /// STA thread. Message boxes are answered and their texts kept in Messages; the CCCD dialog is
    /// answered with an ID.
    /// </summary>
    public class LuotsTests
    {
        /// <summary>
        /// Texts of every message box answered since Open, in the order they were shown.
        /// </summary>
        MessageBoxes Messages;
        frmBanVeLuots form;
        frmScreen2 screen2;
        /// <summary>
        /// This is the ID typed into the CCCD dialog. The cash test expects the order to carry it.
        /// </summary>
        string cccd = "001234567890";

        /// <summary>Signs in as banve01 at counter Q01 (station 3) and opens the screen with its customer screen shown.</summary>
        void Open()
        {
            TestBackend.StartAtCounter();
            Messages = Answer(other: f =>
            {
                // The dialog is filled only while it is visible and still empty, so it is
                // confirmed once rather than on every check.
                if (f is frmPrintCCCD3 c && c.Visible && c.txtCCCD.Text == "")
                {
                    c.txtCCCD.Text = cccd;
                    c.btnDongY.PerformClick();
                }
            });
            screen2 = new frmScreen2();
            screen2.Show();
            form = new frmBanVeLuots(screen2);
            form.Show();
            // Processes pending window messages so both forms finish loading before handlers are
            // called.
            Application.DoEvents();
        }

        OrderTicketItem Order => Get<OrderTicketItem>(form, "_orderTicketItem");

        /// <summary>Clicks the button of the left panel's group (grpGaDi or grpGaDen) whose item matches.</summary>
        void Click(string grp, string handler, Func<object, bool> tag)
        {
            var group = Get<GroupBox>(Get<ucPanelLeftLuots>(form, "ucPanelTrai"), grp);
            // Buttons without a Tag are skipped before the predicate casts the Tag.
            Call(form, handler, group.Controls.OfType<Button>().First(b => b.Tag != null && tag(b.Tag)), EventArgs.Empty);
        }

        /// <summary>
        /// Switches the pricing basis by checking the radio button whose text matches, such as Zone
        /// or Ga.
        /// </summary>
        void Mode(string text) => Get<ucPanelLeftLuots>(form, "ucPanelTrai").grpChonMuaTheo.Controls.OfType<RadioButton>().First(r => r.Text == text).Checked = true;

        [Fact]
        public void CashCCCDSaleIssuesTheTicketWithItsAztecCodeAndShowsItOnTheCustomerScreen()
        {
            Sta(() =>
            {
                Open();
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 8);
                // Only the destination is chosen. The boarding side comes from the counter's
                // default.
                Call(form, "BtnXacNhanCCCD_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => form.ListTicket != null));
                var ticket = Assert.Single(form.ListTicket);
                var step2 = Get<ucVeLuotStep2TM>(form, "ucStepTwoTM");
                Assert.NotNull(step2.pListTicket.Controls.OfType<GroupBox>().Single().Controls.OfType<PictureBox>().Single().Image);
                var lines = step2.pListTicket.Controls.OfType<GroupBox>().Single().Controls.OfType<Label>().ToList();
                // If any two labels shared a Top, the distinct count would be lower than the label
                // count.
                Assert.Equal(lines.Count, lines.Select(l => l.Top).Distinct().Count()); // no line of the card covers another
                Assert.All(lines, l => Assert.True(l.Bottom <= l.Parent.Height));
                var order = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = Order.OrderId, ticketId = 0, username = "banve01" });
                Assert.Equal("Đã thanh toán", order.OrderItem.tenStatus);
                Assert.Equal(cccd, Order.CCCD);
                // Validity in whole days must equal the product's days. A null days value counts
                // as 0.
                Assert.Equal(Order.ProductTypeItem.days ?? 0, (ticket.validUntil.Value.Date - ticket.validFrom.Value.Date).Days);
                Assert.Contains(screen2.Controls.OfType<Panel>().Single().Controls.OfType<GroupBox>(), g => g.Controls.OfType<Label>().Any(l => l.Text == "Mã vé:" + ticket.ticketId));
                var shown = screen2.Controls.OfType<Panel>().Single();
                // Loading a new list onto the customer screen must dispose the panel that was
                // showing the previous one.
                screen2.LoadTicketOrderToPrint(form.ListTicket); // the next list releases the one shown
                Assert.True(shown.IsDisposed);
            });
        }

        [Fact]
        public void TransferSaleShowsThePaymentQRAndCompletesWhenThePayUrlIsCalled()
        {
            Sta(() =>
            {
                Open();
                Get<ucVeLuotStep1>(form, "ucStepOne").rdPhuongThucCK.Checked = true;
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 9);
                Call(form, "BtnXacNhanCCCD_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => Application.OpenForms.OfType<frmThanhToanQR>().Any(f => f.Visible)));
                var qr = Application.OpenForms.OfType<frmThanhToanQR>().Single();
                Assert.NotNull(Get<PictureBox>(qr, "picQRCode").Image);
                string payUrl = Get<string>(qr, "_qrCodeData");
                // A GET to the payment URL must leave the order unpaid, with orderStatus 0 and no
                // tickets yet.
                new System.Net.WebClient().DownloadString(payUrl); // showing the payment page pays nothing
                Assert.Equal(0, (int)QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = Order.OrderId, ticketId = 0, username = "banve01" }).OrderItem.orderStatus);
                Assert.Null(form.ListTicket);
                // Posting to the same URL marks the order paid. The form then fills ListTicket and
                // closes the QR form.
                new System.Net.WebClient().UploadString(payUrl, string.Empty);
                Assert.True(WaitFor(() => form.ListTicket != null && !Application.OpenForms.OfType<frmThanhToanQR>().Any()));
                Assert.Single(form.ListTicket);
                Assert.Contains(Messages, m => m.Contains("thành công"));
                Assert.Equal("Đã thanh toán", Get<ucVeLuotStep2>(form, "ucStepTwo").lblOrderStatusText.Text);
            });
        }

        [Fact]
        public void TransferSaleConfirmedInTheDialogCompletesWhenPaidAfterTenSeconds()
        {
            Sta(() =>
            {
                Open();
                Get<ucVeLuotStep1>(form, "ucStepOne").rdPhuongThucCK.Checked = true;
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 9);
                // The answerer clicks the cash dialog's confirm button once it is enabled. It is
                // disposed as soon as the handler returns.
                using (Answer(other: f => { if (f is frmThanhToanTM c && c.Visible && c.btnDongY.Enabled) c.btnDongY.PerformClick(); }))
                    Call(form, "BtnXacNhan_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => Application.OpenForms.OfType<frmThanhToanQR>().Any(f => f.Visible)));
                string payUrl = Get<string>(Application.OpenForms.OfType<frmThanhToanQR>().Single(), "_qrCodeData");
                // Waiting 11 seconds with no payment must produce no tickets, so an unpaid order
                // does not complete on its own.
                Assert.False(WaitFor(() => form.ListTicket != null, 11000));
                new System.Net.WebClient().UploadString(payUrl, string.Empty);
                Assert.True(WaitFor(() => form.ListTicket != null && !Application.OpenForms.OfType<frmThanhToanQR>().Any()));
            });
        }

        [Fact]
        public void NfcSaleWritesTheTicketToTheCardAndItReadsBack()
        {
            string folder = NfcFolder();
            byte[] id = Enumerable.Range(0xA0, 16).Select(i => (byte)i).ToArray();
            string path = Path.Combine(folder, "luots.card");
            try
            {
            Sta(() =>
            {
                Open();
                var header = Get<ucPanelHeader>(form, "ucPanelDau");
                Call(form, "ButtonCatgoryType_Click", header.grpCategoryType.Controls.OfType<Button>().First(b => ((CategoryType)b.Tag).categoryTypeId == 2), EventArgs.Empty);
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 8);
                Call(form, "BtnXacNhanNFC_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => Application.OpenForms.OfType<frmThanhToanNFC>().Any(f => f.Visible)));
                // A 16-byte card id followed by 58 zero bytes is laid on the reader as a blank
                // card.
                File.WriteAllBytes(path, id.Concat(new byte[58]).ToArray());
                Assert.True(WaitFor(() => Messages.Any(m => m.Contains("Ghi thẻ")) && !Application.OpenForms.OfType<frmThanhToanNFC>().Any()));
                Assert.Contains("Ghi thẻ thành công", Messages.Last());
                var ticket = Assert.Single(form.ListTicket);
                byte[] card = File.ReadAllBytes(path);
                // The whole card must equal the ticket's NFC payload.
                Assert.Equal(Convert.FromBase64String(ticket.qrCodeArrayNFC), card);
                // The card id bytes must come through the write unchanged.
                Assert.Equal(id, card.Take(16));
                Assert.True(form._bNFCPrint);
                // The ticket key has to be set before Helper.Init so that TicketParser can decode
                // the written card.
                GlobalData._setting.TicketSecretKey = "00067880F5E256C7C47EEF1BB4E86325E82DCEBCDFAD870F21490F3DAED05397";
                Helper.Init();
                var read = TicketParser.DecodeTicket(card, new ReaderTicket());
                Assert.Equal(1, read.isOK);
                Assert.Equal(ticket.ticketId, (int)read.ticket.Id);
            });
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void TransferNfcSaleStartedAgainWritesEachOrdersTicketToItsOwnCard()
        {
            string folder = NfcFolder();
            // The aside path is outside the reader folder. Moving a card there takes it off the
            // reader.
            string a = Path.Combine(folder, "a.card"), b = Path.Combine(folder, "b.card"), aside = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            byte[] blankA = Enumerable.Range(0xA0, 16).Select(i => (byte)i).Concat(new byte[58]).ToArray();
            byte[] blankB = Enumerable.Range(0xB0, 16).Select(i => (byte)i).Concat(new byte[58]).ToArray();
            try
            {
            Sta(() =>
            {
                Open();
                var header = Get<ucPanelHeader>(form, "ucPanelDau");
                Call(form, "ButtonCatgoryType_Click", header.grpCategoryType.Controls.OfType<Button>().First(x => ((CategoryType)x.Tag).categoryTypeId == 2), EventArgs.Empty);
                Get<ucVeLuotStep1>(form, "ucStepOne").rdPhuongThucCK.Checked = true;
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 8);
                var payUrls = new List<string>();
                foreach (var card in new[] { a, b })
                {
                    // Each pass starts another NFC sale and waits for the QR payment form. It then
                    // records that order's payment URL.
                    Call(form, "BtnXacNhanNFC_Click", null, EventArgs.Empty);
                    Assert.True(WaitFor(() => Application.OpenForms.OfType<frmThanhToanNFC>().Any(f => f.Visible)));
                    File.WriteAllBytes(card, card == a ? blankA : blankB);
                    Assert.True(WaitFor(() => Application.OpenForms.OfType<frmThanhToanQR>().Any(f => f.Visible) && !Application.OpenForms.OfType<frmThanhToanNFC>().Any()));
                    payUrls.Add(Get<string>(Application.OpenForms.OfType<frmThanhToanQR>().Single(), "_qrCodeData"));
                    if (card == a)
                    {
                        // Card A is taken off for the second sale and laid back once card B is on the reader.
                        File.Move(a, aside);
                        // Gives the form time to notice card A is gone before going back to start
                        // the sale for card B.
                        Thread.Sleep(500);
                        Call(form, "BtnQuayLai_Click", null, EventArgs.Empty);
                    }
                }
                // Card A is back on the reader before any payment, so only the paid order's own
                // card may be written.
                File.Move(aside, a);
                Func<int> writes = () => Messages.Count(m => m.StartsWith("Ghi thẻ"));
                // Paying the second order must produce exactly one write within three seconds.
                // Card A must keep its blank bytes.
                new System.Net.WebClient().UploadString(payUrls[1], string.Empty);
                Assert.True(WaitFor(() => writes() > 0));
                Assert.False(WaitFor(() => writes() > 1, 3000));
                Assert.Equal(blankA, File.ReadAllBytes(a));
                // Paying the first order produces the second write to card A.
                new System.Net.WebClient().UploadString(payUrls[0], string.Empty);
                Assert.True(WaitFor(() => writes() > 1));
                // The first 16 bytes are the card id, so only the bytes after them are compared
                // with the ticket.
                Assert.Equal(Convert.FromBase64String(form.ListTicket.Single().qrCodeArrayNFC).Skip(16), File.ReadAllBytes(a).Skip(16));
            });
            }
            finally { File.Delete(a); File.Delete(b); File.Delete(aside); }
        }

        [Fact]
        public void ZoneLineAndStationPricingGiveTheServersFare()
        {
            Sta(() =>
            {
                Open();
                // Category and product come from the order's defaults. The same values are sent to
                // each server price lookup.
                int cat = Order.CategoryItem.categoryTypeId.Value, product = Order.ProductTypeItem.id.Value;
                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 9);
                var byLine = DanhMucBll.GetPriceByTuyen(new ProductPriceTuyenInput { CategoryType = cat, ProductType = product, LoaiBangGia = 1, TuyenFromId = 8, TuyenToId = 9 });
                Assert.Equal(byLine.item.price, Order.Money);

                Mode("Zone");
                // In zone mode, the boarding zone must contain the counter's station 3.
                Assert.Contains(Order.ZoneDiItem.listStation, s => s.id == 3);
                var zoneTo = GlobalData.ListZone.Last();
                Click("grpGaDen", "ButtonZoneDen_Click", t => ((QuayVeZone)t).id == zoneTo.id);
                var byZone = DanhMucBll.GetPriceByZone(new ProductPriceZoneInput { CategoryType = cat, ProductType = product, LoaiBangGia = 1, ZoneFromId = Order.ZoneDiItem.id, ZoneToId = zoneTo.id });
                Assert.Equal(byZone.item.price, Order.Money);

                Mode("Ga");
                Assert.Equal(3, Order.GaDiItem.id);
                Click("grpGaDen", "ButtonGaDen_Click", t => ((Station)t).id == 9);
                var byStation = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput { CategoryType = cat, ProductType = product, LoaiBangGia = 1, StationFromId = 3, StationToId = 9 });
                Assert.Equal(byStation.item.price, Order.Money);
                // The station fare must be positive and differ from the line fare. This shows the
                // price really changed with the mode.
                Assert.True(Order.Money > 0 && byLine.item.price != byStation.item.price);
                Get<ucVeLuotStep1>(form, "ucStepOne").txtSoBanIn.Text = "3";
                // Three prints multiply the unit fare. The total is shown as the plain number
                // text.
                Assert.Equal((byStation.item.price * 3).ToString(), Get<ucVeLuotStep1>(form, "ucStepOne").lblThanhTien.Text);
            });
        }

        [Fact]
        public void SaleIsRefusedWithoutDestinationAndWhenTheShiftIsClosed()
        {
            Sta(() =>
            {
                Open();
                Call(form, "BtnXacNhanCCCD_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => Messages.Count > 0));
                // With no destination chosen, the sale stops with a message before anything else
                // happens.
                Assert.Contains("Bạn chưa chọn nơi đến", Messages.Last());

                Click("grpGaDen", "ButtonTuyenDen_Click", t => ((Line)t).id == 8);
                var shift = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve01", id = 0, lyDo = "", createdBy = "banve01", tienMatCuoiCa = 0 }).Item;
                // The shift is closed directly on the server while the form stays open.
                QuayVeBll.CaBanVe_DongCa(new QuayVeDongCaInput { id = shift.id, nguoiMoCa = "banve01", lyDo = "Kết ca", createdBy = "banve01", tienMatCuoiCa = 0, slPhoiVeCuoiCa = 0 });
                Call(form, "BtnXacNhanCCCD_Click", null, EventArgs.Empty);
                Assert.True(WaitFor(() => Messages.Count > 1));
                Assert.Contains("đã được đóng rồi", Messages.Last());
                Assert.Null(form.ListTicket);
                // The closed-shift refusal comes before the CCCD dialog would open, and no ticket
                // is issued.
                Assert.False(Application.OpenForms.OfType<frmPrintCCCD3>().Any());
            });
        }
    }
}
