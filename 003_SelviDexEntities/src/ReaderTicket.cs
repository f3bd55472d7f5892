/*
 * Holds ticket fields as fixed-width unsigned values and byte arrays.
 */
namespace SelviDex.Entities
{
    public class ReaderTicket
    {
        public uint Id { get; set; }
        public uint Tien { get; set; }
        public ushort GaDi { get; set; }
        public DateTime NgayHieuLuc { get; set; }
        public DateTime NgayHetHan { get; set; }
        public byte Loaive { get; set; }
        /// <summary>
        /// Defaults to three zero bytes, but the setter accepts an array of any length.
        /// </summary>
        public byte[] KhungGio { get; set; } = new byte[3];
        /// <summary>
        /// Defaults to eleven zero bytes.
        /// </summary>
        public byte[] DanhSachGa { get; set; } = new byte[11];
    }
}
