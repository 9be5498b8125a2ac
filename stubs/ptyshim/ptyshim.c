/* Stand-in for the modem-control lines of a real serial port: an LD_PRELOAD shim that lets
   Mono's System.IO.Ports.SerialPort open a pseudo-terminal. A pty has no modem lines, so the
   modem requests (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) fail there with ENOTTY; this shim
   answers them with success instead (TIOCMGET reports DTR, RTS, CTS, DSR and CD up).
   Everything else, and every request on a real serial port, goes to the real ioctl. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int Fd, unsigned long Request, ...)
{
    static int (*RealIoctl)(int, unsigned long, void *);
    va_list Args;
    va_start(Args, Request);
    void *Arg = va_arg(Args, void *);
    va_end(Args);
    if (RealIoctl == 0)
    {
        RealIoctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    int Result = RealIoctl(Fd, Request, Arg);
    if (Result < 0 && errno == ENOTTY && isatty(Fd)
        && (Request == TIOCMGET || Request == TIOCMSET || Request == TIOCMBIS || Request == TIOCMBIC))
    {
        if (Request == TIOCMGET)
        {
            *(int *)Arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        }
        Result = 0;
    }
    return Result;
}
