/*
 * Reads framed messages from an EMV terminal over a serial port. The constructor opens the port at
 * 115200 8N1 and, once it is open, subscribes InEmvReceived. That handler adds each chunk to a
 * buffer kept between events and cuts out complete frames. It passes each message body to
 * Iso8583Present on the serial port's event thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace SelviDex.QuayVe.reader
{
    /// <summary>
    /// EMV card terminal on a serial port, built like QRReader. The terminal sends each ISO 8583
    /// message as STX, a 2-byte BCD length, the message, ETX and an LRC (XOR of the bytes from the
    /// length to ETX). Each whole frame with a good LRC is handed to Iso8583Present.
    /// </summary>
    public class EmvReader
    {
        public SerialPort Reader_EMV;
        public Action<List<byte>> Iso8583Present { get; set; }
        /// <summary>
        /// True only when the port opened; stays false if all ten tries fail.
        /// </summary>
        public Boolean Status { get; set; }
        private List<byte> data = new List<byte>();
        public EmvReader(string com)
        {
            Reader_EMV = new SerialPort(com)
            {
                BaudRate = 115200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                Handshake = Handshake.None,
                ReadTimeout = 0,
                WriteTimeout = 500,
                DtrEnable = false,
                RtsEnable = false
            };

            // Up to ten tries, 200 ms apart, while opening throws UnauthorizedAccessException; any
            // other open error leaves the constructor.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    Reader_EMV.Open();

                    Status = Reader_EMV.IsOpen;
                    if (Reader_EMV.IsOpen)
                    {
                        Reader_EMV.DataReceived += InEmvReceived;
                    }

                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(200);
                }
            }
        }

        private void InEmvReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                int length = Reader_EMV.BytesToRead;
                byte[] buffer = new byte[length];
                Reader_EMV.Read(buffer, 0, length);
                data.AddRange(buffer);
                while (data.Count > 0)
                {
                    // Bytes before the first STX are dropped; with no STX at all the buffer is
                    // emptied.
                    int stx = data.FindIndex(b => b == 0x02);
                    if (stx < 0)
                    {
                        data.Clear();
                        break;
                    }
                    if (stx > 0)
                    {
                        data.RemoveRange(0, stx);
                    }
                    // A partial frame stays in the buffer for the next DataReceived to complete.
                    if (data.Count < 3)
                    {
                        break;
                    }
                    // Length is two BCD bytes: 0x01 0x25 gives 1*100 + 25 = 125 message bytes, and
                    // the whole frame is len + 5 bytes (STX, two length bytes, message, ETX, LRC).
                    int len = Bcd(data[1]) * 100 + Bcd(data[2]);
                    if (data.Count < len + 5)
                    {
                        break;
                    }
                    byte lrc = 0;
                    // The XOR covers indexes 1 to len + 3: both length bytes, the message and ETX.
                    for (int i = 1; i < len + 4; i++)
                    {
                        lrc ^= data[i];
                    }
                    if (data[len + 3] == 0x03 && data[len + 4] == lrc)
                    {
                        Iso8583Present?.Invoke(data.Skip(3).Take(len).ToList());
                        data.RemoveRange(0, len + 5);
                    }
                    else
                    {
                        // On a bad ETX or LRC only the STX is dropped, so the search resumes at
                        // the next 0x02, even inside the rejected bytes.
                        data.RemoveAt(0);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error forwarding data: " + ex.Message);
            }
        }

        private static int Bcd(byte b)
        {
            // High nibble is tens and low nibble is units, so 0x25 gives 2*10 + 5 = 25.
            return (b >> 4) * 10 + (b & 0x0F);
        }

        public void DisposeReader()
        {
            try
            {
                if (Reader_EMV != null)
                {
                    // Unsubscribing first keeps the handler from running on a closing port;
                    // Reader_EMV is then set to null so a second call does nothing.
                    Reader_EMV.DataReceived -= InEmvReceived;
                    if (Reader_EMV.IsOpen)
                    {
                        Reader_EMV.Close();
                    }
                    Reader_EMV.Dispose();
                    Reader_EMV = null;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
