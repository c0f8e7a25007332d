/* Stand-in for the Windows user32 functions the plug-in declares: no native cursors or window
   parents exist here, so each call does nothing and returns 0 (no handle / no previous value). */
long LoadCursor(long hInstance, long lpCursorName) { return 0; }
long SetCursor(long hCursor) { return 0; }
int SetWindowLong(int hwnd, int attr, int value) { return 0; }
void *SetParent(void *child, void *newParent) { return 0; }
