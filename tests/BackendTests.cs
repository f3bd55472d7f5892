/*
 * Drives the business-layer classes against the replacement back end, one server call or short
 * chain of calls per test. Each test first calls TestBackend.Start, and most then call
 * TestBackend.SignIn, because the layer keeps its URLs and login in static state that the tests
 * share. Sale builds the order body that the sales calls take. Decode runs a returned payload
 * through the app's TicketParser, so a test can check what the server encoded. Chains pass one
 * call's result to the next: for example, an order id from XacNhanXuatVe goes on to the
 * ticket-issue, listing and history calls.
 */
using SelviDex.Business;
using SelviDex.Dto.LoginDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>The business layer's calls against the back-end replacement (stubs/ApiServer), one job each.</summary>
    public class BackendTests
    {
        /// <summary>
        /// Order body for a trip from station 3 to station 7 with all five stations listed and
        /// price equal to the amount paid. It is valid from midnight today to 23:59:59 today, which
        /// is Today plus one day minus one second.
        /// </summary>
        static QuayVeXacNhanXuatVeInput Sale(int paymentMethod, long amount, int soBanIn = 1, string user = "banve01", int shift = 2) => new QuayVeXacNhanXuatVeInput
        {
            categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 7, listStations = "3,4,5,6,7",
            paymentMethod = paymentMethod, amountPaid = amount, price = amount, soBanIn = soBanIn, nguoiThanhToan = user,
            validFrom = DateTime.Today, validUntil = DateTime.Today.AddDays(1).AddSeconds(-1), Quay_Number = "Q01", CaBanVe = shift,
        };

        /// <summary>A ticket payload decoded by the program's own TicketParser with the settings' keys.</summary>
        static ReaderTicket Decode(string base64)
        {
            // The parser reads its key from the global settings, so each decode sets the key and
            // calls Helper.Init before decoding.
            GlobalData._setting.TicketSecretKey = "00067880F5E256C7C47EEF1BB4E86325E82DCEBCDFAD870F21490F3DAED05397";
            Helper.Init();
            var result = TicketParser.DecodeTicket(Convert.FromBase64String(base64), new ReaderTicket());
            // The ticket is returned only after this asserts isOK 1, so a payload that fails to
            // decode fails the calling test here.
            Assert.Equal(1, result.isOK);
            return result.ticket;
        }

        [Fact]
        public void BadTokenGetsHttp401AndNoData()
        {
            TestBackend.Start();
            // Stores a login whose expiry is an hour ahead but whose token the server did not
            // issue. Each call below must then fail: the order with an Unauthorized message, the
            // lines call as unsuccessful and the password change with status 0.
            InitSettingBll.LoginData = new LoginOutput { data = new LoginData { accessToken = "khong-hop-le", expiresAt = DateTime.Now.AddHours(1) } };
            var order = QuayVeBll.XacNhanXuatVe(Sale(1, 12000));
            Assert.Equal(0, order.isOK);
            Assert.Contains("Unauthorized", order.msg);
            Assert.False(DanhMucBll.GetAllLines().successed);
            Assert.Equal(0, AuthenBll.fnChangePassword(new ChangePasswordInput { CurrentPassword = "123456", NewPassword = "654321", ConfirmNewPassword = "654321" }).status);
        }

        /// <summary>The admin-base calls no screen makes: a product's price list, issuing an order's tickets, a gate entry.</summary>
        [Fact]
        public void PriceListTicketIssueAndGateEntryThatNoScreenCalls()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            // The fare from 3 to 7 is read first and then used as the price filter, so station 7
            // must be among the tuyen2A stations reachable from 3 at that price.
            var fare = DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput { CategoryType = 1, ProductType = 1, LoaiBangGia = 1, StationFromId = 3, StationToId = 7 }).item.price;
            var reachable = StationBll.GetListGaByPrice(new ListGaPriceInput { CategoryType = 1, ProductType = 1, LoaiBangGia = 1, StationID = 3, Price = fare });
            Assert.True(reachable.successed && reachable.tuyen2A.Any(x => x.id == 7));
            var all = DanhMucBll.GetAllPriceByProducType(1, 1, 1);
            Assert.True(all.successed);
            Assert.Contains(fare.Value, all.priceList);
            // An order id the server does not have issues no tickets (isOK 0), and neither does
            // the order made with paymentMethod 0 on the next line.
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe_GenTicket(99999).isOK);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe_GenTicket(QuayVeBll.XacNhanXuatVe(Sale(0, 12000, 2)).isOK).isOK);
            long orderId = QuayVeBll.XacNhanXuatVe(Sale(1, 12000, 2)).isOK.Value;
            // With soBanIn 2 this reports 2 issued, whereas the single-copy sale in
            // UserBaseTwinsWithBareBodies reports 1.
            Assert.Equal(2, QuayVeBll.XacNhanXuatVe_GenTicket(orderId).isOK);
            var ticket = new QuayVeListTicketInput { ticketId = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId }).tickets[0].ticketId };
            // A freshly issued ticket has no history (isOK 0). After one gate entry through
            // XacNhanXuatVeCK_GenTicketTransaction, the history call succeeds and its last action
            // is 170.
            Assert.Equal(0, QuayVeBll.TicketTransactionByTicketId(ticket).isOK);
            Assert.True(QuayVeBll.XacNhanXuatVeCK_GenTicketTransaction(ticket.ticketId).isOK > 0);
            var history = QuayVeBll.TicketTransactionByTicketId(ticket);
            Assert.Equal(1, history.isOK);
            Assert.Equal((byte)170, history.transactions.Last().action);
        }

        [Fact]
        public void CounterRegistration()
        {
            TestBackend.Start();
            var seeded = new QuayVeDangKyInput { station_code = "2A-03", mac_address = "00-00-00-00-00-01", quay_number = "Q01", username = "banve01" };
            // The seeded counter is found by both lookups. The fresh one gets a null id from
            // GetThongTin and a null result from CheckThongTin.
            Assert.Equal("Q01", QuayVeBll.DangKy_GetThongTin(seeded).quay_number);
            Assert.Equal("00-00-00-00-00-01", QuayVeBll.DangKy_CheckThongTin(seeded).mac_address);
            var fresh = new QuayVeDangKyInput { station_code = "2A-05", mac_address = "00-00-00-00-00-02", quay_number = "Q02", username = "banve02" };
            Assert.Null(QuayVeBll.DangKy_GetThongTin(fresh).id);
            Assert.Null(QuayVeBll.DangKy_CheckThongTin(fresh));
            // Registering an existing counter returns 0. A new one gets a positive id and is then
            // visible through the user-base twin QuayUserAPIVeBll.
            Assert.Equal(0, QuayVeBll.DangKy_CuaVe(seeded).isOK);
            Assert.True(QuayVeBll.DangKy_CuaVe(fresh).isOK > 0);
            Assert.Equal("Q02", QuayUserAPIVeBll.DangKy_CheckThongTin(fresh).quay_number);
        }

        [Fact]
        public void NfcOrderAndDeviceBinding()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            var sale = Sale(1, 12000);
            // TicketTypeID 3 on the sale yields one ticket with status 5, type 4 and a 74-byte
            // payload in qrCodeArrayNFC.
            sale.TicketTypeID = 3;
            long orderId = QuayVeBll.XacNhanXuatVe(sale).isOK.Value;
            var ticket = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem.tickets.Single();
            Assert.Equal(5, (int)ticket.ticketStatus);
            Assert.Equal(4, ticket.ticketTypeId);
            byte[] raw = Convert.FromBase64String(ticket.qrCodeArrayNFC);
            Assert.Equal(74, raw.Length);
            // Byte 22 is the version byte that TicketPayload.Nfc writes: 0x12 while no device id
            // is bound, 0x11 once one is.
            Assert.Equal(0x12, raw[22]);
            // The string is 32 hex digits, so DeviceBytes parses it into the bytes 01 to 10, which
            // open the bound payload; hence raw[0] is 1.
            string device = "0102030405060708090A0B0C0D0E0F10";
            Assert.Equal(orderId, QuayVeBll.UpdateNFCDeviceToOrder(new QuayVeUpdateDeviceNFCInput { OrderID = orderId, DeviceID = device }).isOK);
            // Listing by DeviceID alone, with no order id, must find the one ticket now bound to
            // the device.
            ticket = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { DeviceID = device }).tickets.Single();
            raw = Convert.FromBase64String(ticket.qrCodeArrayNFC);
            Assert.Equal(0x11, raw[22]);
            Assert.Equal(1, raw[0]);
            Assert.Equal((uint)ticket.ticketId, Decode(ticket.qrCodeArrayNFC).Id);
            // The first device-id byte is flipped and the big-endian CRC is rewritten over the
            // first 72 bytes, so the checksum still matches. The rejection asserted is therefore
            // the wrong-device message.
            raw[0] ^= 0xFF;
            ushort crc = Helper.ComputeCRC16(raw, 72);
            raw[72] = (byte)(crc >> 8);
            raw[73] = (byte)crc;
            Assert.Equal("Thông tin vé sai thiết bị", TicketParser.DecodeTicket(raw, new ReaderTicket()).msg);
        }

        [Fact]
        public void EmvTapHistoryByHmac()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            // Taps are looked up by a 64-hex-digit hash over today's range. Every tap returned
            // must fall on today's date, and a second hash gets isOK 0.
            var taps = QuayVeBll.TicketTransactionByHmac(new QuayVeLichSuGiaoDichInput { hmac = "A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F60718293A4B5C6D7E8F90", tuNgay = DateTime.Now, denNgay = DateTime.Now });
            Assert.True(taps.isOK > 0);
            Assert.All(taps.transactions, t => Assert.Equal(DateTime.Today, t.tgThucHien.Value.Date));
            Assert.Equal(0, QuayVeBll.TicketTransactionByHmac(new QuayVeLichSuGiaoDichInput { hmac = new string('0', 64), tuNgay = DateTime.Now, denNgay = DateTime.Now }).isOK);
        }

        [Fact]
        public void UserBaseTwinsWithBareBodies()
        {
            TestBackend.Start();
            // Signs in as the second counter user, so these calls go through QuayUserAPIVeBll in
            // that user's shift 3.
            TestBackend.SignIn("banve02@quayve.local");
            long orderId = QuayUserAPIVeBll.XacNhanXuatVe(Sale(1, 12000, user: "banve02", shift: 3)).isOK.Value;
            Assert.True(orderId > 0);
            var order = QuayUserAPIVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId });
            Assert.Equal(1, order.isOK);
            Assert.True(order.OrderItem.orderStatus > 0);
            var ticketId = QuayUserAPIVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId }).tickets.Single().ticketId;
            // The window runs from midnight to a minute ahead, so the order just made falls inside
            // it.
            Assert.Equal(1, QuayUserAPIVeBll.ListTicketByDate(new QuayVeListTicketDateInput { StationId = 3, fromDate = DateTime.Today, toDate = DateTime.Now.AddMinutes(1), Username = "banve02" }).isOK);
            Assert.True(QuayUserAPIVeBll.XacNhanXuatVeCK_GenTicketTransaction(ticketId).isOK > 0);
            Assert.Equal(1, QuayUserAPIVeBll.TicketTransactionByTicketId(new QuayVeListTicketInput { ticketId = ticketId }).isOK);
            Assert.NotEmpty(QuayUserAPIVeBll.GetListZone().ZoneItems);
            Assert.Equal(1, QuayUserAPIVeBll.XacNhanXuatVe_GenTicket(orderId).isOK);
            var momoOrder = QuayUserAPIVeBll.XacNhanXuatVe(Sale(0, 12000, user: "banve02", shift: 3)).isOK;
            // Requests a wallet payment for the unpaid paymentMethod 0 order, which must return
            // resultCode 0.
            Assert.Equal(0, QuayUserAPIVeBll.RequestMoMoPayment(new QuayVeMoMoOrderInput { orderId = momoOrder, amount = 12000 }).resultCode);
            var shift = QuayUserAPIVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve02" }).Item;
            // This shift had one paymentMethod 1 sale and one paymentMethod 0 sale, and
            // slVeTienMat must be 1. The shift id read here is what the close call needs.
            Assert.Equal(1, shift.slVeTienMat);
            Assert.True(QuayUserAPIVeBll.CaBanVe_DongCa(new QuayVeDongCaInput { id = shift.id, nguoiMoCa = "banve02", createdBy = "banve02", lyDo = "Hết ca" }).isOK > 0);
            // An order id the server does not have gives isOK 0 on the user base as well.
            Assert.Equal(0, QuayUserAPIVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = 99999 }).isOK);
        }
    }
}
