/*
 * Reads framed QR payloads from a serial scanner and passes each new one to the QRPresent
 * callback. The constructor opens the port and attaches InQRReceived. That handler gathers
 * incoming bytes in data, cuts out each 0x02…0x03 frame, drops repeats, unescapes the payload with
 * unescape_char and invokes QRPresent. DisposeReader detaches the handler and releases the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace SelviDex.QuayVe.reader
{
    public class QRReader
    {
        /// <summary>
        /// Last reported frame in its escaped form, as cut from the stream; each new frame is
        /// compared with it to suppress repeats.
        /// </summary>
        private List<byte> last_qr = new List<byte>();
        private DateTime lastQrTime = DateTime.Now;
        public SerialPort Reader_QR;
        public Action<List<byte>> QRPresent { get; set; }
        public Boolean Status { get; set; }
        /// <summary>
        /// Bytes not yet consumed by a complete frame; they are kept across DataReceived events so
        /// a frame split over several reads is reassembled.
        /// </summary>
        private List<byte> data = new List<byte>();
        public QRReader(string com)
        {
            Reader_QR = new SerialPort(com)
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


            // Up to ten tries, 200 ms apart, but only while Open throws
            // UnauthorizedAccessException; other exceptions leave the constructor. After ten
            // failures Status stays false and no handler is attached.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    Reader_QR.Open();

                    Status = Reader_QR.IsOpen;
                    if (Reader_QR.IsOpen)
                    {
                        Reader_QR.DataReceived += InQRReceived;
                    }

                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(200);
                }
            }
        }

        private void InQRReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                int length = Reader_QR.BytesToRead;
                byte[] buffer = new byte[length];

                Reader_QR.Read(buffer, 0, length);
                data.AddRange(buffer);
                // When no 0x03 is buffered, the partial frame waits for the next event. Otherwise
                // everything up to and including the first 0x03 is removed, so a 0x03 with no 0x02
                // before it discards those bytes. Example: 02 41 42 03 02 43 yields payload 41 42
                // and leaves 02 43.
                while (data.Count > 0)
                {
                    int stx = data.FindIndex(b => b == 0x02); // start of text
                    int etx = data.FindIndex(b => b == 0x03); // end of text
                    if (etx < 0)
                    {
                        break;
                    }
                    if (stx >= 0 && etx > stx)
                    {
                        List<byte> QRCode = data.Skip(stx + 1).Take(etx - stx - 1).ToList();
                        DateTime currentTime = DateTime.Now;

                        // A frame is reported if it differs from the last reported one or more
                        // than 3 s passed since the previous frame. lastQrTime is refreshed even
                        // for suppressed frames, so the same code arriving every 2 s stays
                        // suppressed while that continues.
                        if (!QRCode.SequenceEqual(last_qr) || (currentTime - lastQrTime).TotalSeconds > 3)
                        {
                            QRPresent?.Invoke(unescape_char(QRCode));
                            last_qr = QRCode;
                        }
                        lastQrTime = DateTime.Now;
                    }
                    data.RemoveRange(0, etx + 1);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error forwarding data: " + ex.Message);
            }
        }
        private List<byte> escape_char(List<byte> input)
        {
            List<byte> output = new List<byte>();
            int i = 0;
            while (i < input.Count)
            {
                if (input[i] == 0x7D)
                {
                    output.Add(0x02);
                    output.Add((byte)(input[i + 1] ^ 0x20));
                    i += 2;
                }
                else
                {
                    output.Add(input[i]);
                    i++;
                }
            }
            return output;
        }
        /// <summary>
        /// 0x7D means the next byte was XORed with 0x20, e.g. 7D 22 becomes 02 and 7D 5D becomes
        /// 7D; a trailing 0x7D with no following byte is dropped.
        /// </summary>
        public List<byte> unescape_char(List<byte> input)
        {
            List<byte> output = new List<byte>();


            for (int i = 0; i < input.Count; i++)
            {
                if (input[i] == 0x7D)
                {
                    i++;
                    if (i < input.Count)
                        output.Add((byte)(input[i] ^ 0x20));
                }
                else
                {
                    output.Add(input[i]);
                }
            }
            return output;
        }
        /// <summary>
        /// Unsubscribes before closing so no further events reach InQRReceived. It swallows
        /// exceptions, and a second call does nothing because Reader_QR is then null.
        /// </summary>
        public void DisposeReader()
        {
            try
            {
                if (Reader_QR != null)
                {
                    Reader_QR.DataReceived -= InQRReceived;
                    if (Reader_QR.IsOpen)
                    {
                        Reader_QR.Close();
                    }
                    Reader_QR.Dispose();
                    Reader_QR = null;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
