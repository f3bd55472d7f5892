// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// Store: the replacement's data, loaded from seed.json and kept in memory; fares are computed from it.
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;

namespace ApiServer
{
    public class SeedUser
    {
        public string email { get; set; }
        public string password { get; set; }
        public string userName { get; set; }
        public string fullname { get; set; }
        public int? userType { get; set; }
        public string maDV { get; set; }
        public string[] resources { get; set; }
    }

    public class SeedZone : Zone
    {
        public List<int> stationIds { get; set; }
    }

    public class SeedCategory : CategoryType
    {
        public int percent { get; set; }
    }

    public class SeedProductType : ProductType
    {
        public List<int> loaiVe { get; set; }
        public int factor { get; set; }
    }

    public class SeedFares
    {
        public long stationBase { get; set; }
        public long stationPerStop { get; set; }
        public long stationMax { get; set; }
        public long zoneBase { get; set; }
        public long zonePerZone { get; set; }
        public long lineSame { get; set; }
        public long lineOther { get; set; }
        public int transferPercent { get; set; }
        public int allowedRides { get; set; }
    }

    public class SeedShift : CaBanVeItem
    {
        public double hoursAgo { get; set; }
        public double? hoursLong { get; set; }
    }

    public class SeedOrder : QuayVeXacNhanXuatVeInput
    {
        public double hoursAgo { get; set; }
    }

    public class SeedTransaction
    {
        public int ticketIndex { get; set; }
        public int stationId { get; set; }
        public byte action { get; set; }
        public double minutesAgo { get; set; }
    }

    public class SeedTap
    {
        public string hmac { get; set; }
        public int stationId { get; set; }
        public bool actionType { get; set; }
        public double minutesAgo { get; set; }
    }

    public class Passenger : PassengerAccount
    {
        public string CCCD { get; set; }
    }

    public class Registration : QuayVeDangKyItem
    {
        public string username { get; set; }
        public double daysAgo { get; set; }
    }

    public class Seed
    {
        public string TicketSecretKey { get; set; }
        public List<SeedUser> users { get; set; }
        public List<Line> lines { get; set; }
        public List<Station> stations { get; set; }
        public List<SeedZone> zones { get; set; }
        public List<SeedCategory> categoryTypes { get; set; }
        public List<SeedProductType> productTypes { get; set; }
        public SeedFares fares { get; set; }
        public List<SeedShift> shifts { get; set; }
        public long firstOrderId { get; set; }
        public int firstTicketId { get; set; }
        public List<SeedOrder> orders { get; set; }
        public List<SeedTransaction> ticketTransactions { get; set; }
        public Dictionary<string, string> actionNames { get; set; }
        public List<SeedTap> emvTaps { get; set; }
        public List<Passenger> passengers { get; set; }
        public List<Registration> registrations { get; set; }
    }

    /// <summary>A price row: ProductPrice plus the list keys (category, payment method) it belongs to.</summary>
    public class PriceRow
    {
        public ProductPrice Item;
        public int CategoryTypeId;
        public int LoaiBangGia;
    }

    public class Order
    {
        public long orderId;
        public int caBanVeId;
        public QuayVeXacNhanXuatVeInput Input;
        public SeedUser Seller;
        public long unitAmount;
        public long amountPaid;
        public byte orderStatus;
        public DateTime createdAt;
        public DateTime? paidAt;
        public string DeviceID;
        public List<Ticket> Tickets = new List<Ticket>();
        public QuayVeMoMoOrderOutput MoMo;
    }

    public class Ticket
    {
        public QuayVeTicket Item;
        public string CCCD;
        public DateTime createAt;
    }

    public class GateEvent
    {
        public long id;
        public int ticketId;
        public int stationId;
        public byte action;
        public DateTime tgThucHien;
    }

    public class EmvTap
    {
        public long tapID;
        public string hmac;
        public int stationId;
        public bool actionType;
        public DateTime tgThucHien;
    }

    public partial class Store
    {
        public Seed Seed;
        public byte[] KeyA;
        public byte[] KeyB;
        public List<PriceRow> Prices = new List<PriceRow>();
        public Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public List<Order> Orders = new List<Order>();
        public List<GateEvent> GateEvents = new List<GateEvent>();
        public List<EmvTap> Taps = new List<EmvTap>();
        long nextOrderId;
        int nextTicketId;
        long nextEventId = 1;

        public class Session
        {
            public SeedUser User;
            public DateTime ExpiresAt;
        }

        public Store(Seed seed)
        {
            Seed = seed;
            byte[] key = Enumerable.Range(0, seed.TicketSecretKey.Length / 2)
                .Select(i => Convert.ToByte(seed.TicketSecretKey.Substring(i * 2, 2), 16)).ToArray();
            KeyA = key.Take(16).ToArray();
            KeyB = key.Skip(16).Take(16).ToArray();
            BuildPrices();
            DateTime now = DateTime.Now;
            foreach (var s in seed.shifts)
            {
                s.thoiGianBD = now.AddHours(-s.hoursAgo);
                if (s.hoursLong != null)
                {
                    s.thoiGianKT = s.thoiGianBD.Value.AddHours(s.hoursLong.Value);
                    s.nguoiKetCa = s.nguoiMoCa;
                }
            }
            foreach (var r in seed.registrations)
                r.createdDate = now.AddDays(-r.daysAgo);
            nextOrderId = seed.firstOrderId;
            nextTicketId = seed.firstTicketId;
            var seeded = new List<Ticket>();
            foreach (var o in seed.orders)
            {
                o.amountPaid = o.price = PriceByStations(o.categoryTypeId, o.productTypeId, o.paymentMethod, o.stationId, o.stationToId)?.price;
                var order = NewOrder(o, seed.users.First(u => u.userName == o.nguoiThanhToan), o.CaBanVe.Value, now.AddHours(-o.hoursAgo));
                seeded.AddRange(order.Tickets);
            }
            foreach (var t in seed.ticketTransactions)
                GateEvents.Add(new GateEvent { id = nextEventId++, ticketId = seeded[t.ticketIndex].Item.ticketId.Value, stationId = t.stationId, action = t.action, tgThucHien = now.AddMinutes(-t.minutesAgo) });
            long tap = 1;
            foreach (var t in seed.emvTaps)
                Taps.Add(new EmvTap { tapID = tap++, hmac = t.hmac, stationId = t.stationId, actionType = t.actionType, tgThucHien = now.AddMinutes(-t.minutesAgo) });
        }

        public Station StationOf(int? id) => Seed.stations.FirstOrDefault(s => s.id == id);
        public string StationName(int? id) => StationOf(id)?.stationName;
        public SeedCategory CategoryOf(int? id) => Seed.categoryTypes.FirstOrDefault(c => c.categoryTypeId == id);
        public SeedProductType ProductOf(int? id) => Seed.productTypes.FirstOrDefault(p => p.id == id);

        /// <summary>Every price row: station pairs, zone pairs and line pairs, for each category, product type and payment method.</summary>
        void BuildPrices()
        {
            var f = Seed.fares;
            long id = 1;
            foreach (var c in Seed.categoryTypes)
                foreach (var p in Seed.productTypes)
                    foreach (int loai in new[] { 1, 0 })
                    {
                        int listId = (int)(c.categoryTypeId * 1000 + p.id * 10 + loai);
                        Func<long, long> amount = basis =>
                        {
                            long v = basis * p.factor * c.percent / 100;
                            if (loai == 0) v = v * f.transferPercent / 100;
                            return v / 1000 * 1000;
                        };
                        Action<ProductPrice, long> add = (row, basis) =>
                        {
                            row.id = id++;
                            row.productTypeId = p.id.Value;
                            row.allowedRides = p.days > 0 || p.months > 0 ? null : f.allowedRides;
                            row.price = amount(basis);
                            row.productListId = listId;
                            Prices.Add(new PriceRow { Item = row, CategoryTypeId = c.categoryTypeId.Value, LoaiBangGia = loai });
                        };
                        foreach (var a in Seed.stations)
                            foreach (var b in Seed.stations.Where(b => b.id >= a.id))
                                add(new ProductPrice { stationFromId = a.id, stationToId = b.id, lineFromId = a.lineId, lineToId = b.lineId },
                                    Math.Min(f.stationMax, f.stationBase + f.stationPerStop * (b.id.Value - a.id.Value)));
                        for (int i = 0; i < Seed.zones.Count; i++)
                            for (int j = i; j < Seed.zones.Count; j++)
                                add(new ProductPrice { zoneFromId = Seed.zones[i].id, zoneToId = Seed.zones[j].id }, f.zoneBase + f.zonePerZone * (j - i));
                        foreach (var a in Seed.lines)
                            foreach (var b in Seed.lines.Where(b => b.id >= a.id))
                                add(new ProductPrice { lineFromId = a.id, lineToId = b.id }, a.id == b.id ? f.lineSame : f.lineOther);
                    }
        }

        IEnumerable<PriceRow> PriceList(int? category, int? productType, int? loaiBangGia)
        {
            DateTime now = DateTime.Now;
            return Prices.Where(r => r.CategoryTypeId == category && r.Item.productTypeId == productType && r.LoaiBangGia == (loaiBangGia ?? 1)
                && (r.Item.fromDate == null || r.Item.fromDate <= now) && (r.Item.toDate == null || r.Item.toDate >= now));
        }

        static bool Pair(int? a, int? b, int? x, int? y) => (a == x && b == y) || (a == y && b == x);

        public ProductPrice PriceByStations(int? category, int? productType, int? loai, int? from, int? to) =>
            PriceList(category, productType, loai).FirstOrDefault(r => r.Item.stationFromId != null && Pair(r.Item.stationFromId, r.Item.stationToId, from, to))?.Item;

        public ProductPrice PriceByZones(int? category, int? productType, int? loai, int? from, int? to) =>
            PriceList(category, productType, loai).FirstOrDefault(r => r.Item.zoneFromId != null && Pair(r.Item.zoneFromId, r.Item.zoneToId, from, to))?.Item;

        public ProductPrice PriceByLines(int? category, int? productType, int? loai, int? from, int? to) =>
            PriceList(category, productType, loai).FirstOrDefault(r => r.Item.stationFromId == null && r.Item.zoneFromId == null && Pair(r.Item.lineFromId, r.Item.lineToId, from, to))?.Item;

        public List<long> AllPrices(int category, int productType, int loai) =>
            PriceList(category, productType, loai).Select(r => r.Item.price ?? 0).Distinct().OrderBy(v => v).ToList();

        public List<Station> StationsForPrice(int? category, int? productType, int? loai, int? from, long? price) =>
            Seed.stations.Where(s => (PriceByStations(category, productType, loai, from, s.id)?.price ?? long.MaxValue) <= (price ?? long.MaxValue))
                .OrderBy(s => s.id).ToList();
    }
}
