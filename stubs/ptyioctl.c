/* Stand-in support, not part of the program: loaded with LD_PRELOAD into the program that opens the ALMS
 * device stand-in's pseudo-terminal. Mono's SerialPort.Open sets DTR and RTS with modem-line ioctls, which a
 * pseudo-terminal refuses with ENOTTY where a USB serial adapter accepts them; this answers success for those
 * and passes every other call to the real ioctl.
 * Build: gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == NULL) {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET) {
            *(int *)arg = 0;
        }
        return 0;
    }
    return result;
}
