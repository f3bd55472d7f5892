// STAND-IN for the PC/SC contactless card reader (no reader and no PC/SC package here).
// The reader is a folder (the NFCFOLDER setting): a card is a file in it, its first 16 bytes the
// card id and the rest the card's memory. A file appearing is a card put on the reader, its
// deletion the card taken off. Files ending in ".cccd" are ID-card (CCCD) chips, whose memory
// holds the 16-byte BAC key seed; any other file is a ticket card. One card at a time: the first
// file by name. The folder is polled every 200 ms; events come on a pool thread, as PC/SC's do.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Stubs.NfcReader
{
    public class NfcCardFile
    {
        public string Path;
        public bool IsCCCD => Path.EndsWith(".cccd", StringComparison.OrdinalIgnoreCase);

        /// <summary>Reads len bytes from offset (card id first, then memory); fewer at the end.</summary>
        public byte[] Read(int offset, int len)
        {
            byte[] all = File.ReadAllBytes(Path);
            return all.Skip(offset).Take(len).ToArray();
        }

        /// <summary>Writes data into the memory at offset (counted after the 16-byte card id).</summary>
        public void WriteMemory(int offset, byte[] data)
        {
            using (var fs = new FileStream(Path, FileMode.Open, FileAccess.Write))
            {
                fs.Seek(16 + offset, SeekOrigin.Begin);
                fs.Write(data, 0, data.Length);
            }
        }
    }

    public class NfcFolderReader
    {
        public string Folder;
        public Action<NfcCardFile> CardInserted;
        public Action CardRemoved;
        private NfcCardFile current;
        private System.Threading.Timer timer;

        public NfcFolderReader(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
        }

        public void Start()
        {
            timer = new System.Threading.Timer(_ => Poll(), null, 0, 200);
        }

        private void Poll()
        {
            if (!Monitor.TryEnter(this)) return;
            try
            {
                if (current != null && !File.Exists(current.Path))
                {
                    current = null;
                    CardRemoved?.Invoke();
                }
                if (current == null)
                {
                    string path = Directory.GetFiles(Folder).OrderBy(p => p, StringComparer.Ordinal)
                        .FirstOrDefault(p => new FileInfo(p).Length >= 16);
                    if (path != null)
                    {
                        current = new NfcCardFile { Path = path };
                        CardInserted?.Invoke(current);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("NFC reader: " + ex.Message);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
