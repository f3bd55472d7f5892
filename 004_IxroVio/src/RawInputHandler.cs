/*
 * Turns one window's raw keyboard input into text lines, for a scanner that types its data and
 * ends it with Enter. The constructor subscribes the window to raw keyboard input, and the window
 * passes each WM_INPUT lParam to ProcessRawInput. ProcessRawInput reads the RAWINPUT record and
 * turns each key-down into a character through the current keyboard state. It appends the
 * characters to a buffer kept between messages until Enter raises ScannerRead.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxroVio
{
    /// <summary>
    /// Win32 raw keyboard input for a window, as frmPrintCCCD2 does it inline: the ctor registers
    /// the keyboard for hwnd, the window passes each WM_INPUT's lParam to ProcessRawInput, and the
    /// characters of key-downs are collected until Enter, when the line goes to ScannerRead.
    /// </summary>
    public class RawInputHandler
    {
        /// <summary>
        /// Public so the owning window can match this message before calling ProcessRawInput.
        /// </summary>
        public const int WM_INPUT = 0x00FF;
        /// <summary>
        /// Asks GetRawInputData for the whole record, header and data, not the header alone.
        /// </summary>
        const int RID_INPUT = 0x10000003;
        const int RIM_TYPEKEYBOARD = 1;

        /// <summary>
        /// Raised on the thread that calls ProcessRawInput, with the collected line minus the
        /// Enter; an Enter on an empty buffer gives an empty string.
        /// </summary>
        public event Action<string> ScannerRead;

        private StringBuilder buffer = new StringBuilder();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        [DllImport("user32.dll")]
        private static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        [DllImport("user32.dll")]
        private static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff, int cchBuff, uint wFlags);

        /// <summary>
        /// These structs depend on sequential layout matching the Win32 ones, IntPtr sizes
        /// included, so PtrToStructure can read the buffer; field order must not change.
        /// </summary>
        private struct RAWINPUTDEVICE
        {
            public ushort usUsagePage;
            public ushort usUsage;
            public int dwFlags;
            public IntPtr hwndTarget;
        }

        private struct RAWINPUTHEADER
        {
            public int dwType;
            public int dwSize;
            public IntPtr hDevice;
            public IntPtr wParam;
        }

        private struct RAWKEYBOARD
        {
            public ushort MakeCode;
            public ushort Flags;
            public ushort Reserved;
            public ushort VKey;
            public uint Message;
            public uint ExtraInformation;
        }

        private struct RAWINPUT
        {
            public RAWINPUTHEADER header;
            public RAWKEYBOARD keyboard;
        }

        public RawInputHandler(IntPtr hwnd)
        {
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[1];
            rid[0].usUsagePage = 0x01;  // HID Generic Desktop
            rid[0].usUsage = 0x06;      // Keyboard
            // Flags 0 means WM_INPUT arrives only while the window is in the foreground.
            rid[0].dwFlags = 0;
            rid[0].hwndTarget = hwnd;
            RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE)));
        }

        public void ProcessRawInput(IntPtr hRawInput)
        {
            uint dwSize = 0;
            // This first call passes no buffer and only writes the needed size into dwSize.
            GetRawInputData(hRawInput, RID_INPUT, IntPtr.Zero, ref dwSize, (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER)));

            IntPtr rawBuffer = Marshal.AllocHGlobal((int)dwSize);
            try
            {
                // The record is used only when the copied byte count equals that size; otherwise
                // the message is dropped and the memory is still freed.
                if (GetRawInputData(hRawInput, RID_INPUT, rawBuffer, ref dwSize, (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))) == dwSize)
                {
                    RAWINPUT raw = (RAWINPUT)Marshal.PtrToStructure(rawBuffer, typeof(RAWINPUT));
                    // Only key-downs count, so each key press adds one character; key-ups and
                    // other device types are ignored.
                    if (raw.header.dwType == RIM_TYPEKEYBOARD && raw.keyboard.Message == 0x0100) // WM_KEYDOWN
                    {
                        char c = ConvertVirtualKeyToChar(raw.keyboard.VKey);
                        switch (c)
                        {
                            case '\0':
                                break;
                            case '\r':
                            case '\n':
                                string line = buffer.ToString();
                                buffer.Clear();
                                ScannerRead?.Invoke(line);
                                break;
                            default:
                                buffer.Append(c);
                                break;
                        }
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(rawBuffer);
            }
        }

        private char ConvertVirtualKeyToChar(ushort vKey)
        {
            byte[] keyboardState = new byte[256];
            // Shift and Caps Lock come from the calling thread's keyboard state, so the A key with
            // Shift held maps to 'A'.
            if (!GetKeyboardState(keyboardState))
            {
                return '\0';
            }
            return ToChar(vKey, keyboardState);
        }

        /// <summary>The character of a key with the given keyboard state, '\0' if none (KeyMessageFilter uses it too).</summary>
        internal static char ToChar(uint vKey, byte[] keyboardState)
        {
            uint scanCode = MapVirtualKey(vKey, 0);
            StringBuilder sb = new StringBuilder(2);
            // ToUnicode returns the number of characters written; 0, or a negative dead-key
            // result, gives '\0', and only the first character is kept.
            if (ToUnicode(vKey, scanCode, keyboardState, sb, sb.Capacity, 0) > 0)
            {
                return sb[0];
            }
            return '\0';
        }
    }
}
