using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using IxroVio;

namespace SelviDex.QuayVe.reader
{
    /// <summary>
    /// Shared ticket-payload helpers: the two AES keys (keyA, keyB) of the TicketSecretKey setting,
    /// AES-128-CBC decryption without padding, CRC-16/CCITT-FALSE and the escaping of the bytes
    /// 0x02, 0x03 and 0x7D that QRReader.unescape_char undoes.
    /// </summary>
    public static class Helper
    {
        public static byte[] keyA = new byte[16];
        public static byte[] keyB = new byte[16];

        /// <summary>
        /// Loads keyA (first 16 bytes) and keyB (last 16 bytes) from the TicketSecretKey setting,
        /// 64 hex characters.
        /// </summary>
        public static void Init()
        {
            string hex = GlobalData._setting.TicketSecretKey;
            byte[] key = new byte[hex.Length / 2];
            for (int i = 0; i < key.Length; i++)
            {
                key[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            keyA = new byte[16];
            keyB = new byte[16];
            Array.Copy(key, 0, keyA, 0, 16);
            Array.Copy(key, 16, keyB, 0, 16);
        }

        /// <summary>
        /// AES-128-CBC, no padding, over the first len bytes of input; the IV is 16 copies of iv[0]
        /// (the byte just before the ciphertext in every layout). The plaintext goes to output.
        /// </summary>
        public static void AesDecrypt(byte[] input, int len, byte[] key, byte[] iv, byte[] output)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                byte[] ivFull = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    ivFull[i] = iv[0];
                }
                aes.IV = ivFull;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(input, 0, len);
                    Array.Copy(plain, 0, output, 0, len);
                }
            }
        }

        /// <summary>
        /// CRC-16/CCITT-FALSE (poly 0x1021, init 0xFFFF) over the first len bytes of data.
        /// </summary>
        public static ushort ComputeCRC16(byte[] data, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Escapes the frame bytes 0x02, 0x03 and 0x7D as 0x7D, b ^ 0x20 so that a payload never
        /// holds the reader's start/end markers; other bytes are copied. Output is appended.
        /// </summary>
        public static void EscapeChar(List<byte> input, List<byte> output)
        {
            foreach (byte b in input)
            {
                if (b == 0x02 || b == 0x03 || b == 0x7D)
                {
                    output.Add(0x7D);
                    output.Add((byte)(b ^ 0x20));
                }
                else
                {
                    output.Add(b);
                }
            }
        }
    }
}
