using SelviDex.Dto;
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IxroVio.reader;



public class KeyMessageFilter : IMessageFilter
{
	private StringBuilder qrBuffer = new StringBuilder();

	private DateTime lastKeyTime = DateTime.Now;

	private DateTime lastsendQRTime = DateTime.Now;

	private string preQR = "";

	public event EventHandler<string> OnHandleCCCDQRData;

	public bool PreFilterMessage(ref Message m)
	{
		// 256 is WM_KEYDOWN; the WM_CHAR (258) of a key let through belongs to that key.
		if (m.Msg == 256)
		{
			// Keys arriving more than 50 ms apart are treated as a new burst, so slow typing never
			// accumulates in the buffer with scanner input. The first key of a burst goes on to
			// the focused control, so slow typing types (a key right after a lone Shift too).
			bool firstKey = (DateTime.Now - lastKeyTime).TotalMilliseconds > 50.0 || qrBuffer.ToString() == "\u0010";
			if (firstKey)
			{
				qrBuffer.Clear();
			}
			ushort keyCode = (ushort)(int)m.WParam;
			byte keyByte = (byte)keyCode;
			if (keyCode == 13)
			{
				if (firstKey)
				{
					return false;
				}
				sendQR(qrBuffer.ToString());
				qrBuffer.Clear();
				return true;
			}
			qrBuffer.Append((char)keyByte);
			lastKeyTime = DateTime.Now;
			TimeSpan delay = DateTime.Now.AddMilliseconds(50.0) - DateTime.Now;
			if (delay < TimeSpan.Zero)
			{
				delay = TimeSpan.Zero;
			}
			// A one-shot timer fires 50 ms after each key; it acts only if no further key changed
			// the buffer, and a lone character (already typed) is left alone.
			new System.Threading.Timer(delegate (object state)
			{
				string pending = (string)state;
				if (!(pending == qrBuffer.ToString()))
				{
					return;
				}
				if (pending.Length > 1)
				{
					sendQR(pending);
					qrBuffer.Clear();
				}
			}, (object)qrBuffer.ToString(), delay, System.Threading.Timeout.InfiniteTimeSpan);
			return !firstKey;
		}
		return false;
	}

	private void sendQR(string data)
	{
		// The same code scanned again within 3 seconds is ignored, and each repeat restarts that
		// 3-second window.
		if (data == preQR && (DateTime.Now - lastsendQRTime).TotalMilliseconds < 3000.0)
		{
			lastsendQRTime = DateTime.Now;
			return;
		}
		// Kept before printing, so the burst's own 50 ms timer, firing while the label prints,
		// sees the same code and does not print it twice.
		preQR = data;
		if (data.Length > 1)
		{
			lastsendQRTime = DateTime.Now;
			HandleQRData(data);
		}
	}

	private void HandleQRData(string data)
	{
		if (!string.IsNullOrEmpty(data))
		{
			GlobalData._log.Debug("data print: " + data);
			string cccdText = Util.ParserCCCD(data);
			if (!string.IsNullOrEmpty(cccdText))
			{
				QRCodeRawPrinterHelper.printQR(cccdText);
			}
		}
	}
}
