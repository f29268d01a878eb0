/*
 * Stand-in for user32.dll's SendMessage, built into libuser32.so: the window system is not here,
 * so the message is accepted and answered with 0.
 */
long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
	return 0;
}
