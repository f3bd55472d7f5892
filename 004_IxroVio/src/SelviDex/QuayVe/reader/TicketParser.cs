/*
 * Turns a raw ticket blob into a ReaderTicket. DecodeTicket picks the layout by length (26, 37 or
 * 74 bytes) and checks a version nibble and a CRC16. It chooses Helper.keyA or keyB from the
 * version byte's high nibble and decrypts with Helper.AesDecrypt. The plaintext goes to
 * Parse21Byte for the 26-byte form and to Parse for the others. The ticket argument only carries
 * Loaive onto the result.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using SelviDex.Dto;
using SelviDex.Entities;
using SelviDex.Dto.QuayVeSettingDto;

namespace SelviDex.QuayVe.reader
{
    public class TicketParser
    {

        /// <summary>
        /// Needs at least 32 bytes: Id 0-3, Tien 4-7, GaDi 8-9, start and end Unix seconds 10-13
        /// and 14-17, then KhungGio 18-20 and DanhSachGa 21-31. Fields are little-endian, e.g. Id
        /// bytes 01 02 00 00 give 513.
        /// </summary>
        public static ReaderTicket Parse(byte[] ticketRaw)
        {
            ReaderTicket ticket = new ReaderTicket();
            Console.WriteLine("ticket.ticketRaw: [" + BitConverter.ToString(ticketRaw, 0, 32).Replace("-", "") + "]");
            ticket.Id = (UInt32)((ticketRaw[3] << 24) | (ticketRaw[2] << 16) | (ticketRaw[1] << 8) | (ticketRaw[0]));
            ticket.Tien = (UInt32)((ticketRaw[7] << 24) | (ticketRaw[6] << 16) | (ticketRaw[5] << 8) | (ticketRaw[4]));
            ticket.GaDi = (UInt16)((ticketRaw[9] << 8) | (ticketRaw[8]));
            UInt32 timestamp_hieuluc = (UInt32)((ticketRaw[13] << 24) | (ticketRaw[12] << 16) | (ticketRaw[11] << 8) | (ticketRaw[10]));
            ticket.NgayHieuLuc = DateTimeOffset.FromUnixTimeSeconds(timestamp_hieuluc).DateTime;
            UInt32 timestamp_hethan = (UInt32)((ticketRaw[17] << 24) | (ticketRaw[16] << 16) | (ticketRaw[15] << 8) | (ticketRaw[14]));
            ticket.NgayHetHan = DateTimeOffset.FromUnixTimeSeconds(timestamp_hethan).DateTime;
            Array.Copy(ticketRaw, 18, ticket.KhungGio, 0, 3);
            Array.Copy(ticketRaw, 21, ticket.DanhSachGa, 0, 11);
            return ticket;
        }

        /// <summary>
        /// The 21-byte layout has Id 0-3, GaDi 4-5, start time 6-9 and DanhSachGa 10-20. It holds
        /// no end time, so NgayHetHan becomes 23:59:59 on the start date.
        /// </summary>
        public static ReaderTicket Parse21Byte(byte[] ticketRaw)
        {
            ReaderTicket ticket = new ReaderTicket();
            Console.WriteLine("ticket.ticketRaw: [" + BitConverter.ToString(ticketRaw, 0, 21).Replace("-", "") + "]");
            ticket.Id = (UInt32)((ticketRaw[3] << 24) | (ticketRaw[2] << 16) | (ticketRaw[1] << 8) | (ticketRaw[0]));
            ticket.GaDi = (UInt16)((ticketRaw[5] << 8) | (ticketRaw[4]));
            UInt32 timestamp_hieuluc = (UInt32)((ticketRaw[9] << 24) | (ticketRaw[8] << 16) | (ticketRaw[7] << 8) | (ticketRaw[6]));
            ticket.NgayHieuLuc = DateTimeOffset.FromUnixTimeSeconds(timestamp_hieuluc).DateTime;
            ticket.NgayHetHan = new DateTime(ticket.NgayHieuLuc.Year, ticket.NgayHieuLuc.Month, ticket.NgayHieuLuc.Day, 23, 59, 59);

            Array.Copy(ticketRaw, 10, ticket.DanhSachGa, 0, 11);

            return ticket;
        }

        /// <summary>
        /// Starts as isOK 0 with a not-yet-decoded message, which is returned unchanged for any
        /// length other than 26, 37 or 74.
        /// </summary>
        public static QuayVeDecodeTicketResult DecodeTicket(byte[] raw, ReaderTicket ticket)
        {
            QuayVeDecodeTicketResult result = new QuayVeDecodeTicketResult();
            result.isOK = 0;
            result.msg = "Chưa thực hiện giải mã thông tin vé";
            byte[] plaintext = new byte[48];

            // Layout: byte 1 holds the key and version nibbles, byte 2 repeated 16 times forms the
            // IV, bytes 3-7 are clear, bytes 8-23 are one AES block, and bytes 24-25 hold a
            // high-byte-first CRC. Example: raw[1] = 0x12 passes and selects keyA; 0x22 selects
            // keyB.
            if (raw.Length == 26)
            {
                if ((raw[1] & 0x0f) != 0x02)
                {
                    result.isOK = 0;
                    result.msg = "Thông tin vé sai phiên bản";
                    return result;
                }
                ushort crc16 = Helper.ComputeCRC16(raw, raw.Length - 2);
                ushort crc16_recv = (ushort)((raw[raw.Length - 2] << 8) | raw[raw.Length - 1]);
                if (crc16 != crc16_recv)
                {
                    result.isOK = 0;
                    result.msg = "Thông tin vé sai checksum";
                    return result;
                }
                byte[] key = ((raw[1] & 0xf0) == 0x10) ? Helper.keyA : Helper.keyB;
                byte[] clearHead = raw.Skip(3).Take(5).ToArray();
                byte[] decrypted = new byte[16];
                byte[] iv = Enumerable.Repeat(raw.Skip(2).Take(1).First(), 16).ToArray();
                Helper.AesDecrypt(raw.Skip(8).Take(16).ToArray(), 16, key, iv, decrypted);
                // The 5 clear bytes plus the 16 decrypted ones form the 21 bytes Parse21Byte
                // reads, so the clear part holds Id and GaDi's low byte; Loaive is then fixed at
                // 1.
                plaintext = CombineByteArrays(clearHead, decrypted);
                ticket.Loaive = 1;
                ReaderTicket ticket_dec = Parse21Byte(plaintext);
                result.isOK = 1;
                result.msg = string.Empty;
                result.ticket = ticket_dec;
                result.ticket.Loaive = ticket.Loaive;
                return result;
            }

            // Loaive is byte 0, the version is 1, the IV array starts at byte 2 and 32 encrypted
            // bytes start at byte 3. Unlike the other forms, the CRC in bytes 35-36 is stored low
            // byte first.
            if (raw.Length == 37)
            {
                if ((raw[1] & 0x0f) != 0x01)
                {
                    result.isOK = 0;
                    result.msg = "Thông tin vé sai phiên bản";
                    return result;
                }

                ushort crc16 = Helper.ComputeCRC16(raw, raw.Length - 2);
                ushort crc16_recv = (ushort)((raw[raw.Length - 1] << 8) | raw[raw.Length - 2]);
                if (crc16 != crc16_recv)
                {
                    result.isOK = 0;
                    result.msg = "Thông tin vé sai checksum";
                    return result;
                }
                Helper.AesDecrypt(raw.Skip(3).ToArray(), 32, ((raw[1] & 0xf0) == 0x10) ? Helper.keyA : Helper.keyB, raw.Skip(2).ToArray(), plaintext);
                ticket.Loaive = raw[0];
                ReaderTicket ticket_dec = Parse(plaintext);
                result.isOK = 1;
                result.msg = string.Empty;
                result.ticket = ticket_dec;
                result.ticket.Loaive = ticket.Loaive;
                return result;
            }
            else if (raw.Length == 74)
            {
                // Version 1 or 2 is accepted here; anything else returns null rather than a
                // result, so callers must handle null.
                if (((raw[22]) & 0x0f) != 1 && ((raw[22]) & 0x0f) != 2)
                {
                    return null;
                }

                ushort crc16 = Helper.ComputeCRC16(raw, raw.Length - 2);

                ushort crc16_recv = (ushort)((raw[raw.Length - 2] << 8) | raw[raw.Length - 1]);


                if (crc16 != crc16_recv)
                {
                    result.isOK = 0;
                    result.msg = "Thông tin vé sai checksum";
                    return result;
                }
                Helper.AesDecrypt(raw.Skip(24).ToArray(), 48, ((raw[22]) & 0xf0) == 0x10 ? Helper.keyA : Helper.keyB, raw.Skip(23).ToArray(), plaintext);
                byte[] rawDeviceID = new byte[16];
                Buffer.BlockCopy(raw, 0, rawDeviceID, 0, 16);
                byte[] deviceID = new byte[16];
                Buffer.BlockCopy(plaintext, 0x20, deviceID, 0, 16);

                // Version 1 binds the ticket to a device: clear bytes 0-15 must equal plaintext
                // bytes 0x20-0x2F. Version 2 skips this check.
                if ((raw[22] & 0x0f) == 1)
                {
                    if (!rawDeviceID.SequenceEqual(deviceID))
                    {
                        result.isOK = 0;
                        result.msg = "Thông tin vé sai thiết bị";
                        return result;
                    }
                }

                ticket.Loaive = raw[16];

                ReaderTicket ticket_dec = Parse(plaintext);
                result.isOK = 1;
                result.msg = string.Empty;
                result.ticket = ticket_dec;
                result.ticket.Loaive = ticket.Loaive;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Concatenates in argument order, e.g. lengths 5 and 16 give 21 bytes with the second
        /// array at offset 5.
        /// </summary>
        public static byte[] CombineByteArrays(params byte[][] arrays)
        {
            byte[] combined = new byte[arrays.Sum(a => a.Length)];
            int offset = 0;
            foreach (var array in arrays)
            {
                Buffer.BlockCopy(array, 0, combined, offset, array.Length);
                offset += array.Length;
            }
            return combined;
        }
    }

}
