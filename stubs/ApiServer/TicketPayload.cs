// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// TicketPayload: the ticket bytes the back end issues (37-byte paper v1, 74-byte NFC), as the app's TicketParser reads them.
using System.Security.Cryptography;
using System.Text;

namespace ApiServer
{
    public static class TicketPayload
    {
        static readonly Random random = new Random();
        static readonly DateTime epoch = new DateTime(1970, 1, 1);

        /// <summary>Local clock time taken as UTC seconds, so FromUnixTimeSeconds(x).DateTime gives it back.</summary>
        static uint Unix(DateTime t) => (uint)Math.Max(0, (long)(new DateTime(t.Ticks, DateTimeKind.Unspecified) - epoch).TotalSeconds);

        /// <summary>The 32-byte plaintext: id, money, origin, validity, time band (zeros), station list.</summary>
        public static byte[] Plain(int ticketId, long money, int origin, DateTime from, DateTime until, List<int> stations)
        {
            var p = new byte[32];
            BitConverter.GetBytes((uint)ticketId).CopyTo(p, 0);
            BitConverter.GetBytes((uint)money).CopyTo(p, 4);
            BitConverter.GetBytes((ushort)origin).CopyTo(p, 8);
            BitConverter.GetBytes(Unix(from)).CopyTo(p, 10);
            BitConverter.GetBytes(Unix(until)).CopyTo(p, 14);
            for (int i = 0; i < stations.Count && i < 11; i++)
                p[21 + i] = (byte)stations[i];
            return p;
        }

        public static byte[] Paper(byte loaiVe, byte[] plain, byte[] keyA)
        {
            var raw = new byte[37];
            raw[0] = loaiVe;
            raw[1] = 0x11;
            raw[2] = IvByte();
            Encrypt(plain, keyA, raw[2]).CopyTo(raw, 3);
            ushort crc = Crc16(raw, 35);
            raw[35] = (byte)(crc & 0xFF);
            raw[36] = (byte)(crc >> 8);
            return raw;
        }

        /// <summary>74 bytes: device id, type, version (bound when a device id is given), IV byte, AES of plaintext + device id, CRC big-endian.</summary>
        public static byte[] Nfc(byte loaiVe, byte[] plain, byte[] device, byte[] keyA)
        {
            var raw = new byte[74];
            bool bound = device != null;
            device = device ?? new byte[16];
            device.CopyTo(raw, 0);
            raw[16] = loaiVe;
            raw[22] = (byte)(bound ? 0x11 : 0x12);
            raw[23] = IvByte();
            Encrypt(plain.Concat(device).ToArray(), keyA, raw[23]).CopyTo(raw, 24);
            ushort crc = Crc16(raw, 72);
            raw[72] = (byte)(crc >> 8);
            raw[73] = (byte)(crc & 0xFF);
            return raw;
        }

        /// <summary>16 bytes of a device id: hex when it is 32 hex digits, else UTF-8 padded or cut to 16; null when none.</summary>
        public static byte[] DeviceBytes(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            if (id.Length == 32 && id.All(Uri.IsHexDigit))
                return Enumerable.Range(0, 16).Select(i => Convert.ToByte(id.Substring(i * 2, 2), 16)).ToArray();
            var b = new byte[16];
            var u = Encoding.UTF8.GetBytes(id);
            Array.Copy(u, b, Math.Min(16, u.Length));
            return b;
        }

        static byte IvByte()
        {
            lock (random)
                return (byte)random.Next(256);
        }

        /// <summary>AES-128-CBC, no padding, IV = 16 copies of the IV byte.</summary>
        public static byte[] Encrypt(byte[] data, byte[] key, byte iv)
        {
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                aes.IV = Enumerable.Repeat(iv, 16).ToArray();
                using (var enc = aes.CreateEncryptor())
                    return enc.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>CRC-16/CCITT-FALSE over the first length bytes.</summary>
        public static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int b = 0; b < 8; b++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
