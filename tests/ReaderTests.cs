using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    }
}
