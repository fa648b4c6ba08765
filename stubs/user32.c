/* Stand-in for Windows' user32.dll, which does not exist outside Windows.
 * TranslateMessage(void *msg) translates nothing and returns 0: under Mono the
 * Windows Forms message loop itself turns each key-down into a character
 * message after the message filters have seen it.
 * Built with gcc into libuser32.so beside the program; Mono loads it from there. */
int TranslateMessage(void *msg)
{
    (void)msg;
    return 0;
}
