namespace IxroVio
{
    /// <summary>
    /// Ticket types sent with an order (TicketTypeID): 1 is the paper single-journey/time ticket;
    /// the NFC path passes 3 as a literal.
    /// </summary>
    public enum TicketType
    {
        LuotVe = 1,
    }

    /// <summary>
    /// Payment method of an order and the price list it is priced from (LoaiBangGia).
    /// </summary>
    public enum PaymentMethod
    {
        ChuyenKhoan = 0,
        TienMat = 1,
    }

    /// <summary>
    /// States of a sales shift (trangThai): 2 closed, 3 cancelled.
    /// </summary>
    public enum TrangThaiBanVe
    {
        DongCa = 2,
        HuyCa = 3,
    }

    /// <summary>
    /// How a fare is priced (HinhThucMua): by zone, by station pair or by line.
    /// </summary>
    public enum _PriceRule
    {
        THEO_ZONE = 1,
        THEO_GA = 2,
        THEO_TUYEN = 3,
    }
}
