/*
 * Stand-in for a serial port's modem lines, loaded with LD_PRELOAD: a pseudo-terminal has none, so
 * Mono's SerialPort.Open fails on its TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC calls. Every ioctl is
 * passed on; only those four, when they fail with ENOTTY, succeed, with CTS, DSR and CD set.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next)(int, unsigned long, ...) = 0;
    va_list list;
    void *arg;
    int result;

    va_start(list, request);
    arg = va_arg(list, void *);
    va_end(list);

    if (next == 0)
    {
        next = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }
    result = next(fd, request, arg);

    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        }
        return 0;
    }
    return result;
}
