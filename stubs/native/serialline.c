/* Stand-in for the modem lines of the vibration device's serial cable (tests, Linux, Mono).
   A pseudo-terminal has no modem lines, and Mono's SerialPort stops opening it when TIOCMGET
   fails. Preloaded, this answers the modem-line calls on such a terminal as a port with no
   line up, so SerialManager can write to one end of a pair and the test reads the other. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    va_list list;
    va_start(list, request);
    void *arg = va_arg(list, void *);
    va_end(list);
    static int (*next)(int, unsigned long, void *);
    if (!next) next = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = next(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return result;
}
