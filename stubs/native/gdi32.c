/* Stand-in for the Windows gdi32.dll GetDeviceCaps (Linux, Mono): LOGPIXELSX/LOGPIXELSY come
   from the X display's size in pixels and millimetres, so "Xvfb -dpi 120" gives 120. */
#include <X11/Xlib.h>

#define LOGPIXELSX 88
#define LOGPIXELSY 90

int GetDeviceCaps(void *hdc, int index)
{
    (void)hdc;
    Display *display = XOpenDisplay(NULL);
    if (display == NULL) return 96;
    int screen = DefaultScreen(display);
    double dpi = 0;
    if (index == LOGPIXELSX)
        dpi = DisplayWidth(display, screen) * 25.4 / DisplayWidthMM(display, screen);
    else if (index == LOGPIXELSY)
        dpi = DisplayHeight(display, screen) * 25.4 / DisplayHeightMM(display, screen);
    XCloseDisplay(display);
    return (int)(dpi + 0.5);
}
