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

	// The first key of a burst and the modifiers held with it, given back if it stays alone.
	private Message firstKeyMessage;

	private Keys firstKeyModifiers;

	public event EventHandler<string> OnHandleCCCDQRData;

	public bool PreFilterMessage(ref Message m)
	{
		// 256 is WM_KEYDOWN; a key kept here makes no WM_CHAR (258).
		if (m.Msg == 256)
		{
			// Keys arriving more than 50 ms apart are treated as a new burst, so slow typing never
			// accumulates in the buffer with scanner input; so is a key right after a lone Shift,
			// which is kept as held with it.
			bool firstKey = (DateTime.Now - lastKeyTime).TotalMilliseconds > 50.0 || qrBuffer.ToString() == "\u0010";
			if (firstKey)
			{
				qrBuffer.Clear();
				firstKeyMessage = m;
				firstKeyModifiers = Control.ModifierKeys;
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
			// A one-shot timer fires on the UI thread 50 ms after each key; it acts only if no
			// further key changed the buffer, and a lone key is then given back to its control.
			string pending = qrBuffer.ToString();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				timer.Dispose();
				if (pending != qrBuffer.ToString())
				{
					return;
				}
				if (pending.Length == 1)
				{
					GiveBack(firstKeyMessage);
				}
				else
				{
					sendQR(pending);
					qrBuffer.Clear();
				}
			};
			timer.Start();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gives a kept key to the control it was sent to, as the message loop would: first to the
	/// form's key handling (Tab, Esc and the like end there), then to the control, followed by its
	/// character made with the Shift and Ctrl held when it was pressed.
	/// </summary>
	private void GiveBack(Message m)
	{
		Control control = Control.FromHandle(m.HWnd);
		if (control == null || control.PreProcessControlMessage(ref m) == PreProcessControlState.MessageProcessed)
		{
			return;
		}
		control.WindowTarget.OnMessage(ref m);
		byte[] keyboardState = new byte[256];
		keyboardState[16] = (byte)((firstKeyModifiers & Keys.Shift) != 0 ? 0x80 : 0);
		keyboardState[17] = (byte)((firstKeyModifiers & Keys.Control) != 0 ? 0x80 : 0);
		char key = RawInputHandler.ToChar((uint)(int)m.WParam, keyboardState);
		if (key != '\0')
		{
			Message wmChar = Message.Create(m.HWnd, 258, (IntPtr)key, m.LParam);
			control.WindowTarget.OnMessage(ref wmChar);
		}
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
