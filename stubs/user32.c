/* Stand-in for user32.dll's GetWindowThreadProcessId, built as libuser32.so beside the exe.
   The stand-in Excel has no window (Hwnd 0); for no window Windows reports process ID 0 and
   returns thread ID 0, and so does this. */
unsigned int GetWindowThreadProcessId(void *hWnd, unsigned int *lpdwProcessId)
{
    (void)hWnd;
    if (lpdwProcessId != 0)
    {
        *lpdwProcessId = 0;
    }
    return 0;
}
