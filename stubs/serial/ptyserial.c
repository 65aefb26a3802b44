/* Stand-in for a serial port driver: lets Mono's SerialPort open a pty, which refuses the modem-line ioctls. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, req, arg);
    /* A pty has no modem lines: report none and accept any change of them. */
    if (r < 0 && errno == ENOTTY &&
        (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC))
    {
        if (req == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return r;
}
