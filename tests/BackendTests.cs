using System.Net.Http;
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
                static QuayVeXacNhanXuatVeInput Sale(int paymentMethod, long amount, int soBanIn = 1, string user = "banve01", int shift = 2) => new QuayVeXacNhanXuatVeInput
        {
            categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 7, listStations = "3,4,5,6,7",
            paymentMethod = paymentMethod, amountPaid = amount, price = amount, soBanIn = soBanIn, nguoiThanhToan = user,
            validFrom = DateTime.Today, validUntil = DateTime.Today.AddDays(1).AddSeconds(-1), Quay_Number = "Q01", CaBanVe = shift,
        };

        /// <summary>A ticket payload decoded by the program's own TicketParser with the settings' keys.</summary>
        static ReaderTicket Decode(string base64)
        {
            GlobalData._setting.TicketSecretKey = "000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F";
            Helper.Init();
            var result = TicketParser.DecodeTicket(Convert.FromBase64String(base64), new ReaderTicket());
            Assert.Equal(1, result.isOK);
            return result.ticket;
        }

        [Fact]
        public void SignInAndChangePassword()
        {
            TestBackend.Start();
            var login = TestBackend.SignIn();
            Assert.Equal(200, login.status);
            Assert.Equal("banve01", login.data.user.userName);
            Assert.True(login.data.expiresAt > DateTime.Now);
            var wrong = Assert.Throws<Exception>(() => AuthenBll.fnChangePassword(new ChangePasswordInput { CurrentPassword = "000000", NewPassword = "654321", ConfirmNewPassword = "654321" }));
            Assert.Contains("không đúng", wrong.Message);
            Assert.Equal(200, AuthenBll.fnChangePassword(new ChangePasswordInput { CurrentPassword = "123456", NewPassword = "654321", ConfirmNewPassword = "654321" }).status);
            Assert.Throws<Exception>(() => TestBackend.SignIn());
            Assert.Equal(200, TestBackend.SignIn(password: "654321").status);
        }

        [Fact]
        public void BadTokenGetsHttp401AndNoData()
        {
            TestBackend.Start();
            InitSettingBll.LoginData = new LoginOutput { data = new LoginData { accessToken = "khong-hop-le", expiresAt = DateTime.Now.AddHours(1) } };
            var order = QuayVeBll.XacNhanXuatVe(Sale(1, 12000));
            Assert.Equal(0, order.isOK);
            Assert.Contains("Unauthorized", order.msg);
            Assert.False(DanhMucBll.GetAlLines().successed);
            Assert.Equal(0, AuthenBll.fnChangePassword(new ChangePasswordInput { CurrentPassword = "123456", NewPassword = "654321", ConfirmNewPassword = "654321" }).status);
        }

        [Fact]
        public void CatalogueStationsAndZones()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            Assert.Equal(new int?[] { 8, 9 }, DanhMucBll.GetAlLines().lineEntities.Select(l => l.id));
            Assert.Contains(DanhMucBll.GetProductTypesByLoaiVe(1).Items, p => p.id == 11);
            Assert.Equal(1, DanhMucBll.GetProductTypesByLoaiVe(0).Items[0].id);
            Assert.Contains(DanhMucBll.GetAllCategoryType().Items, c => c.categoryTypeId == 3);
            var station = StationBll.GetStationByID(3);
            Assert.True(station.successed);
            Assert.Equal(8, station.station.lineId);
            var lines = StationBll.GetListStationByTuyen();
            Assert.Equal(Enumerable.Range(1, 12), lines.tuyen2A.Select(s => s.id.Value));
            Assert.Equal(Enumerable.Range(13, 12), lines.tuyen31.Select(s => s.id.Value));
            var zones = QuayVeBll.GetListZone();
            Assert.Equal(1, zones.isOK);
            Assert.Contains(zones.ZoneItems, z => z.listStation.Any(s => s.id == 3));
        }

        [Fact]
        public void FaresByStationsZonesLinesAndPrice()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            ProductPriceOutput Ga(int cat, int loai, int from, int to) => DanhMucBll.GetPriceByGaDiDen(new ProductPriceGaInput { CategoryType = cat, ProductType = 1, LoaiBangGia = loai, StationFromId = from, StationToId = to });
            var there = Ga(1, 1, 3, 7).item;
            Assert.True(there.price > 1000);
            Assert.Equal(there.price, Ga(1, 1, 7, 3).item.price);
            Assert.True(Ga(1, 1, 3, 12).item.price > there.price);
            Assert.Equal(0, Ga(3, 1, 3, 7).item.price);
            Assert.NotNull(Ga(1, 0, 3, 7).item);
            var zone = DanhMucBll.GetPriceByZone(new ProductPriceZoneInput { CategoryType = 1, ProductType = 11, LoaiBangGia = 1, ZoneFromId = 2, ZoneToId = 1 });
            Assert.True(zone.item.price > 1000);
            var line = DanhMucBll.GetPriceByTuyen(new ProductPriceTuyenInput { CategoryType = 1, ProductType = 13, LoaiBangGia = 1, TuyenFromId = 9, TuyenToId = 8 });
            Assert.True(line.item.price > 1000);
            var all = DanhMucBll.GetAllPriceByProducType(1, 1, 1);
            Assert.True(all.successed);
            Assert.Contains(there.price.Value, all.priceList);
            var reach = StationBll.GetListGaByPrice(new ListGaPriceInput { CategoryType = 1, ProductType = 1, LoaiBangGia = 1, StationID = 3, Price = there.price });
            Assert.Contains(reach.tuyen2A, s => s.id == 7);
            Assert.DoesNotContain(reach.tuyen2A, s => s.id == 12);
            Assert.All(reach.tuyen2A, s => Assert.True(Ga(1, 1, 3, s.id.Value).item.price <= there.price));
        }

        [Fact]
        public void CashOrderIsPaidWithTicketsAndHistory()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            var sale = Sale(1, 12000, 2);
            sale.CCCD = "001099012345";
            long orderId = QuayVeBll.XacNhanXuatVe(sale).isOK.Value;
            Assert.True(orderId > 0);
            var order = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem;
            Assert.True(order.orderStatus > 0);
            Assert.Equal(24000, order.amountPaid);
            Assert.Equal(2, order.tickets.Count);
            var ticket = order.tickets[0];
            Assert.Equal(0, (int)ticket.ticketStatus);
            Assert.Equal(1, ticket.ticketTypeId);
            Assert.NotNull(ticket.qrCodeData);
            Assert.Equal(37, Convert.FromBase64String(ticket.qrCodeArrayByte).Length);
            var paper = Decode(ticket.qrCodeArrayByte);
            Assert.Equal((uint)ticket.ticketId, paper.Id);
            Assert.Equal(12000u, paper.Tien);
            Assert.Equal(3, paper.GaDi);
            Assert.Equal(1, paper.Loaive);
            Assert.Equal(ticket.validFrom, paper.NgayHieuLuc);
            Assert.Equal(ticket.validUntil, paper.NgayHetHan);

            Assert.Equal(2, QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId }).isOK);
            Assert.Equal(ticket.ticketId, QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = 0, ticketId = ticket.ticketId }).tickets.Single().ticketId);
            var byCccd = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = 0, ticketId = 0, CCCD = "001099012345" }).tickets;
            Assert.Equal(orderId, byCccd[0].orderId);
            Assert.Equal(3, byCccd.Count);
            var today = QuayVeBll.ListTicketByDate(new QuayVeListTicketDateInput { StationId = 3, fromDate = DateTime.Today, toDate = DateTime.Now.AddMinutes(1), Username = "banve01" });
            Assert.Equal(2, today.isOK);

            Assert.Equal(0, QuayVeBll.TicketTransactionByTicketId(new QuayVeListTicketInput { ticketId = ticket.ticketId }).isOK);
            Assert.True(QuayVeBll.XacNhanXuatVeCK_GenTicketTransaction(ticket.ticketId).isOK > 0);
            var history = QuayVeBll.TicketTransactionByTicketId(new QuayVeListTicketInput { ticketId = ticket.ticketId });
            Assert.Equal(1, history.isOK);
            Assert.Equal((byte)170, history.transactions.Last().action);
            var cccdHistory = QuayVeBll.TicketTransactionByTicketId(new QuayVeListTicketInput { ticketId = 0, CCCD = "001099012345" });
            Assert.Equal(2, cccdHistory.isOK);
        }

        [Fact]
        public void OrderRefusalsAndUnknownOrder()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe(Sale(1, 12000, shift: 3)).isOK);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe(Sale(1, 500)).isOK);
            var free = Sale(1, 0);
            free.categoryTypeId = 3;
            Assert.True(QuayVeBll.XacNhanXuatVe(free).isOK > 0);
            // Supplements: seeded ticket 1001's last gate event is an entry (170), 1002's is an exit.
            var supplement = Sale(1, 0);
            supplement.oldTicketId = 1002;
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe(supplement).isOK);
            supplement.oldTicketId = 1001;
            long supplementId = QuayVeBll.XacNhanXuatVe(supplement).isOK.Value;
            Assert.True(QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = supplementId }).tickets.Single().isSupplementary);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe(supplement).isOK);
            var unknown = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = 99999 });
            Assert.Equal(0, unknown.isOK);
            Assert.Null(unknown.OrderItem);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe_GenTicket(99999).isOK);
        }

        [Fact]
        public void TransferOrderStaysUnpaidUntilPayUrlIsCalled()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            long orderId = QuayVeBll.XacNhanXuatVe(Sale(0, 12000, 2)).isOK.Value;
            var order = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem;
            Assert.Equal(0, (int)order.orderStatus);
            Assert.Empty(order.tickets);
            Assert.Equal(0, QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId }).isOK);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe_GenTicket(orderId).isOK);
            Assert.Equal(1, QuayVeBll.RequestMoMoPayment(new QuayVeMoMoOrderInput { orderId = orderId, amount = 1, orderInfo = "x", lang = "vi" }).resultCode);
            var momo = QuayVeBll.RequestMoMoPayment(new QuayVeMoMoOrderInput { orderId = orderId, amount = order.amountPaid, orderInfo = "Thanh toán", lang = "vi" });
            Assert.Equal(0, momo.resultCode);
            Assert.False(string.IsNullOrEmpty(momo.qrCodeUrl));
            Assert.Equal(0, (int)QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem.orderStatus);
            using (var client = new HttpClient())
            {
                Assert.True(client.GetAsync(momo.payUrl).GetAwaiter().GetResult().IsSuccessStatusCode);
                Assert.Equal(0, (int)QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem.orderStatus);
                Assert.True(client.PostAsync(momo.payUrl, null).GetAwaiter().GetResult().IsSuccessStatusCode);
            }
            order = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem;
            Assert.True(order.orderStatus > 0);
            Assert.Equal(2, order.tickets.Count);
            Assert.Equal(2, QuayVeBll.XacNhanXuatVe_GenTicket(orderId).isOK);
            Assert.Equal(1, QuayVeBll.RequestMoMoPayment(new QuayVeMoMoOrderInput { orderId = orderId, amount = order.amountPaid }).resultCode);
        }

        [Fact]
        public void ShiftTotalsAndClose()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            QuayVeBll.XacNhanXuatVe(Sale(1, 12000, 2));
            QuayVeBll.XacNhanXuatVe(Sale(0, 15000));
            var shift = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve01" });
            Assert.Equal(1, shift.isOK);
            Assert.Equal(1, (int)shift.Item.trangThai);
            Assert.Equal("Q01", shift.Item.quayVe_Number);
            Assert.Equal(2, shift.Item.slVeTienMat);
            Assert.Equal(24000, shift.Item.tienMat);
            Assert.Equal(0, shift.Item.slVeTienCK);
            var close = new QuayVeDongCaInput { id = shift.Item.id, nguoiMoCa = "banve02", createdBy = "banve02", lyDo = "Hết ca", tienMatCuoiCa = 524000, slPhoiVeCuoiCa = 198 };
            Assert.Equal(0, QuayVeBll.CaBanVe_DongCa(close).isOK);
            close.nguoiMoCa = close.createdBy = "banve01";
            Assert.True(QuayVeBll.CaBanVe_DongCa(close).isOK > 0);
            Assert.Equal(0, QuayVeBll.CaBanVe_DongCa(close).isOK);
            var closed = QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve01" }).Item;
            Assert.Equal(2, (int)closed.trangThai);
            Assert.Equal(524000, closed.tienMatCuoiCa);
            Assert.Equal(0, QuayVeBll.XacNhanXuatVe(Sale(1, 12000)).isOK);
            Assert.Equal(0, QuayVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "khongco" }).isOK);
        }

        [Fact]
        public void PassengerLookupByCccd()
        {
            TestBackend.Start();
            var known = QuayVeBll.GetPassengerAccountByCCCD(new PassengerAccountInput { CCCD = "001099012345" });
            Assert.True(known.passengerId > 0);
            Assert.False(string.IsNullOrEmpty(known.fullName));
            Assert.NotNull(known.birthDate);
            Assert.False(QuayVeBll.GetPassengerAccountByCCCD(new PassengerAccountInput { CCCD = "001000000000" })?.passengerId > 0);
        }

        [Fact]
        public void CounterRegistration()
        {
            TestBackend.Start();
            var seeded = new QuayVeDangKyInput { station_code = "2A-03", mac_address = "00-00-00-00-00-01", quay_number = "Q01", username = "banve01" };
            Assert.Equal("Q01", QuayVeBll.DangKy_GetThongTin(seeded).quay_number);
            Assert.Equal("00-00-00-00-00-01", QuayVeBll.DangKy_CheckThongTin(seeded).mac_address);
            var fresh = new QuayVeDangKyInput { station_code = "2A-05", mac_address = "00-00-00-00-00-02", quay_number = "Q02", username = "banve02" };
            Assert.Null(QuayVeBll.DangKy_GetThongTin(fresh).id);
            Assert.Null(QuayVeBll.DangKy_CheckThongTin(fresh));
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
            sale.TicketTypeID = 3;
            long orderId = QuayVeBll.XacNhanXuatVe(sale).isOK.Value;
            var ticket = QuayVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId }).OrderItem.tickets.Single();
            Assert.Equal(5, (int)ticket.ticketStatus);
            Assert.Equal(4, ticket.ticketTypeId);
            byte[] raw = Convert.FromBase64String(ticket.qrCodeArrayNFC);
            Assert.Equal(74, raw.Length);
            Assert.Equal(0x12, raw[22]);
            string device = "0102030405060708090A0B0C0D0E0F10";
            Assert.Equal(orderId, QuayVeBll.UpdateNFCDeviceToOrder(new QuayVeUpdateDeviceNFCInput { OrderID = orderId, DeviceID = device }).isOK);
            ticket = QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { DeviceID = device }).tickets.Single();
            raw = Convert.FromBase64String(ticket.qrCodeArrayNFC);
            Assert.Equal(0x11, raw[22]);
            Assert.Equal(1, raw[0]);
            Assert.Equal((uint)ticket.ticketId, Decode(ticket.qrCodeArrayNFC).Id);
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
            var taps = QuayVeBll.TicketTransactionByHmac(new QuayVeLichSuGiaoDichInput { hmac = "A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F60718293A4B5C6D7E8F90", tuNgay = DateTime.Now, denNgay = DateTime.Now });
            Assert.True(taps.isOK > 0);
            Assert.All(taps.transactions, t => Assert.Equal(DateTime.Today, t.tgThucHien.Value.Date));
            Assert.Equal(0, QuayVeBll.TicketTransactionByHmac(new QuayVeLichSuGiaoDichInput { hmac = new string('0', 64), tuNgay = DateTime.Now, denNgay = DateTime.Now }).isOK);
        }

        [Fact]
        public void UserBaseTwinsWithBareBodies()
        {
            TestBackend.Start();
            TestBackend.SignIn("banve02@quayve.local");
            long orderId = QuayUserAPIVeBll.XacNhanXuatVe(Sale(1, 12000, user: "banve02", shift: 3)).isOK.Value;
            Assert.True(orderId > 0);
            var order = QuayUserAPIVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = orderId });
            Assert.Equal(1, order.isOK);
            Assert.True(order.OrderItem.orderStatus > 0);
            var ticketId = QuayUserAPIVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId }).tickets.Single().ticketId;
            Assert.Equal(1, QuayUserAPIVeBll.ListTicketByDate(new QuayVeListTicketDateInput { StationId = 3, fromDate = DateTime.Today, toDate = DateTime.Now.AddMinutes(1), Username = "banve02" }).isOK);
            Assert.True(QuayUserAPIVeBll.XacNhanXuatVeCK_GenTicketTransaction(ticketId).isOK > 0);
            Assert.Equal(1, QuayUserAPIVeBll.TicketTransactionByTicketId(new QuayVeListTicketInput { ticketId = ticketId }).isOK);
            Assert.NotEmpty(QuayUserAPIVeBll.GetListZone().ZoneItems);
            Assert.Equal(1, QuayUserAPIVeBll.XacNhanXuatVe_GenTicket(orderId).isOK);
            var momoOrder = QuayUserAPIVeBll.XacNhanXuatVe(Sale(0, 12000, user: "banve02", shift: 3)).isOK;
            Assert.Equal(0, QuayUserAPIVeBll.RequestMoMoPayment(new QuayVeMoMoOrderInput { orderId = momoOrder, amount = 12000 }).resultCode);
            var shift = QuayUserAPIVeBll.CaBanVe_GetItemByNguoiMoCa(new QuayVeDongCaInput { nguoiMoCa = "banve02" }).Item;
            Assert.Equal(1, shift.slVeTienMat);
            Assert.True(QuayUserAPIVeBll.CaBanVe_DongCa(new QuayVeDongCaInput { id = shift.id, nguoiMoCa = "banve02", createdBy = "banve02", lyDo = "Hết ca" }).isOK > 0);
            Assert.Equal(0, QuayUserAPIVeBll.GetOrderByOrderId(new QuayVeListTicketInput { orderId = 99999 }).isOK);
        }
    }
}
