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

	private bool isManualKey;

	public event EventHandler<string> OnHandleCCCDQRData;

	public bool PreFilterMessage(ref Message m)
	{
		// 256 and 258 are WM_KEYDOWN and WM_CHAR.
		if (m.Msg == 256 || m.Msg == 258)
		{
			if (isManualKey)
			{
				Console.WriteLine("isManualKey ");
				return false;
			}
			// Keys arriving more than 50 ms apart are treated as a new burst, so slow typing never
			// accumulates in the buffer with scanner input.
			if ((DateTime.Now - lastKeyTime).TotalMilliseconds > 50.0)
			{
				qrBuffer.Clear();
			}
			ushort keyCode = (ushort)(int)m.WParam;
			byte keyByte = (byte)keyCode;
			if (keyCode == 13)
			{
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
			// the buffer, and a lone character is then replayed as a normal keystroke.
			new System.Threading.Timer(delegate (object state)
			{
				string pending = (string)state;
				if (!(pending == qrBuffer.ToString()))
				{
					return;
				}
				if (pending.Length == 1)
				{
					char key = pending[0];
					// Guards the replayed key so this filter passes it through instead of
					// capturing it again.
					isManualKey = true;
					SendKeys.SendWait(key.ToString());
					isManualKey = false;
				}
				else
				{
					sendQR(pending);
					qrBuffer.Clear();
				}
			}, (object)qrBuffer.ToString(), delay, System.Threading.Timeout.InfiniteTimeSpan);
			return true;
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
		if (data.Length > 1)
		{
			lastsendQRTime = DateTime.Now;
			HandleQRData(data);
		}
		preQR = data;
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
