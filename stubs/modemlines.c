/*
 * Stand-in for a serial device's modem lines (not part of the library).
 *
 * A pty answers the modem-line ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) with ENOTTY,
 * so Mono's SerialPort refuses to open one. Preloaded (LD_PRELOAD), this wraps ioctl: for
 * those four requests only, where the real call fails with ENOTTY, it keeps the line bits
 * of that descriptor in memory and succeeds. Every other call goes to the real ioctl unchanged.
 *
 * Build: gcc -shared -fPIC -o stubs/modemlines.so stubs/modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int r, *bits;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *)) dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r == 0 || errno != ENOTTY || fd < 0 || fd >= 1024)
        return r;
    bits = (int *) arg;
    switch (request) {
    case TIOCMGET: *bits = lines[fd]; break;
    case TIOCMSET: lines[fd] = *bits; break;
    case TIOCMBIS: lines[fd] |= *bits; break;
    case TIOCMBIC: lines[fd] &= ~*bits; break;
    default: return r;
    }
    errno = 0;
    return 0;
}
