using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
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
            var raw = new List<byte> { 0x11, 0x02, 0x03, 0x7D, 0x22, 0x5D, 0x00, 0x7D };
            var escaped = new List<byte>();
            Helper.EscapeChar(raw, escaped);
            Assert.DoesNotContain((byte)0x02, escaped);
            Assert.DoesNotContain((byte)0x03, escaped);
            var reader = (QRReader)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QRReader));
            Assert.Equal(raw, reader.unescape_char(escaped));
        }

        [Fact]
        public void NFCCardArrivesIsWrittenReadBackAndLeaves()
        {
            if (string.IsNullOrEmpty(GlobalData._setting.NFCFOLDER))
                GlobalData._setting.NFCFOLDER = Path.Combine(Path.GetTempPath(), "nfc-" + Path.GetRandomFileName());
            string folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, GlobalData._setting.NFCFOLDER);
            var arrived = new ManualResetEventSlim();
            var removed = new ManualResetEventSlim();
            NFCCard card = null;
            NFCCard.VeLuotArrivaled = c => { card = c; arrived.Set(); };
            NFCCard.CardRemoved = () => removed.Set();
            NFCCard.LookupCard("Access IS NFC0 0");

            byte[] id = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            string path = Path.Combine(folder, "ve1.card");
            File.WriteAllBytes(path, id.Concat(new byte[58]).ToArray());
            Assert.True(arrived.Wait(5000));
            var payload = Enumerable.Range(100, 58).Select(i => (byte)i).ToList();
            Assert.True(card.WriteData(payload));
            Assert.Equal(id.Concat(payload), card.ReadData(74));
            File.Delete(path);
            Assert.True(removed.Wait(5000));
            Assert.False(card.WriteData(payload));
        }

        [Fact]
        public void RawInputKeyDownsUpToEnterReachScannerRead()
        {
            string read = null;
            var handler = new RawInputHandler(System.IntPtr.Zero);
            handler.ScannerRead += s => read = s;
            int header = 8 + 2 * System.IntPtr.Size, size = header + 16;
            System.IntPtr raw = Marshal.AllocHGlobal(size);
            try
            {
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
            Assert.Equal("0a9", read);
        }
    }
}
