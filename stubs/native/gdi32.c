/* Stand-in for the Windows gdi32.dll GetDeviceCaps (Linux, Mono): LOGPIXELSX/LOGPIXELSY come
   from the X display's size in pixels and millimetres, so "Xvfb -dpi 120" gives 120. The display
   stays open, as a device context would; closing the last client would make the X server reset. */
#include <X11/Xlib.h>

#define LOGPIXELSX 88
#define LOGPIXELSY 90

int GetDeviceCaps(void *hdc, int index)
{
    static Display *display;
    (void)hdc;
    if (display == NULL) display = XOpenDisplay(NULL);
    if (display == NULL) return 96;
    int screen = DefaultScreen(display);
    if (index == LOGPIXELSX)
        return (int)(DisplayWidth(display, screen) * 25.4 / DisplayWidthMM(display, screen) + 0.5);
    if (index == LOGPIXELSY)
        return (int)(DisplayHeight(display, screen) * 25.4 / DisplayHeightMM(display, screen) + 0.5);
    return 0;
}
