/*
 * Checks the ticket-reading side in three parts. The first is the escape and unescape round trip,
 * and the second is the raw keyboard input path a scanner's keys take. The third is TicketParser
 * decoding of payloads issued by the test back end. The decode test issues one paper and one NFC
 * ticket and compares each decoded field with the server's ticket. It then alters single bytes and
 * expects the checksum and version refusals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SelviDex.Business;
using SelviDex.Dto.QuayVeSettingDto;
using SelviDex.Entities;
using SelviDex.QuayVe.reader;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>Ticket decoding and the reader layer (issue 5).</summary>
    public class ReaderTests
    {
        [Fact]
        public void QRReaderUnescapeUndoesEscapeCharAndFramesStayClean()
        {
            // Holds 0x02, 0x03 and 0x7D, which escaping must rewrite so that no 0x02 or 0x03 is
            // left.
            var raw = new List<byte> { 0x11, 0x02, 0x03, 0x7D, 0x22, 0x5D, 0x00, 0x7D };
            var escaped = new List<byte>();
            Helper.EscapeChar(raw, escaped);
            Assert.DoesNotContain((byte)0x02, escaped);
            Assert.DoesNotContain((byte)0x03, escaped);
            // Created without running its constructor, so only unescape_char is exercised.
            var reader = (QRReader)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QRReader));
            Assert.Equal(raw, reader.unescape_char(escaped));
        }

        [Fact]
        public void RawInputKeyDownsUpToEnterReachScannerRead()
        {
            string read = null;
            var handler = new RawInputHandler(System.IntPtr.Zero);
            handler.ScannerRead += s => read = s;
            // RAWINPUTHEADER is two 32-bit fields, then a handle and a WPARAM (8 + 2 pointer
            // sizes). RAWKEYBOARD follows in 16 bytes, with VKey at offset 6 and Message at offset
            // 8.
            int header = 8 + 2 * System.IntPtr.Size, size = header + 16;
            System.IntPtr raw = Marshal.AllocHGlobal(size);
            try
            {
                // One buffer is reused for each record: '0', 'A', '9' and Enter (VK 13), each as a
                // WM_KEYDOWN.
                foreach (char vk in "0A9\r")
                {
                    Marshal.WriteInt32(raw, 0, 1);                 // RIM_TYPEKEYBOARD
                    Marshal.WriteInt32(raw, 4, size);
                    Marshal.WriteInt16(raw, header + 6, (short)vk); // VKey
                    Marshal.WriteInt32(raw, header + 8, 0x0100);    // WM_KEYDOWN
                    handler.ProcessRawInput(raw);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(raw);
            }
            // The letter comes out lowercase, and Enter ends the read without being part of it.
            Assert.Equal("0a9", read);
        }

        const string TestKeys = "000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F";

        /// <summary>One cash ticket (line 8, stations 3 to 5) issued by the replacement; an NFC one when deviceId is given.</summary>
        static QuayVeTicket Issue(string deviceId)
        {
            long? orderId = QuayVeBll.XacNhanXuatVe(new QuayVeXacNhanXuatVeInput
            {
                categoryTypeId = 1, productTypeId = 1, stationId = 3, stationToId = 5, listStations = "3,4,5",
                paymentMethod = 1, amountPaid = 8000, soBanIn = 1, nguoiThanhToan = "banve01", Quay_Number = "Q01",
                CaBanVe = 2, DeviceID = deviceId, TicketTypeID = deviceId == null ? 1 : 3,
            }).isOK;
            return QuayVeBll.ListTicketByOrderId(new QuayVeListTicketInput { orderId = orderId, ticketId = 0, username = "banve01" }).tickets.Single();
        }

        /// <summary>
        /// Drops the part below one second, so 10:00:05.750 becomes 10:00:05, the precision at
        /// which the decoded dates are compared.
        /// </summary>
        static DateTime Seconds(DateTime? t) => t.Value.AddTicks(-(t.Value.Ticks % TimeSpan.TicksPerSecond));

        [Fact]
        public void PaperAndNfcPayloadsOfTheServerDecodeToTheirTicketsAndDamageIsRefused()
        {
            TestBackend.Start();
            TestBackend.SignIn();
            GlobalData._setting.TicketSecretKey = TestKeys;
            // The secret key is set before Helper.Init runs.
            Helper.Init();
            var paper = Issue(null);
            var nfc = Issue("0102030405060708090A0B0C0D0E0F10");
            // The paper ticket is decoded from qrCodeArrayByte and the NFC one from
            // qrCodeArrayNFC; both must decode with Loaive 1.
            foreach (var (t, raw) in new[] { (paper, Convert.FromBase64String(paper.qrCodeArrayByte)), (nfc, Convert.FromBase64String(nfc.qrCodeArrayNFC)) })
            {
                var res = TicketParser.DecodeTicket(raw, new ReaderTicket());
                Assert.Equal(1, res.isOK);
                Assert.Equal(t.ticketId, (int)res.ticket.Id);
                Assert.Equal(t.money, (long)res.ticket.Tien);
                Assert.Equal(t.stationId, (int)res.ticket.GaDi);
                Assert.Equal(Seconds(t.validFrom), res.ticket.NgayHieuLuc);
                Assert.Equal(Seconds(t.validUntil), res.ticket.NgayHetHan);
                Assert.Equal(1, res.ticket.Loaive);

                var damaged = (byte[])raw.Clone();
                // Flipping the low bit of byte 30 must be caught as a checksum error.
                damaged[30] ^= 0x01;
                Assert.Equal("Thông tin vé sai checksum", TicketParser.DecodeTicket(damaged, new ReaderTicket()).msg);
            }
            var paperRaw = Convert.FromBase64String(paper.qrCodeArrayByte);
            // Changing byte 1 alone is reported as a wrong version, not a wrong checksum.
            paperRaw[1] = 0x12;
            Assert.Equal("Thông tin vé sai phiên bản", TicketParser.DecodeTicket(paperRaw, new ReaderTicket()).msg);
        }
    }
}
