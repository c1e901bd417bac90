/*
 * pty shim: a stand-in for the serial-port behaviour of a Windows COM port, for running the
 * program under Mono on Linux against the stand-in printer (stubs/StandinPrinter), which
 * serves a pseudo-terminal.
 *
 * Loaded with LD_PRELOAD=<path>/ptyshim.so mono ... it
 *  - makes the modem-line ioctls TIOCMGET (reporting DTR, RTS, CTS, DSR, CD), TIOCMSET,
 *    TIOCMBIS and TIOCMBIC succeed on ptys, where they fail with ENOTTY and make Mono's
 *    SerialPort.Open() throw;
 *  - makes a tty exclusive within the process, as a COM port is on Windows: while one open file
 *    descriptor holds a tty device (same device number, so a /dev/ttyUSB<n> link and the
 *    /dev/pts/<m> it points to count as one), another open of it fails with EBUSY.
 *
 * Build: gcc -shared -fPIC -O2 -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <sys/types.h>
#include <termios.h>
#include <unistd.h>

#define MAX_FD 4096

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static dev_t held[MAX_FD];          /* device held by each fd, 0 when none */

static int (*real_ioctl)(int, unsigned long, ...);
static int (*real_close)(int);

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    /* Unix98 pty slaves have majors 136-143; the master multiplexer is 5:2. */
    return (major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143) || st.st_rdev == makedev(5, 2);
}

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = dlsym(RTLD_NEXT, "ioctl");
    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && (errno == ENOTTY || errno == EINVAL) && is_pty(fd))
    {
        switch (request)
        {
        case TIOCMGET:
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
            return 0;
        }
    }
    return ret;
}

/* Serial-like ttys only: not /dev/tty, /dev/console or /dev/ptmx (major 5). */
static int tty_device(int fd, dev_t *dev)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode) || major(st.st_rdev) == 5 || !isatty(fd))
        return 0;
    *dev = st.st_rdev;
    return 1;
}

/* Called after a successful open: gives up the new fd when another live fd holds the device. */
static int claim(int fd)
{
    dev_t dev;
    int i, busy = 0;

    if (fd < 0 || fd >= MAX_FD || !tty_device(fd, &dev))
        return fd;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_FD; i++)
    {
        if (held[i] != dev || i == fd)
            continue;
        dev_t cur;
        /* An fd closed behind the shim's back (inside libc) no longer counts. */
        if (tty_device(i, &cur) && cur == dev)
            busy = 1;
        else
            held[i] = 0;
    }
    if (!busy)
        held[fd] = dev;
    pthread_mutex_unlock(&lock);
    if (busy)
    {
        if (!real_close)
            real_close = dlsym(RTLD_NEXT, "close");
        real_close(fd);
        errno = EBUSY;
        return -1;
    }
    return fd;
}

#define OPEN_WRAPPER(name, params, ...)                                           \
    {                                                                             \
        static int (*real) params;                                                \
        mode_t mode = 0;                                                          \
        if (flags & (O_CREAT | O_TMPFILE))                                        \
        {                                                                         \
            va_list ap;                                                           \
            va_start(ap, flags);                                                  \
            mode = va_arg(ap, mode_t);                                            \
            va_end(ap);                                                           \
        }                                                                         \
        if (!real)                                                                \
            real = dlsym(RTLD_NEXT, name);                                        \
        return claim(real(__VA_ARGS__, flags, mode));                             \
    }

int open(const char *path, int flags, ...)
OPEN_WRAPPER("open", (const char *, int, ...), path)
int open64(const char *path, int flags, ...)
OPEN_WRAPPER("open64", (const char *, int, ...), path)
int openat(int dirfd, const char *path, int flags, ...)
OPEN_WRAPPER("openat", (int, const char *, int, ...), dirfd, path)
int openat64(int dirfd, const char *path, int flags, ...)
OPEN_WRAPPER("openat64", (int, const char *, int, ...), dirfd, path)

int close(int fd)
{
    if (!real_close)
        real_close = dlsym(RTLD_NEXT, "close");
    if (fd >= 0 && fd < MAX_FD)
    {
        pthread_mutex_lock(&lock);
        held[fd] = 0;
        pthread_mutex_unlock(&lock);
    }
    return real_close(fd);
}
