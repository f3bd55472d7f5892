/*
 * STAND-IN for the few user32.dll functions the program P/Invokes for Win32 raw keyboard input
 * (frmPrintCCCD2, RawInputHandler) and for a key's character (KeyMessageFilter). Mono on Linux
 * has no user32; this library is built by the build (gcc, see 004_IxroVio.csproj) and mapped by
 * the <dllmap> in 004_IxroVio/App.config.
 * X11 sends no WM_INPUT, so in this stand-in an HRAWINPUT handle is the address of a RAWINPUT
 * block (its header's dwSize gives its size), which GetRawInputData copies out as Win32 does.
 * Keys map to characters with the US layout, the numeric keypad's with Num Lock on; with Ctrl held
 * a letter gives its control character (Ctrl+A = 0x01) and other keys none. GetKeyboardState
 * gives zeros (no key held).
 */
#include <stdint.h>
#include <string.h>

typedef struct {
    uint16_t usUsagePage;
    uint16_t usUsage;
    uint32_t dwFlags;
    void *hwndTarget;
} RAWINPUTDEVICE;

typedef struct {
    uint32_t dwType;
    uint32_t dwSize;
    void *hDevice;
    uintptr_t wParam;
} RAWINPUTHEADER;

#define RID_INPUT 0x10000003u
#define RID_HEADER 0x10000005u

int RegisterRawInputDevices(const RAWINPUTDEVICE *devices, uint32_t count, uint32_t cbSize)
{
    return devices != NULL && count > 0 && cbSize == sizeof(RAWINPUTDEVICE);
}

uint32_t GetRawInputData(void *hRawInput, uint32_t command, void *pData, uint32_t *pcbSize, uint32_t cbSizeHeader)
{
    const RAWINPUTHEADER *raw = (const RAWINPUTHEADER *)hRawInput;
    uint32_t size;
    if (raw == NULL || pcbSize == NULL || cbSizeHeader != sizeof(RAWINPUTHEADER))
        return (uint32_t)-1;
    if (command == RID_INPUT)
        size = raw->dwSize;
    else if (command == RID_HEADER)
        size = sizeof(RAWINPUTHEADER);
    else
        return (uint32_t)-1;
    if (pData == NULL) {
        *pcbSize = size;
        return 0;
    }
    if (*pcbSize < size)
        return (uint32_t)-1;
    memcpy(pData, raw, size);
    return size;
}

int GetKeyboardState(uint8_t *keyState)
{
    memset(keyState, 0, 256);
    return 1;
}

/* US keyboard, scan code set 1, indexed by virtual-key code: unshifted and shifted character. */
static const struct { uint8_t vk, scan; char normal, shifted; } keys[] = {
    {0x08, 0x0E, '\b', '\b'}, {0x0D, 0x1C, '\r', '\r'}, {0x20, 0x39, ' ', ' '},
    {'0', 0x0B, '0', ')'}, {'1', 0x02, '1', '!'}, {'2', 0x03, '2', '@'}, {'3', 0x04, '3', '#'},
    {'4', 0x05, '4', '$'}, {'5', 0x06, '5', '%'}, {'6', 0x07, '6', '^'}, {'7', 0x08, '7', '&'},
    {'8', 0x09, '8', '*'}, {'9', 0x0A, '9', '('},
    {'A', 0x1E, 'a', 'A'}, {'B', 0x30, 'b', 'B'}, {'C', 0x2E, 'c', 'C'}, {'D', 0x20, 'd', 'D'},
    {'E', 0x12, 'e', 'E'}, {'F', 0x21, 'f', 'F'}, {'G', 0x22, 'g', 'G'}, {'H', 0x23, 'h', 'H'},
    {'I', 0x17, 'i', 'I'}, {'J', 0x24, 'j', 'J'}, {'K', 0x25, 'k', 'K'}, {'L', 0x26, 'l', 'L'},
    {'M', 0x32, 'm', 'M'}, {'N', 0x31, 'n', 'N'}, {'O', 0x18, 'o', 'O'}, {'P', 0x19, 'p', 'P'},
    {'Q', 0x10, 'q', 'Q'}, {'R', 0x13, 'r', 'R'}, {'S', 0x1F, 's', 'S'}, {'T', 0x14, 't', 'T'},
    {'U', 0x16, 'u', 'U'}, {'V', 0x2F, 'v', 'V'}, {'W', 0x11, 'w', 'W'}, {'X', 0x2D, 'x', 'X'},
    {'Y', 0x15, 'y', 'Y'}, {'Z', 0x2C, 'z', 'Z'},
    {0xBA, 0x27, ';', ':'}, {0xBB, 0x0D, '=', '+'}, {0xBC, 0x33, ',', '<'}, {0xBD, 0x0C, '-', '_'},
    {0xBE, 0x34, '.', '>'}, {0xBF, 0x35, '/', '?'}, {0xC0, 0x29, '`', '~'}, {0xDB, 0x1A, '[', '{'},
    {0xDC, 0x2B, '\\', '|'}, {0xDD, 0x1B, ']', '}'}, {0xDE, 0x28, '\'', '"'},
    {0x60, 0x52, '0', '0'}, {0x61, 0x4F, '1', '1'}, {0x62, 0x50, '2', '2'}, {0x63, 0x51, '3', '3'},
    {0x64, 0x4B, '4', '4'}, {0x65, 0x4C, '5', '5'}, {0x66, 0x4D, '6', '6'}, {0x67, 0x47, '7', '7'},
    {0x68, 0x48, '8', '8'}, {0x69, 0x49, '9', '9'}, {0x6A, 0x37, '*', '*'}, {0x6B, 0x4E, '+', '+'},
    {0x6D, 0x4A, '-', '-'}, {0x6E, 0x53, '.', '.'}, {0x6F, 0x35, '/', '/'},
};
#define NKEYS (sizeof(keys) / sizeof(keys[0]))

/* uMapType 0 (MAPVK_VK_TO_VSC): virtual-key code to scan code; 0 when there is none. */
uint32_t MapVirtualKey(uint32_t code, uint32_t mapType)
{
    if (mapType != 0)
        return 0;
    for (unsigned i = 0; i < NKEYS; i++)
        if (keys[i].vk == code)
            return keys[i].scan;
    return 0;
}

/* One UTF-16 character for the key with Shift (VK 0x10), Ctrl (VK 0x11) and Caps Lock (VK 0x14)
 * of keyState. */
int ToUnicode(uint32_t vk, uint32_t scanCode, const uint8_t *keyState, uint16_t *buff, int cchBuff, uint32_t flags)
{
    int shift = (keyState[0x10] & 0x80) != 0;
    int ctrl = (keyState[0x11] & 0x80) != 0;
    int caps = (keyState[0x14] & 0x01) != 0;
    for (unsigned i = 0; i < NKEYS; i++) {
        if (keys[i].vk != vk)
            continue;
        if (cchBuff < 1)
            return 0;
        int letter = vk >= 'A' && vk <= 'Z';
        if (ctrl && !letter)
            return 0;
        int upper = letter ? (shift != caps) : shift;
        buff[0] = ctrl ? (uint16_t)(vk - 'A' + 1) : (uint16_t)(unsigned char)(upper ? keys[i].shifted : keys[i].normal);
        if (cchBuff > 1)
            buff[1] = 0;
        return 1;
    }
    return 0;
}
