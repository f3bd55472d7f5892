namespace IxroVio
{
    public static class EnumHelper
    {
        /// <summary>Trạng thái ca bán vé (the shift's trangThai; 2 and 3 as the literals elsewhere).</summary>
        public enum StateCaBanVe
        {
            Close = 2,
            Cancel = 3
        }
    }
}
