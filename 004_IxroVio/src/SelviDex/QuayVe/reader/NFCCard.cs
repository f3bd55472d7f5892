using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using IxroVio;
using Stubs.NfcReader;

namespace SelviDex.QuayVe.reader
{
    /// <summary>
    /// A card on the NFC reader. LookupCard starts listening on the reader; each card put on it is
    /// handed to CCCDArrivaled (ID-card chip) or VeLuotArrivaled (ticket card), and CardRemoved is
    /// raised when it leaves. The reader is the folder stand-in of stubs/NfcReader (NFCFOLDER).
    /// </summary>
    public class NFCCard
    {
        public static Action<NFCCard> CCCDArrivaled;
        public static Action<NFCCard> VeLuotArrivaled;
        public static Action CardRemoved;

        private static NfcFolderReader reader;
        private readonly NfcCardFile card;

        private NFCCard(NfcCardFile card)
        {
            this.card = card;
        }

        /// <summary>
        /// Starts listening on the reader named readerName (once; later calls keep the running
        /// reader, and the callbacks are read at each event). No NFCFOLDER setting: no reader.
        /// </summary>
        public static void LookupCard(string readerName)
        {
            string folder = GlobalData._setting.NFCFOLDER;
            if (reader != null || string.IsNullOrEmpty(folder))
            {
                return;
            }
            reader = new NfcFolderReader(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder));
            reader.CardInserted = (c) =>
            {
                NFCCard nfc = new NFCCard(c);
                if (c.IsCCCD)
                    CCCDArrivaled?.Invoke(nfc);
                else
                    VeLuotArrivaled?.Invoke(nfc);
            };
            reader.CardRemoved = () => CardRemoved?.Invoke();
            Console.WriteLine("NFC reader: " + readerName);
            reader.Start();
        }

        /// <summary>
        /// Basic Access Control of an ID-card chip: the key seed is the first 16 bytes of SHA-1 over
        /// the document number, birth date and expiry date (YYMMDD), each followed by its ICAO 9303
        /// check digit; the chip opens only to its own seed. Dates are given as ddMMyyyy.
        /// </summary>
        public bool BACAuthen(string documentNumber, string dateOfBirth, string dateOfExpiry)
        {
            string mrz = WithCheckDigit(documentNumber) + WithCheckDigit(ToYYMMDD(dateOfBirth)) + WithCheckDigit(ToYYMMDD(dateOfExpiry));
            byte[] seed;
            using (SHA1 sha = SHA1.Create())
            {
                seed = sha.ComputeHash(Encoding.ASCII.GetBytes(mrz)).Take(16).ToArray();
            }
            bool ok = card.Read(16, 16).SequenceEqual(seed);
            Console.WriteLine("BAC: " + (ok ? "OK" : "sai khóa"));
            return ok;
        }

        private static string ToYYMMDD(string ddMMyyyy)
        {
            return ddMMyyyy.Substring(6, 2) + ddMMyyyy.Substring(2, 2) + ddMMyyyy.Substring(0, 2);
        }

        private static string WithCheckDigit(string s)
        {
            int[] weights = { 7, 3, 1 };
            int sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                int v = char.IsDigit(ch) ? ch - '0' : char.IsLetter(ch) ? char.ToUpper(ch) - 'A' + 10 : 0;
                sum += v * weights[i % 3];
            }
            return s + (sum % 10);
        }

        /// <summary>Reads len bytes from the start of the card: the 16-byte card id, then its memory.</summary>
        public List<byte> ReadData(int len)
        {
            return card.Read(0, len).ToList();
        }

        /// <summary>Writes data to the card's memory (after the card id); false if the card is gone.</summary>
        public bool WriteData(List<byte> data)
        {
            try
            {
                card.WriteMemory(0, data.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                GlobalData._log.Error(ex);
                return false;
            }
        }
    }
}
