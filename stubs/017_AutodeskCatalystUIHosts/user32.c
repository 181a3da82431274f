/* Stand-in for user32.dll's keyboard state (GetKeyState, SetKeyboardState): one 256-byte key-state
   table, set whole by SetKeyboardState, read a key at a time by GetKeyState (high bit: down, low bit:
   toggled). Built by the part's project into libuser32.so, which Mono loads for "user32.dll". */
static unsigned char keyState[256];

short GetKeyState(int nVirtKey)
{
    unsigned char state = keyState[nVirtKey & 0xFF];
    return (short)(((state & 0x80) ? 0x8000 : 0) | (state & 0x01));
}

int SetKeyboardState(const unsigned char *lpKeyState)
{
    for (int i = 0; i < 256; i++)
    {
        keyState[i] = lpKeyState[i];
    }
    return 1;
}
