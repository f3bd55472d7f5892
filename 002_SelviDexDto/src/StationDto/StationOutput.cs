/*
 * Returns stations in two forms. StationOutput and ListStationOutput carry a success flag and
 * error text. StationData and ListStationData are payloads placed inside the StationDataWrap and
 * ListStationDataWrap status wrappers. Every station list is split into two fields, tuyen2A and
 * tuyen31. ListGaPriceInput carries a price query, and OrderTicketItem holds the state of one
 * ticket order.
 */
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;

namespace SelviDex.Dto.StationDto
{

    public class StationOutput
    {
        public Station station { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    /// <summary>
    /// successed is bool? here, unlike the bool in StationOutput, so a missing flag stays null and
    /// must be checked before it is read as true or false.
    /// </summary>
    public class StationData
    {
        public Station station { get; set; }
        public bool? successed { get; set; }
    }

    public class StationDataWrap
    {
        public StationData data { get; set; }
        public int? status { get; set; }
    }

    public class ListStationOutput
    {
        public List<Station> tuyen2A { get; set; }
        public List<Station> tuyen31 { get; set; }
        public bool successed { get; set; }
        public string errorMessage { get; set; }
    }

    public class ListStationData
    {
        public List<Station> tuyen2A { get; set; }
        public List<Station> tuyen31 { get; set; }
        public bool successed { get; set; }
    }

    /// <summary>
    /// status here is a plain int, unlike the int? status in the other wrappers, so an absent value
    /// reads as 0.
    /// </summary>
    public class ListStationDataWrap
    {
        public ListStationData data { get; set; }
        public int status { get; set; }
    }

    public class ListGaPriceInput
    {
        public Int32? CategoryType { get; set; }
        public Int32? ProductType { get; set; }
        public Int32? LoaiBangGia { get; set; } //NULL
        public Int32? StationID { get; set; }
        public Int64? Price { get; set; } //NULL
    }
    
    //Input cho API dung

    public class OrderTicketItem
    {
        public Int32? HinhThucMua { get; set; }
        public Int32? KieuTinhTien { get; set; }

        public Int64? OrderId { get; set; }
        public string OrderStatus { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
        /// <summary>
        /// The from and to endpoints appear three ways: Station items with the ListGa list, Line
        /// items through TuyenDiItem and TuyenDenItem, and QuayVeZone items through ZoneDiItem and
        /// ZoneDenItem.
        /// </summary>
        public Station GaDiItem { get; set; }
        public List<Station> ListGa { get; set; }
        public Station GaDenItem { get; set; }
        public Int64? Money { get; set; }
        public Int64? Price { get; set; }
        public Int64? ProductPriceId { get; set; }
        public Line TuyenDiItem { get; set; }
        public Line TuyenDenItem { get; set; }
        public QuayVeZone ZoneDiItem { get; set; }
        public QuayVeZone ZoneDenItem { get; set; }
        public ProductType ProductTypeItem { get; set; }
        public CategoryType CategoryItem { get; set; }
        public Int32? PaymentMethod { get; set; }
        public Int32? SoBanIn { get; set; }
        public Int32? InOut { get; set; } //Vào/ Ra/ Một lượt
        public Int32? OldTicketId { get; set; }
        public string listStations { get; set; }
        public string CCCD { get; set; }
        public string NFC_DeviceID { get; set; }
        public bool? IsKhachCKTKCongTy { get; set; }
    }
}
