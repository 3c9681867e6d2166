/* Stand-in for the Windows user32.dll calls of MinimalGazeDataStream (Linux, Mono).
   There is no window DC on X: the "DC" is a dummy handle that gdi32's GetDeviceCaps accepts. */
int SetProcessDPIAware(void) { return 1; }
void *GetWindowDC(void *hwnd) { (void)hwnd; return (void *)1; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }
