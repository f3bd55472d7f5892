// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// Routes: every route the business layer calls, each answer computed from the Store.
using System.Net;
using System.Text;
using SelviDex.Dto.LineDto;
using SelviDex.Dto.LoginDto;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Dto.StationDto;
using SelviDex.Entities;

namespace ApiServer
{
    public partial class Server
    {
        static readonly HashSet<string> anonymous = new HashSet<string> { "GetAllStationByTuyen", "DangKy_GetThongTin", "DangKy_CheckThongTin", "DangKy_CuaVe", "QuayVe_DongCa", "GetCaBanVeItemByNguoiMoCa", "GetPassengerAccountByCCCD" };

        Reply Route(HttpListenerRequest req, string body)
        {
            string path = req.Url.AbsolutePath.TrimEnd('/');
            var q = req.QueryString;
            if (path == "/admin/bao-cao-doanh-thu-ban-ve-theo-ca-user")
                return new Reply { Html = Report() };
            if (path == "/api/auth/login")
                return Login(Read<LoginInput>(body));
            if (path == "/api/user/Payment/pay")
                return PayPage(q["orderId"], req.HttpMethod == "POST");
            SeedUser user = Caller(req);
            if (path == "/api/auth/change-password")
                return user == null ? Reply.Status(401) : ChangePassword(user, Read<ChangePasswordInput>(body));
            if (path == "/api/user/Payment/CreatePaymentUrlMoMoWeb")
                return user == null ? Reply.Status(401) : MoMo(Read<QuayVeMoMoOrderInput>(body));
            bool bare;
            if (path.StartsWith("/api/admin/QuayVe/"))
                bare = false;
            else if (path.StartsWith("/api/user/QuayVe/"))
                bare = true;
            else
                return Reply.Status(404);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (user == null && !anonymous.Contains(name))
                return Reply.Status(401);
            return QuayVe(name, bare, user, body, q) ?? Reply.Status(404);
        }

        Reply QuayVe(string name, bool bare, SeedUser user, string body, System.Collections.Specialized.NameValueCollection q)
        {
            var s = Store;
            var seed = s.Seed;
            Reply J<T>(T v) => Reply.Json(v, bare);
            switch (name)
            {
                case "GetListLine":
                    return J(new LineEntities { lineEntities = seed.lines });
                case "GetProductTypesByLoaiVe":
                    {
                        var i = Read<GetProductTypesByLoaiVeInput>(body);
                        return J(seed.productTypes.Where(p => i.LoaiVe == null || p.loaiVe.Contains(i.LoaiVe.Value)).Cast<ProductType>().ToList());
                    }
                case "GetAllCategoryType":
                    return J(seed.categoryTypes.Cast<CategoryType>().ToList());
                case "GetAllPriceByProducType":
                    {
                        var i = Read<GetAllPriceByProducTypeInput>(body);
                        return J(s.AllPrices(i.CategoryType, i.ProductType, i.LoaiBangGia));
                    }
                case "GetPriceByGaDiDen":
                    {
                        var i = Read<ProductPriceGaInput>(body);
                        return J(s.PriceByStations(i.CategoryType, i.ProductType, i.LoaiBangGia, i.StationFromId, i.StationToId));
                    }
                case "GetPriceByZone":
                    {
                        var i = Read<ProductPriceZoneInput>(body);
                        return J(s.PriceByZones(i.CategoryType, i.ProductType, i.LoaiBangGia, i.ZoneFromId, i.ZoneToId));
                    }
                case "GetPriceByTuyen":
                    {
                        var i = Read<ProductPriceTuyenInput>(body);
                        return J(s.PriceByLines(i.CategoryType, i.ProductType, i.LoaiBangGia, i.TuyenFromId, i.TuyenToId));
                    }
                case "GetStationByID":
                    {
                        var st = s.StationOf(Read<GetStationInput>(body).StationId);
                        return J(new StationData { station = st, successed = st != null });
                    }
                case "GetAllStationByTuyen":
                    return J(new ListStationData { tuyen2A = seed.stations.Where(x => x.lineId == 8).ToList(), tuyen31 = seed.stations.Where(x => x.lineId == 9).ToList(), successed = true });
                case "GetListGaByPrice":
                    {
                        var i = Read<ListGaPriceInput>(body);
                        return Reply.Json(s.StationsForPrice(i.CategoryType, i.ProductType, i.LoaiBangGia, i.StationID, i.Price), true);
                    }
                case "GetListZone":
                    return J(seed.zones.Select(z => new QuayVeZone
                    {
                        id = z.id, zoneCode = z.zoneCode, zoneName = z.zoneName, description = z.description, isActive = z.isActive,
                        listStation = z.stationIds.Select(x => s.StationOf(x)).Where(x => x != null).ToList(),
                    }).ToList());
                case "XacNhanXuatVe":
                    {
                        var i = Read<QuayVeXacNhanXuatVeInput>(body);
                        string refusal = s.CheckOrder(i, user);
                        if (refusal != null)
                            return J(new QuayVeLongResult { isOK = 0, msg = refusal });
                        var order = s.NewOrder(i, user, i.CaBanVe.Value, DateTime.Now);
                        return J(new QuayVeLongResult { isOK = order.orderId, msg = order.orderStatus > 0 ? "Đã xuất vé" : "Chờ thanh toán" });
                    }
                case "XacNhanXuatVeCK_GenTicket":
                    {
                        var order = s.FindOrder(long.TryParse(q["OrderId"], out long id) ? id : 0);
                        if (order == null)
                            return J(new QuayVeLongResult { isOK = 0, msg = "Không có đơn hàng " + q["OrderId"] });
                        if (order.orderStatus == 0)
                            return J(new QuayVeLongResult { isOK = 0, msg = string.Format("Đơn hàng {0} chưa thanh toán", order.orderId) });
                        s.Pay(order, DateTime.Now);
                        return J(new QuayVeLongResult { isOK = order.Tickets.Count, msg = string.Empty });
                    }
                case "XacNhanXuatVeCK_GenTicketTransaction":
                    {
                        string raw = q["XacNhanXuatVeCK_GenTicketTransaction"] ?? q["TicketId"];
                        var t = s.FindTicket(int.TryParse(raw, out int id) ? id : 0);
                        if (t == null)
                            return J(new QuayVeLongResult { isOK = 0, msg = "Không có vé " + raw });
                        return J(new QuayVeLongResult { isOK = s.AddGateEvent(t, 170, DateTime.Now), msg = string.Empty });
                    }
                case "UpdateNFCDeviceToOrder":
                    {
                        var i = Read<QuayVeUpdateDeviceNFCInput>(body);
                        var order = s.FindOrder(i.OrderID);
                        if (order == null)
                            return J(new QuayVeLongResult { isOK = 0, msg = "Không có đơn hàng " + i.OrderID });
                        order.DeviceID = i.DeviceID;
                        foreach (var t in order.Tickets)
                        {
                            if (t.Item.ticketTypeId != 4)
                            {
                                t.Item.ticketTypeId = 4;
                                t.Item.ticketStatus = 5;
                                t.Item.tenStatus = "Chờ ghi NFC";
                            }
                            s.SetPayloads(order, t);
                        }
                        return J(new QuayVeLongResult { isOK = order.orderId, msg = string.Empty });
                    }
                case "GetOrderByOrderId":
                    {
                        var order = s.FindOrder(Read<QuayVeListTicketInput>(body).orderId);
                        return order == null ? Reply.None() : J(s.OrderItem(order));
                    }
                case "ListTicketByOrderId":
                    return J(FindTickets(Read<QuayVeListTicketInput>(body)).Select(t => t.Item).ToList());
                case "ListTicketByDate":
                case "ListTicketByByDate":
                    {
                        var i = Read<QuayVeListTicketDateInput>(body);
                        DateTime to = i.toDate ?? DateTime.MaxValue;
                        if (to != DateTime.MaxValue && to.TimeOfDay == TimeSpan.Zero)
                            to = to.AddDays(1).AddTicks(-1);
                        return J(s.Orders.SelectMany(o => o.Tickets).Where(t =>
                            t.createAt >= (i.fromDate ?? DateTime.MinValue) && t.createAt <= to
                            && ((i.StationId ?? 0) <= 0 || t.Item.stationId == i.StationId)
                            && ((i.StationToId ?? 0) <= 0 || t.Item.stationToId == i.StationToId)
                            && ((i.TicketId ?? 0) <= 0 || t.Item.ticketId == i.TicketId)
                            && (string.IsNullOrEmpty(i.CCCD) || t.CCCD == i.CCCD)
                            && (string.IsNullOrEmpty(i.Username) || t.Item.nguoiBan == i.Username))
                            .OrderByDescending(t => t.createAt).Select(t => t.Item).ToList());
                    }
                case "TicketTransactionByTicketId":
                    {
                        var i = Read<QuayVeListTicketInput>(body);
                        var ids = (i.ticketId ?? 0) > 0 ? new List<int> { i.ticketId.Value }
                            : string.IsNullOrEmpty(i.CCCD) ? new List<int>()
                            : s.Orders.SelectMany(o => o.Tickets).Where(t => t.CCCD == i.CCCD).Select(t => t.Item.ticketId.Value).ToList();
                        return J(s.TicketHistory(ids));
                    }
                case "GetListLichSuDiLaiByHmac":
                    {
                        var i = Read<QuayVeLichSuGiaoDichInput>(body);
                        DateTime from = (i.tuNgay ?? DateTime.MinValue).Date, to = i.denNgay.Date.AddDays(1);
                        return J(s.Taps.Where(t => string.Equals(t.hmac, i.hmac, StringComparison.OrdinalIgnoreCase) && t.tgThucHien >= from && t.tgThucHien < to)
                            .OrderBy(t => t.tgThucHien).Select(t => new QuayVeEMVTransaction
                            {
                                tapID = t.tapID, stationID = t.stationId, tenGa = s.StationName(t.stationId),
                                validFrom = t.tgThucHien.Date, validUntil = t.tgThucHien.Date.AddDays(1).AddSeconds(-1),
                                tgThucHien = t.tgThucHien, actionType = t.actionType, tenAction = t.actionType ? "Vào ga" : "Ra ga",
                            }).ToList());
                    }
                case "DangKy_GetThongTin":
                    {
                        var i = Read<QuayVeDangKyInput>(body);
                        var r = seed.registrations.FirstOrDefault(x => x.mac_address == i.mac_address);
                        return r == null ? Reply.None() : J<QuayVeDangKyItem>(r);
                    }
                case "DangKy_CheckThongTin":
                    {
                        var i = Read<QuayVeDangKyInput>(body);
                        var r = seed.registrations.FirstOrDefault(x => x.mac_address == i.mac_address && x.isActive == 1
                            && (string.IsNullOrEmpty(i.station_code) || x.station_code == i.station_code)
                            && (string.IsNullOrEmpty(i.quay_number) || x.quay_number == i.quay_number));
                        return r == null && bare ? Reply.None() : J<QuayVeDangKyItem>(r);
                    }
                case "DangKy_CuaVe":
                    {
                        var i = Read<QuayVeDangKyInput>(body);
                        if (string.IsNullOrEmpty(i.mac_address) || string.IsNullOrEmpty(i.quay_number))
                            return J(new QuayVeIntResult { isOK = 0, msg = "Thiếu địa chỉ MAC hoặc số quầy" });
                        if (!seed.stations.Any(x => x.stationCode == i.station_code))
                            return J(new QuayVeIntResult { isOK = 0, msg = "Không có ga " + i.station_code });
                        if (seed.registrations.Any(x => x.mac_address == i.mac_address))
                            return J(new QuayVeIntResult { isOK = 0, msg = string.Format("Máy có MAC {0} đã được đăng ký", i.mac_address) });
                        var r = new Registration { id = seed.registrations.Select(x => x.id ?? 0).DefaultIfEmpty().Max() + 1, station_code = i.station_code, mac_address = i.mac_address, quay_number = i.quay_number, username = i.username, isActive = 1, createdDate = DateTime.Now };
                        seed.registrations.Add(r);
                        return J(new QuayVeIntResult { isOK = r.id, msg = "Đăng ký cửa vé thành công" });
                    }
                case "GetCaBanVeItemByNguoiMoCa":
                    {
                        var i = Read<QuayVeDongCaInput>(body);
                        var shift = seed.shifts.Where(x => x.nguoiMoCa == i.nguoiMoCa).OrderByDescending(x => x.thoiGianBD).FirstOrDefault();
                        return shift == null ? Reply.None() : J(s.ShiftItem(shift));
                    }
                case "QuayVe_DongCa":
                    {
                        var i = Read<QuayVeDongCaInput>(body);
                        var shift = seed.shifts.FirstOrDefault(x => x.id == i.id);
                        if (shift == null)
                            return J(new QuayVeIntResult { isOK = 0, msg = "Không có ca bán vé " + i.id });
                        if (shift.nguoiMoCa != i.nguoiMoCa)
                            return J(new QuayVeIntResult { isOK = 0, msg = string.Format("Ca {0} không phải của {1}", shift.caBanVeSo, i.nguoiMoCa) });
                        if (shift.trangThai != 1)
                            return J(new QuayVeIntResult { isOK = 0, msg = string.Format("Ca {0} không ở trạng thái mở", shift.caBanVeSo) });
                        shift.trangThai = 2;
                        shift.thoiGianKT = DateTime.Now;
                        shift.nguoiKetCa = i.createdBy;
                        shift.tienMatCuoiCa = i.tienMatCuoiCa;
                        shift.slPhoiVeCuoiCa = (int)i.slPhoiVeCuoiCa;
                        shift.lyDo = i.lyDo;
                        return J(new QuayVeIntResult { isOK = shift.id, msg = string.Format("Đã kết ca {0}", shift.caBanVeSo) });
                    }
                case "GetPassengerAccountByCCCD":
                    {
                        var i = Read<PassengerAccountInput>(body);
                        return J<PassengerAccount>(seed.passengers.FirstOrDefault(p => !string.IsNullOrEmpty(i.CCCD) && p.CCCD == i.CCCD));
                    }
            }
            return null;
        }

        /// <summary>Tickets by order, else by ticket id, else by CCCD (newest first), else by NFC device.</summary>
        IEnumerable<Ticket> FindTickets(QuayVeListTicketInput i)
        {
            var all = Store.Orders.SelectMany(o => o.Tickets);
            if ((i.orderId ?? 0) > 0)
                return Store.FindOrder(i.orderId)?.Tickets ?? new List<Ticket>();
            if ((i.ticketId ?? 0) > 0)
                return all.Where(t => t.Item.ticketId == i.ticketId);
            if (!string.IsNullOrEmpty(i.CCCD))
                return all.Where(t => t.CCCD == i.CCCD).OrderByDescending(t => t.createAt).ThenByDescending(t => t.Item.ticketId);
            if (!string.IsNullOrEmpty(i.DeviceID))
                return Store.Orders.Where(o => o.DeviceID == i.DeviceID).SelectMany(o => o.Tickets);
            return new List<Ticket>();
        }

        Reply Login(LoginInput i)
        {
            var u = Store.Seed.users.FirstOrDefault(x => string.Equals(x.email, i.email, StringComparison.OrdinalIgnoreCase) && x.password == i.password);
            if (u == null)
                return Reply.Json(new LoginOutput { status = 401, message = "Email hoặc mật khẩu không đúng" }, true);
            string token = Guid.NewGuid().ToString("N");
            var session = new Store.Session { User = u, ExpiresAt = DateTime.Now.AddHours(12) };
            Store.Sessions[token] = session;
            return Reply.Json(new LoginOutput
            {
                status = 200,
                message = "Đăng nhập thành công",
                data = new LoginData
                {
                    accessToken = token,
                    expiresAt = session.ExpiresAt,
                    refreshToken = Guid.NewGuid().ToString("N"),
                    resources = u.resources,
                    user = new LoginUser { email = u.email, userName = u.userName, fullname = u.fullname, userType = u.userType },
                },
            }, true);
        }

        Reply ChangePassword(SeedUser u, ChangePasswordInput i)
        {
            string refusal = i.CurrentPassword != u.password ? "Mật khẩu hiện tại không đúng"
                : (i.NewPassword ?? "").Length < 6 ? "Mật khẩu mới phải có ít nhất 6 ký tự"
                : i.NewPassword != i.ConfirmNewPassword ? "Xác nhận mật khẩu mới không khớp" : null;
            if (refusal != null)
                return Reply.Json(new ChangePasswordOutput { status = 400, message = refusal }, true);
            u.password = i.NewPassword;
            return Reply.Json(new ChangePasswordOutput { status = 200, message = "Đổi mật khẩu thành công", data = u.userName }, true);
        }

        Reply MoMo(QuayVeMoMoOrderInput i)
        {
            var order = Store.FindOrder(i.orderId);
            string refusal = order == null ? "Không có đơn hàng " + i.orderId
                : order.orderStatus > 0 ? string.Format("Đơn hàng {0} đã thanh toán", i.orderId)
                : i.amount != order.amountPaid ? string.Format("Số tiền {0} không khớp đơn hàng {1}", i.amount, i.orderId) : null;
            if (refusal != null)
                return Reply.Json(new QuayVeMoMoOrderOutput { resultCode = 1, message = refusal }, true);
            if (order.MoMo == null)
            {
                string url = BaseUrl + "/api/user/Payment/pay?orderId=" + order.orderId;
                order.MoMo = new QuayVeMoMoOrderOutput { resultCode = 0, payUrl = url, qrCodeUrl = url, message = "Thành công" };
            }
            return Reply.Json(order.MoMo, true);
        }

        Reply PayPage(string orderId, bool pay)
        {
            var order = Store.FindOrder(long.TryParse(orderId, out long id) ? id : 0);
            if (order == null)
                return new Reply { Code = 404, Html = Page("Thanh toán", "<p>Không có đơn hàng " + WebUtility.HtmlEncode(orderId) + "</p>") };
            // Showing the page (GET) pays nothing: only the payer's own POST (its button) pays.
            if (!pay)
                return new Reply { Html = Page("Thanh toán", string.Format("<p>Đơn hàng {0}: {1:N0} đ</p><form method=\"post\"><button>Thanh toán</button></form>", order.orderId, order.amountPaid)) };
            Store.Pay(order, DateTime.Now);
            return new Reply { Html = Page("Thanh toán", string.Format("<p>Đơn hàng {0} đã được thanh toán: {1:N0} đ, {2} vé.</p>", order.orderId, order.amountPaid, order.Tickets.Count)) };
        }

        /// <summary>The revenue report: sales per shift and user, from the shifts' paid orders.</summary>
        string Report()
        {
            var sb = new StringBuilder("<table border=\"1\" cellpadding=\"4\"><tr><th>Ca</th><th>Người bán</th><th>Quầy</th><th>Bắt đầu</th><th>Kết thúc</th><th>Trạng thái</th>"
                + "<th>SL vé tiền mặt</th><th>Tiền mặt</th><th>SL vé TM QR</th><th>Tiền mặt QR</th><th>SL vé CK</th><th>Tiền CK</th><th>Tổng tiền</th></tr>");
            foreach (var shift in Store.Seed.shifts.OrderBy(x => x.thoiGianBD))
            {
                var c = Store.ShiftItem(shift);
                sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3:dd/MM/yyyy HH:mm}</td><td>{4:dd/MM/yyyy HH:mm}</td><td>{5}</td><td>{6}</td><td>{7:N0}</td><td>{8}</td><td>{9:N0}</td><td>{10}</td><td>{11:N0}</td><td>{12:N0}</td></tr>",
                    WebUtility.HtmlEncode(c.caBanVeSo), WebUtility.HtmlEncode(c.nguoiMoCa), WebUtility.HtmlEncode(c.quayVe_Number), c.thoiGianBD, c.thoiGianKT, c.tenTrangThai,
                    c.slVeTienMat, c.tienMat, c.slVeTienMatQR, c.tienMatQR, c.slVeTienCK, c.tienCK, c.tienMat + c.tienMatQR + c.tienCK);
            }
            sb.Append("</table>");
            foreach (var g in Store.Seed.shifts.GroupBy(x => x.nguoiMoCa))
            {
                var items = g.Select(Store.ShiftItem).ToList();
                sb.AppendFormat("<p>{0}: {1} vé, {2:N0} đ</p>", WebUtility.HtmlEncode(g.Key), items.Sum(x => x.slVeTienMat + x.slVeTienMatQR + x.slVeTienCK), items.Sum(x => x.tienMat + x.tienMatQR + x.tienCK));
            }
            return Page("Báo cáo doanh thu bán vé theo ca", sb.ToString());
        }

        static string Page(string title, string content) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h2>" + title + "</h2>" + content + "</body></html>";
    }
}
