/*
 * Holds the counter configuration and the request and result shapes for its calls. Results follow
 * two patterns. In the first, isOK and msg sit beside a payload, and isOK is long? in some types
 * and int? in others. In the second, data and status wrappers declared in neighbouring files carry
 * several of these types. Most input fields are nullable, so an unset field is null rather than
 * zero. A few deliberate exceptions are noted where they occur.
 */
using SelviDex.Entities;

namespace SelviDex.Dto.QuayVeSettingDto
{
    /// <summary>
    /// Counter configuration holds endpoint URLs, a station id, printer names, label layout
    /// numbers, device identifiers and a ticket key. The layout fields are nullable ints, so a
    /// consumer must supply its own default when one is null.
    /// </summary>
    public class QuayVeSetting
    {
        public string AuthApiUrl { get; set; }//Authorization.auth.url
        public string UserApiUrl { get; set; }//Authorization.user.url      

        public int? StationID { get; set; } //Ga bán vé Nhà ga
        public string PrinterName { get; set; }//Máy in hóa đơn

        public string TicketPrinterName { get; set; }//Máy in vé
        public int? TicketWidth { get; set; }//Kích thước chiều rộng tem vé
        public int? TicketHeight { get; set; }//Kích thước chiều cao tem vé
        public int? numLabelsPerRow { get; set; }//Số nhãn trên một dòng
        public int? siteWidth { get; set; }//Layout X
        public int? siteHeight { get; set; }//Layout Y
        public int? sizeOfQR { get; set; }//Kích thước mã QR

        public int? cccdPrintMode { get; set; }//Kiểu in mã vạch C49 CCCD

        /// <summary>
        /// QRCOM, EMVCOM, their _PORT fields, MacAddress, QUAYNUM and TicketSecretKey are plain
        /// strings, and nothing here checks their format.
        /// </summary>
        public string QRCOM { get; set; }
        public string EMVCOM { get; set; }
        public string QRCOM_PORT { get; set; }
        public string EMVCOM_PORT { get; set; }
        public string MacAddress { get; set; }
        public string QUAYNUM { get; set; }
        public string TicketSecretKey { get; set; }
        public string NFCFOLDER { get; set; }//Thư mục đầu đọc NFC (stubs/NfcReader)
    }

    /// <summary>
    /// QuayVeLongResult is the same shape as QuayVeIntResult below, except that isOK is long? here
    /// and int? there. Code reading isOK must use the matching type.
    /// </summary>
    public class QuayVeLongResult
    {
        public long? isOK { get; set; }
        public string msg { get; set; }
    }
    public class QuayVeIntResult
    {
        public int? isOK { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// Pairs the long? isOK and msg with the tickets list. The tickets list stays null when it is
    /// not set.
    /// </summary>
    public class QuayVeListTicketOutput
    {
        public long? isOK { get; set; }
        public string msg { get; set; }
        public List<QuayVeTicket> tickets { get; set; }
    }

    /// <summary>
    /// Same shape as the ticket list output, but with an int? isOK and a list of
    /// QuayVeTicketTransaction rows.
    /// </summary>
    public class QuayVeListTicketTransactionOutput
    {
        public int? isOK { get; set; }
        public string msg { get; set; }
        public List<QuayVeTicketTransaction> transactions { get; set; }
    }

    /// <summary>
    /// Ticket lookup filter with the order id as long? and the ticket id as int?, plus username,
    /// CCCD and DeviceID strings. Any of these can be left null.
    /// </summary>
    public class QuayVeListTicketInput
    {
        public long? orderId { get; set; }
        public int? ticketId { get; set; }
        public string username { get; set; }
        public string CCCD { get; set; }
        public string DeviceID { get; set; }
    }

    /// <summary>
    /// tuNgay is nullable but denNgay is not, so an unset denNgay holds DateTime.MinValue rather
    /// than null. The hmac string is sent with the other fields.
    /// </summary>
    public class QuayVeLichSuGiaoDichInput
    {
        public string hmac { get; set; }
        public DateTime? tuNgay { get; set; }
        public DateTime denNgay { get; set; }
        public string username { get; set; }
    }

    /// <summary>
    /// Date filter that adds StationToId beside StationId. Every field here is nullable.
    /// </summary>
    public class QuayVeListTicketDateInput
    {
        public int? TicketId { get; set; } // ID của vé
        public int? StationId { get; set; } // ID của ga
        public int? StationToId { get; set; }
        public DateTime? fromDate { get; set; } // Từ ngày
        public DateTime? toDate { get; set; } // Đến ngày
        public string Username { get; set; } // Tên người dùng
        public string CCCD { get; set; } // Căn cước công dân
    }

    /// <summary>
    /// The money fields amountPaid and price are long?, while ids and counts such as soBanIn,
    /// CaBanVe and TicketTypeID are int?. listStations is a single string, not a list, and
    /// isKhachCKTKCongTy is bool?, so it can be true, false or null.
    /// </summary>
    public class QuayVeXacNhanXuatVeInput
    {
        public int? categoryTypeId { get; set; }
        public int? productTypeId { get; set; }
        public int? stationId { get; set; }//khi mua lẻ
        public int? stationToId { get; set; }//khi mua lẻ
        public int? paymentMethod { get; set; }
        public long? amountPaid { get; set; }
        public long? price { get; set; }
        public string listStations { get; set; }
        public int? productPriceId { get; set; }
        public string nguoiThanhToan { get; set; }
        public int? soBanIn { get; set; }//so_ban_in
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public int? oldTicketId { get; set; }//khi Đổi vé
        public int? inOut { get; set; }//khi Nâng cấp 1 Ra/1 Vào
        public string Quay_Number { get; set; }
        public int? CaBanVe { get; set; }
        public string CCCD { get; set; }
        public string MaVeNFC { get; set; }
        public bool? isKhachCKTKCongTy { get; set; }
        public string DeviceID { get; set; }
        public int? TicketTypeID { get; set; }
    }

    /// <summary>
    /// Pairs a long? order id with a device id string.
    /// </summary>
    public class QuayVeUpdateDeviceNFCInput
    {
        public long? OrderID { get; set; }
        public string DeviceID { get; set; }
    }

    /// <summary>
    /// One transaction row, where action is a byte? code, tenAction holds its text and id is long?.
    /// </summary>
    public class QuayVeTicketTransaction
    {
        public long? id { get; set; }
        public string tenGa { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public DateTime? tgThucHien { get; set; }
        public byte? action { get; set; }
        public string tenAction { get; set; }
    }
    /// <summary>
    /// Row keyed by a long? tapID. actionType is bool?, so it holds only true, false or null,
    /// unlike the byte? action in QuayVeTicketTransaction.
    /// </summary>
    public class QuayVeEMVTransaction
    {
        public long? tapID { get; set; }
        public int? stationID { get; set; }
        public string tenGa { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public DateTime? tgThucHien { get; set; }
        public bool? actionType { get; set; }
        public string tenAction { get; set; }
    }

    public class QuayVeEMVTransactionOutput
    {
        public int? isOK { get; set; }
        public string msg { get; set; }
        public List<QuayVeEMVTransaction> transactions { get; set; }
    }

    /// <summary>
    /// Ticket record that carries both ids and display names, such as categoryTypeName, tenGaDi,
    /// tenGaDen and tenStatus. Here qrCodeArrayByte is a string, while QuayVeOrder declares the
    /// same name as byte[], so a value cannot be assigned between them without a conversion.
    /// </summary>
    public class QuayVeTicket
    {
        public int? ticketId { get; set; }
        public int? ticketTypeId { get; set; }
        public long? orderId { get; set; }
        public int? categoryTypeId { get; set; }
        public string categoryTypeName { get; set; }
        public int? productTypeId { get; set; }
        public string productTypeName { get; set; }
        public long? money { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validUntil { get; set; }
        public int? stationId { get; set; }
        public int? stationToId { get; set; }
        public string tenGaDi { get; set; }
        public string tenGaDen { get; set; }
        public bool? isSupplementary { get; set; }
        public byte? ticketStatus { get; set; }
        public string tenStatus { get; set; }
        public string listStations { get; set; }
        public string nguoiBan { get; set; }
        public string maDVNguoiBan { get; set; }
        public int? oldTicketId { get; set; }
        public int? inOut { get; set; }//khi Nâng cấp 1 Ra/1 Vào
        public string qrCodeData { get; set; }
        public string qrCodeArrayByte { get; set; }
        public string qrCodeArrayNFC { get; set; }
    }

    /// <summary>
    /// Order header. QuayVeOrderItem extends it with category and product names and the tickets
    /// list, so either one can be handled as a QuayVeOrder.
    /// </summary>
    public class QuayVeOrder
    {
        public long? orderId { get; set; }
        public int? categoryTypeId { get; set; }
        public int? productTypeId { get; set; }  
        public byte? orderStatus { get; set; }
        public long? amountPaid { get; set; }
        public string tenStatus { get; set; }
        public string nguoiThanhToan { get; set; }
        public string MmaDVNguoiThanhToan { get; set; }
        public int? soBanIn { get; set; }//so_ban_in
        public int? oldTicketId { get; set; }
        public int? inOut { get; set; }//khi Nâng cấp 1 Ra/1 Vào

        public string qrCodeData { get; set; }
        public byte[]  qrCodeArrayByte { get; set; }
        public string listStations { get; set; }
        public string DeviceID { get; set; }
    }

    public class QuayVeOrderItem : QuayVeOrder
    {
        public string categoryTypeName { get; set; }
        public string productTypeName { get; set; }
        public List<QuayVeTicket> tickets { get; set; }
    }

    /// <summary>
    /// Result with a long? isOK, msg and the full QuayVeOrderItem.
    /// </summary>
    public class QuayVeOrderOutput
    {
        public long? isOK { get; set; }
        public string msg { get; set; }
        public QuayVeOrderItem OrderItem { get; set; }
    }

    /// <summary>
    /// Payment request built from a long? order id and amount plus the orderInfo and lang strings.
    /// QuayVeMoMoOrderOutput returns an int? resultCode with payUrl, qrCodeUrl and message.
    /// </summary>
    public class QuayVeMoMoOrderInput
    {
        public long? orderId { get; set; }
        public long? amount { get; set; }
        public string orderInfo { get; set; }
        public string lang { get; set; }
    }

    public class QuayVeMoMoOrderOutput
    {
        public int? resultCode { get; set; }
        public string payUrl { get; set; }
        public string qrCodeUrl { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Zone extended with a list of Station entities. OrderTicketItem uses it for both its from and
    /// to zones.
    /// </summary>
    public class QuayVeZone : Zone
    {
        public List<Station> listStation { get; set; }
    }

    public class QuayVeZoneOutput
    {
        public long? isOK { get; set; }
        public string msg { get; set; }
        public List<QuayVeZone> ZoneItems { get; set; }
    }

    public class QuayVeDecodeTicketResult
    {
        public int? isOK { get; set; }
        public string msg { get; set; }
        public ReaderTicket ticket { get; set; }
    }

    /// <summary>
    /// Registration request using snake_case names plus username. QuayVeDangKyItem repeats
    /// station_code, mac_address and quay_number and adds an id, a short? isActive and createdDate.
    /// </summary>
    public class QuayVeDangKyInput
    {
        public string station_code { get; set; }
        public string mac_address { get; set; }
        public string quay_number { get; set; }
        public string username { get; set; }
    }

    public class QuayVeDangKyItem
    {
        public int? id { get; set; }
        public string station_code { get; set; }
        public string mac_address { get; set; }
        public string quay_number { get; set; }
        public short? isActive { get; set; }
        public DateTime? createdDate { get; set; }
    }

    /// <summary>
    /// tienMatCuoiCa and slPhoiVeCuoiCa are non-nullable long, so leaving them unset sends 0.
    /// CaBanVeItem stores slPhoiVeCuoiCa as int?, so copying the value across needs an explicit
    /// cast.
    /// </summary>
    public class QuayVeDongCaInput
    {
        public string createdBy { get; set; }
        public string nguoiMoCa { get; set; }
        public int? id { get; set; }
        public string lyDo { get; set; }
        public long tienMatCuoiCa { get; set; }
        public long slPhoiVeCuoiCa { get; set; }
    }
    /// <summary>
    /// id is a non-nullable int and totalCount is nullable. The count fields are int? and the money
    /// fields are long?, in pairs such as slVeTienMat with tienMat, slVeTienMatQR with tienMatQR,
    /// and slVeTienCK with tienCK.
    /// </summary>
    public class CaBanVeItem
    {
        public int? totalCount { get; set; }
        public int id { get; set; }
        public string caBanVeSo { get; set; }
        public string nguoiMoCa { get; set; }
        public DateTime? thoiGianBD { get; set; }
        public long? tienMatDauCa { get; set; }
        public DateTime? thoiGianKT { get; set; }
        public string nguoiKetCa { get; set; }
        public long? tienMatCuoiCa { get; set; }
        public string quayVe_Number { get; set; }
        public string tenTrangThai { get; set; }
        public int? slVeTienMat { get; set; }
        public long? tienMat { get; set; }
        public int? slVeTienMatQR { get; set; }
        public long? tienMatQR { get; set; }
        public int? slVeTienCK { get; set; }
        public long? tienCK { get; set; }
        public short? trangThai { get; set; }
        public string createdBy { get; set; }
        public string lyDo { get; set; }
        public int? slPhoiVeDauCa { get; set; }
        public int? slPhoiVeCuoiCa { get; set; }
        public int? slVeChuyenDoi { get; set; }
    }

    public class CaBanVeItemResult
    {
        public long? isOK { get; set; }
        public string msg { get; set; }
        public CaBanVeItem Item { get; set; }
    }

    public class GetStationInput
    {
        public int? StationId { get; set; }
    }

    public class GetProductTypesByLoaiVeInput
    {
        public int? LoaiVe { get; set; }
    }

    /// <summary>
    /// Unlike the nullable price inputs in StationDto, these three fields are non-nullable int, so
    /// any field left unset is 0.
    /// </summary>
    public class GetAllPriceByProducTypeInput
    {
        public int CategoryType { get; set; }
        public int ProductType { get; set; }
        public int LoaiBangGia { get; set; }
    }

    public class PassengerAccountInput
    {
        public string CCCD { get; set; }
    }
    
    /// <summary>
    /// PassengerAccountInput carries only a CCCD string. PassengerAccountData wraps one
    /// PassengerAccount with a nullable status.
    /// </summary>
    public class PassengerAccount
    {
        public int? passengerId { get; set; }
        public string phoneNumber { get; set; }
        public string fullName { get; set; }
        public DateTime? birthDate { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string faceID { get; set; }
        public string AvatarUrl { get; set; }
    }

    public class PassengerAccountData
    {
        public PassengerAccount data { get; set; }
        public int? status { get; set; }
    }
}
