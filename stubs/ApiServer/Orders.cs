// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// Orders, tickets, shifts and gate history of the replacement, computed from its in-memory data.
using SelviDex.Dto.QuayVeSettingDto;

namespace ApiServer
{
    public partial class Store
    {
        /// <summary>Checks an order request; returns the refusal text, or null when it can be taken.</summary>
        public string CheckOrder(QuayVeXacNhanXuatVeInput o, SeedUser user)
        {
            var shift = Seed.shifts.FirstOrDefault(s => s.id == o.CaBanVe);
            if (shift == null || shift.trangThai != 1)
                return "Ca bán vé chưa được mở";
            if (shift.nguoiMoCa != user.userName || o.nguoiThanhToan != user.userName)
                return string.Format("Ca bán vé {0} không phải của tài khoản {1}", shift.caBanVeSo, o.nguoiThanhToan);
            if (shift.quayVe_Number != o.Quay_Number)
                return string.Format("Ca bán vé {0} không thuộc quầy {1}", shift.caBanVeSo, o.Quay_Number);
            if (CategoryOf(o.categoryTypeId) == null)
                return "Không có đối tượng vé " + o.categoryTypeId;
            if (ProductOf(o.productTypeId) == null)
                return "Không có loại vé " + o.productTypeId;
            if ((o.soBanIn ?? 0) < 1)
                return "Số bản in phải lớn hơn 0";
            if (o.validFrom != null && o.validUntil != null && o.validFrom > o.validUntil)
                return "Ngày hiệu lực phải trước ngày hết hạn";
            if (o.categoryTypeId == 3 && (o.amountPaid ?? 0) != 0)
                return "Vé miễn phí phải có số tiền 0";
            // An exchange ticket (MaVeNFC, frmBanVeChuyenDoi) is issued without a price.
            if (o.categoryTypeId != 3 && (o.oldTicketId ?? 0) <= 0 && string.IsNullOrEmpty(o.MaVeNFC) && (o.amountPaid ?? 0) <= 1000)
                return "Số tiền không hợp lệ";
            if (!string.IsNullOrEmpty(o.CCCD) && (o.CCCD.Length != 12 || !o.CCCD.All(char.IsDigit)))
                return "CCCD phải gồm 12 chữ số";
            if ((o.oldTicketId ?? 0) > 0)
            {
                var old = FindTicket(o.oldTicketId.Value);
                if (old == null)
                    return "Không có vé " + o.oldTicketId;
                if (GateEvents.Where(e => e.ticketId == o.oldTicketId).OrderBy(e => e.tgThucHien).LastOrDefault()?.action != 170)
                    return string.Format("Vé {0} chưa vào ga, không bù vé được", o.oldTicketId);
                if (Orders.Any(x => x.Input.oldTicketId == o.oldTicketId && x.orderStatus > 0))
                    return string.Format("Vé {0} đã được bù", o.oldTicketId);
            }
            return null;
        }

        public Order NewOrder(QuayVeXacNhanXuatVeInput o, SeedUser user, int caBanVe, DateTime now)
        {
            var order = new Order
            {
                orderId = nextOrderId++,
                caBanVeId = caBanVe,
                Input = o,
                Seller = user,
                unitAmount = o.amountPaid ?? 0,
                amountPaid = (o.amountPaid ?? 0) * (o.soBanIn ?? 1),
                createdAt = now,
                DeviceID = o.DeviceID,
            };
            Orders.Add(order);
            if (o.paymentMethod == 1)
                Pay(order, now);
            return order;
        }

        /// <summary>Marks the order paid and issues its tickets (once).</summary>
        public void Pay(Order order, DateTime now)
        {
            order.orderStatus = 1;
            order.paidAt = order.paidAt ?? now;
            if (order.Tickets.Count > 0)
                return;
            var o = order.Input;
            if ((o.oldTicketId ?? 0) > 0 && FindTicket(o.oldTicketId.Value) is Ticket old)
                old.Item.isSupplementary = true; // the old ticket has now been supplemented
            var product = ProductOf(o.productTypeId);
            DateTime from = o.validFrom ?? now;
            DateTime until = o.validUntil ?? (product.months > 0 ? from.AddMonths(product.months.Value) : from.AddDays(product.days ?? 0));
            bool nfc = o.TicketTypeID == 3 || !string.IsNullOrEmpty(o.DeviceID) || !string.IsNullOrEmpty(o.MaVeNFC);
            var ids = (o.listStations ?? "").Split(',').Select(s => int.TryParse(s.Trim(), out int v) ? v : 0).Where(v => v > 0).ToList();
            int? gaDi = o.stationId ?? ids.FirstOrDefault();
            int? gaDen = o.stationToId ?? ids.LastOrDefault();
            for (int i = 0; i < (o.soBanIn ?? 1); i++)
            {
                var t = new QuayVeTicket
                {
                    ticketId = nextTicketId++,
                    ticketTypeId = nfc ? 4 : 1,
                    orderId = order.orderId,
                    categoryTypeId = o.categoryTypeId,
                    categoryTypeName = CategoryOf(o.categoryTypeId)?.categoryTypeName,
                    productTypeId = o.productTypeId,
                    productTypeName = product.typeName,
                    money = order.unitAmount,
                    validFrom = from,
                    validUntil = until,
                    stationId = gaDi,
                    stationToId = gaDen,
                    tenGaDi = StationName(gaDi),
                    tenGaDen = StationName(gaDen),
                    isSupplementary = (o.oldTicketId ?? 0) > 0,
                    ticketStatus = (byte)(nfc ? 5 : 0),
                    tenStatus = nfc ? "Chờ ghi NFC" : "Mới",
                    listStations = o.listStations,
                    nguoiBan = order.Seller.userName,
                    maDVNguoiBan = order.Seller.maDV,
                    oldTicketId = o.oldTicketId,
                    inOut = o.inOut,
                };
                var ticket = new Ticket { Item = t, CCCD = o.CCCD, createAt = now };
                SetPayloads(order, ticket, ids);
                order.Tickets.Add(ticket);
            }
        }

        public void SetPayloads(Order order, Ticket ticket, List<int> ids = null)
        {
            var t = ticket.Item;
            ids = ids ?? (t.listStations ?? "").Split(',').Select(s => int.TryParse(s.Trim(), out int v) ? v : 0).Where(v => v > 0).ToList();
            var product = ProductOf(t.productTypeId);
            byte loaiVe = (byte)(product.days > 0 || product.months > 0 ? 2 : 1);
            byte[] plain = TicketPayload.Plain(t.ticketId.Value, t.money ?? 0, t.stationId ?? 0, t.validFrom.Value, t.validUntil.Value, ids);
            byte[] paper = TicketPayload.Paper(loaiVe, plain, KeyA);
            t.qrCodeArrayByte = Convert.ToBase64String(paper);
            t.qrCodeData = BitConverter.ToString(paper).Replace("-", "");
            if (t.ticketTypeId == 4)
                t.qrCodeArrayNFC = Convert.ToBase64String(TicketPayload.Nfc(loaiVe, plain, TicketPayload.DeviceBytes(order.DeviceID), KeyA));
        }

        public Ticket FindTicket(int id) => Orders.SelectMany(o => o.Tickets).FirstOrDefault(t => t.Item.ticketId == id);

        public Order FindOrder(long? id) => Orders.FirstOrDefault(o => o.orderId == id);

        public QuayVeOrderItem OrderItem(Order order)
        {
            var o = order.Input;
            var first = order.Tickets.FirstOrDefault();
            return new QuayVeOrderItem
            {
                orderId = order.orderId,
                categoryTypeId = o.categoryTypeId,
                productTypeId = o.productTypeId,
                orderStatus = order.orderStatus,
                amountPaid = order.amountPaid,
                tenStatus = order.orderStatus > 0 ? "Đã thanh toán" : "Chờ thanh toán",
                nguoiThanhToan = order.Seller.userName,
                MmaDVNguoiThanhToan = order.Seller.maDV,
                soBanIn = o.soBanIn,
                oldTicketId = o.oldTicketId,
                inOut = o.inOut,
                qrCodeData = first?.Item.qrCodeData,
                qrCodeArrayByte = first == null ? null : Convert.FromBase64String(first.Item.qrCodeArrayByte),
                listStations = o.listStations,
                DeviceID = order.DeviceID,
                categoryTypeName = CategoryOf(o.categoryTypeId)?.categoryTypeName,
                productTypeName = ProductOf(o.productTypeId)?.typeName,
                tickets = order.Tickets.Select(t => t.Item).ToList(),
            };
        }

        public List<QuayVeTicketTransaction> TicketHistory(IEnumerable<int> ticketIds)
        {
            var set = new HashSet<int>(ticketIds);
            return GateEvents.Where(e => set.Contains(e.ticketId)).OrderBy(e => e.tgThucHien).Select(e =>
            {
                var t = FindTicket(e.ticketId).Item;
                return new QuayVeTicketTransaction
                {
                    id = e.id,
                    tenGa = StationName(e.stationId),
                    validFrom = t.validFrom,
                    validUntil = t.validUntil,
                    tgThucHien = e.tgThucHien,
                    action = e.action,
                    tenAction = Seed.actionNames.TryGetValue(e.action.ToString(), out string n) ? n : e.action.ToString(),
                };
            }).ToList();
        }

        public long AddGateEvent(Ticket t, byte action, DateTime now)
        {
            var e = new GateEvent { id = nextEventId++, ticketId = t.Item.ticketId.Value, stationId = t.Item.stationId ?? 0, action = action, tgThucHien = now };
            GateEvents.Add(e);
            return e.id;
        }

        /// <summary>The shift with its sales figures computed from its paid orders.</summary>
        public CaBanVeItem ShiftItem(SeedShift s)
        {
            var paid = Orders.Where(o => o.caBanVeId == s.id && o.orderStatus > 0).ToList();
            Func<Func<Order, bool>, int> count = f => paid.Where(f).Sum(o => o.Input.soBanIn ?? 1);
            Func<Func<Order, bool>, long> sum = f => paid.Where(f).Sum(o => o.amountPaid);
            Func<Order, bool> cash = o => o.Input.paymentMethod == 1 && o.Input.isKhachCKTKCongTy != true;
            Func<Order, bool> cashQR = o => o.Input.paymentMethod == 1 && o.Input.isKhachCKTKCongTy == true;
            Func<Order, bool> transfer = o => o.Input.paymentMethod == 0;
            return new CaBanVeItem
            {
                totalCount = 1,
                id = s.id,
                caBanVeSo = s.caBanVeSo,
                nguoiMoCa = s.nguoiMoCa,
                thoiGianBD = s.thoiGianBD,
                tienMatDauCa = s.tienMatDauCa,
                thoiGianKT = s.thoiGianKT,
                nguoiKetCa = s.nguoiKetCa,
                tienMatCuoiCa = s.tienMatCuoiCa,
                quayVe_Number = s.quayVe_Number,
                tenTrangThai = s.trangThai == 1 ? "Đang mở" : s.trangThai == 2 ? "Đã kết ca" : "Đã hủy",
                slVeTienMat = count(cash),
                tienMat = sum(cash),
                slVeTienMatQR = count(cashQR),
                tienMatQR = sum(cashQR),
                slVeTienCK = count(transfer),
                tienCK = sum(transfer),
                trangThai = s.trangThai,
                createdBy = s.createdBy,
                lyDo = s.lyDo,
                slPhoiVeDauCa = s.slPhoiVeDauCa,
                slPhoiVeCuoiCa = s.slPhoiVeCuoiCa,
                slVeChuyenDoi = count(o => !string.IsNullOrEmpty(o.Input.MaVeNFC)),
            };
        }
    }
}
