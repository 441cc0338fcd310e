/* Help for the display stand-in (stubs/display.sh), loaded with LD_PRELOAD.
   Mono's SerialPort reads and sets the DTR/RTS lines with the TIOCMGET/TIOCMSET ioctls, which a
   pseudo-terminal refuses with ENOTTY, so Open() fails on the stand-in's pty. This answers those two
   ioctls on a terminal that refuses them as a line with no modem signals set; every other call is
   the real ioctl's.
   Build: gcc -shared -fPIC -o stubs/ptymodem.so stubs/ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET) && isatty(fd)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
