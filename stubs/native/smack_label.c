/* Stands in for the TV platform: the process's security label. The TV's kernel answers /proc/self/attr/current
   with the app's label; a kernel without that module refuses the read. Preloaded (LD_PRELOAD), this library
   answers the read with the label TV_SMACK_LABEL names, else "User". It also stands in for the platform's shared
   images (/usr/share/resources/…, which the views name by their device path): one this machine lacks is looked up
   and opened in the folder resources/ beside this library, where the build puts blank files (stubs/resources/).
   Every other path opens as usual. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

static const char resources[] = "/usr/share/resources/";

/* The path a platform image is taken from: its own when this machine has it, else the blank file beside this library. */
static const char *resource(const char *path, char *buf, size_t size)
{
    Dl_info info;
    const char *slash;
    if (!path || strncmp(path, resources, sizeof resources - 1) != 0 || access(path, F_OK) == 0)
        return path;
    if (!dladdr((void *)resource, &info) || !info.dli_fname || !(slash = strrchr(info.dli_fname, '/')))
        return path;
    snprintf(buf, size, "%.*s/resources/%s", (int)(slash - info.dli_fname), info.dli_fname, path + sizeof resources - 1);
    return buf;
}

static int is_label(const char *path)
{
    return path && (strcmp(path, "/proc/self/attr/current") == 0 || strcmp(path, "/proc/thread-self/attr/current") == 0);
}

static int label_fd(void)
{
    const char *label = getenv("TV_SMACK_LABEL");
    if (!label || !*label)
        label = "User";
    int fd = memfd_create("attr-current", 0);
    if (fd < 0)
        return fd;
    if (write(fd, label, strlen(label)) < 0 || lseek(fd, 0, SEEK_SET) < 0) {
        close(fd);
        return -1;
    }
    return fd;
}

#define OPEN_SHIM(name, ...)                                                     \
    va_list ap;                                                                  \
    mode_t mode = 0;                                                             \
    if (flags & (O_CREAT | O_TMPFILE)) {                                         \
        va_start(ap, flags);                                                     \
        mode = va_arg(ap, mode_t);                                               \
        va_end(ap);                                                              \
    }                                                                            \
    if (is_label(path))                                                          \
        return label_fd();                                                       \
    char buf[4096];                                                              \
    path = resource(path, buf, sizeof buf);                                      \
    static int (*real)() = NULL;                                                 \
    if (!real)                                                                   \
        real = dlsym(RTLD_NEXT, name);                                           \
    return real(__VA_ARGS__, mode);

int open(const char *path, int flags, ...) { OPEN_SHIM("open", path, flags) }
int open64(const char *path, int flags, ...) { OPEN_SHIM("open64", path, flags) }
int openat(int dirfd, const char *path, int flags, ...) { OPEN_SHIM("openat", dirfd, path, flags) }
int openat64(int dirfd, const char *path, int flags, ...) { OPEN_SHIM("openat64", dirfd, path, flags) }

/* The runtime looks a file up through the stat calls of the C library's older interface. */
#define STAT_SHIM(name)                                                          \
    int name(int ver, const char *path, void *st)                                \
    {                                                                            \
        static int (*real)(int, const char *, void *) = NULL;                    \
        char buf[4096];                                                          \
        if (!real)                                                               \
            real = dlsym(RTLD_NEXT, #name);                                      \
        return real(ver, resource(path, buf, sizeof buf), st);                   \
    }

STAT_SHIM(__xstat64)
STAT_SHIM(__lxstat64)
