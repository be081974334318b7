/* Stands in for the TV platform: the light-weight IPC events (liblwipc.so). The system's events (window manager
   ready and the like) have happened on a running TV, so an event counts as done until the program resets it;
   a wait on a reset event times out (258) after its time-out. */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define LWIPC_OK 0
#define LWIPC_TIMEOUT 258

struct event {
    char *name;
    struct event *next;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static struct event *reset_events;

static struct event **find(const char *name)
{
    struct event **p = &reset_events;
    while (*p && strcmp((*p)->name, name) != 0)
        p = &(*p)->next;
    return p;
}

int LwipcIsDone(const char *name)
{
    if (!name)
        return -1;
    pthread_mutex_lock(&lock);
    int done = *find(name) == NULL;
    pthread_mutex_unlock(&lock);
    return done;
}

int LwipcEventDone(const char *name)
{
    if (!name)
        return -1;
    pthread_mutex_lock(&lock);
    struct event **p = find(name);
    if (*p) {
        struct event *e = *p;
        *p = e->next;
        free(e->name);
        free(e);
    }
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return LWIPC_OK;
}

int LwipcResetEvent(const char *name)
{
    if (!name)
        return -1;
    pthread_mutex_lock(&lock);
    if (!*find(name)) {
        struct event *e = calloc(1, sizeof *e);
        e->name = strdup(name);
        e->next = reset_events;
        reset_events = e;
    }
    pthread_mutex_unlock(&lock);
    return LWIPC_OK;
}

int LwipcWaitEvent(const char *name, unsigned int timeout_ms)
{
    if (!name)
        return -1;
    struct timespec until;
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += timeout_ms / 1000;
    until.tv_nsec += (long)(timeout_ms % 1000) * 1000000;
    if (until.tv_nsec >= 1000000000) {
        until.tv_sec++;
        until.tv_nsec -= 1000000000;
    }
    int ret = LWIPC_OK;
    pthread_mutex_lock(&lock);
    while (*find(name)) {
        if (pthread_cond_timedwait(&changed, &lock, &until) != 0) {
            ret = LWIPC_TIMEOUT;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return ret;
}
