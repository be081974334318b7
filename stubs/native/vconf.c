/* Stands in for the TV platform: the vconf key store (libvconf.so.0). Keys start with the values of device.json "vconf";
   a key the device does not list reads as 0, false or "". A value that starts with ./ or ../ is a path of the device,
   taken from the program's folder (where this library is) as device.json's package roots are. Writes stay in memory
   and reach the callbacks registered for the key: on the program's main loop once the stand-in host gave a way to
   post to it (standin_vconf_set_poster), as the device tells a change through the main loop, after the write has
   returned; else at once, on the writer's thread. */
#include "devicejson.h"
#include <pthread.h>

#define VCONF_TYPE_STRING 40
#define VCONF_TYPE_INT 41
#define VCONF_TYPE_DOUBLE 42
#define VCONF_TYPE_BOOL 43

typedef struct keynode {
    char *keyname;
    int type;
    union {
        int i;
        double d;
        char *s;
    } value;
    struct keynode *next;
} keynode_t;

typedef void (*vconf_callback_fn)(keynode_t *node, void *user_data);

typedef struct watch {
    char *key;
    vconf_callback_fn cb;
    void *user_data;
    struct watch *next;
} watch_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static keynode_t *keys;
static watch_t *watches;
static int loaded;

static keynode_t *find(const char *key, int create)
{
    for (keynode_t *n = keys; n; n = n->next)
        if (!strcmp(n->keyname, key))
            return n;
    if (!create)
        return NULL;
    keynode_t *n = calloc(1, sizeof *n);
    n->keyname = strdup(key);
    n->type = VCONF_TYPE_INT;
    n->next = keys;
    keys = n;
    return n;
}

static char *device_path(const char *str)
{
    Dl_info info;
    char joined[4096], *full;
    if ((strncmp(str, "./", 2) && strncmp(str, "../", 3)) || !dladdr((void *)device_path, &info) || !info.dli_fname)
        return strdup(str);
    const char *slash = strrchr(info.dli_fname, '/');
    snprintf(joined, sizeof joined, "%.*s%s", slash ? (int)(slash - info.dli_fname + 1) : 0, info.dli_fname, str);
    full = realpath(joined, NULL);
    return full ? full : strdup(joined);
}

static void seed(const char *name, int kind, const char *str, double num)
{
    keynode_t *n = find(name, 1);
    if (kind == DJ_STRING) {
        n->type = VCONF_TYPE_STRING;
        n->value.s = device_path(str);
    } else if (kind == DJ_BOOL) {
        n->type = VCONF_TYPE_BOOL;
        n->value.i = (int)num;
    } else if (kind == DJ_NUMBER && num != (double)(int)num) {
        n->type = VCONF_TYPE_DOUBLE;
        n->value.d = num;
    } else {
        n->type = VCONF_TYPE_INT;
        n->value.i = (int)num;
    }
}

static keynode_t *get(const char *key)
{
    if (!loaded) {
        loaded = 1;
        dj_section("vconf", seed);
    }
    return find(key, 0);
}

static int as_int(const keynode_t *n)
{
    if (!n)
        return 0;
    if (n->type == VCONF_TYPE_STRING)
        return atoi(n->value.s ? n->value.s : "");
    if (n->type == VCONF_TYPE_DOUBLE)
        return (int)n->value.d;
    return n->value.i;
}

int vconf_get_int(const char *key, int *value)
{
    if (!key || !value)
        return -1;
    pthread_mutex_lock(&lock);
    *value = as_int(get(key));
    pthread_mutex_unlock(&lock);
    return 0;
}

int vconf_get_bool(const char *key, int *value)
{
    if (!key || !value)
        return -1;
    pthread_mutex_lock(&lock);
    *value = as_int(get(key)) != 0;
    pthread_mutex_unlock(&lock);
    return 0;
}

char *vconf_get_str(const char *key)
{
    if (!key)
        return NULL;
    char buf[64] = "";
    pthread_mutex_lock(&lock);
    keynode_t *n = get(key);
    char *ret;
    if (n && n->type == VCONF_TYPE_STRING)
        ret = strdup(n->value.s ? n->value.s : "");
    else {
        if (n)
            snprintf(buf, sizeof buf, "%d", as_int(n));
        ret = strdup(buf);
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

typedef void (*work_fn)(void *arg);
static void (*post_to_main)(work_fn work, void *arg);

void standin_vconf_set_poster(void (*post)(work_fn work, void *arg)) { post_to_main = post; }

/* Runs work on the program's main loop (at once before the host gave the poster), for the other native stand-ins whose
   device tells a program through its main loop. */
void standin_post_to_main(work_fn work, void *arg)
{
    if (post_to_main)
        post_to_main(work, arg);
    else
        work(arg);
}

/* One change told to the key's callbacks. */
struct notice {
    keynode_t copy;
    watch_t *calls;
    int count;
};

static void deliver(void *arg)
{
    struct notice *n = arg;
    for (int c = 0; c < n->count; c++)
        n->calls[c].cb(&n->copy, n->calls[c].user_data);
    free(n->calls);
    free(n->copy.keyname);
    if (n->copy.type == VCONF_TYPE_STRING)
        free(n->copy.value.s);
    free(n);
}

/* Stores the value and tells the key's callbacks, with a copy of the node. */
static int set(const char *key, int type, int i, const char *s)
{
    if (!key || (type == VCONF_TYPE_STRING && !s))
        return -1;
    pthread_mutex_lock(&lock);
    keynode_t *n = get(key);
    if (!n)
        n = find(key, 1);
    if (n->type == VCONF_TYPE_STRING)
        free(n->value.s);
    n->type = type;
    if (type == VCONF_TYPE_STRING)
        n->value.s = strdup(s);
    else
        n->value.i = i;
    struct notice *notice = calloc(1, sizeof *notice);
    notice->copy = *n;
    notice->copy.keyname = strdup(key);
    if (type == VCONF_TYPE_STRING)
        notice->copy.value.s = strdup(s);
    notice->copy.next = NULL;
    for (watch_t *w = watches; w; w = w->next)
        if (!strcmp(w->key, key))
            notice->count++;
    notice->calls = notice->count ? calloc(notice->count, sizeof *notice->calls) : NULL;
    notice->count = 0;
    for (watch_t *w = watches; w; w = w->next)
        if (!strcmp(w->key, key))
            notice->calls[notice->count++] = *w;
    pthread_mutex_unlock(&lock);
    if (notice->count && post_to_main)
        post_to_main(deliver, notice);
    else
        deliver(notice);
    return 0;
}

int vconf_set_int(const char *key, int value) { return set(key, VCONF_TYPE_INT, value, NULL); }

int vconf_set_bool(const char *key, int value) { return set(key, VCONF_TYPE_BOOL, value != 0, NULL); }

int vconf_set_str(const char *key, const char *value) { return set(key, VCONF_TYPE_STRING, 0, value); }

int vconf_notify_key_changed(const char *key, vconf_callback_fn cb, void *user_data)
{
    if (!key || !cb)
        return -1;
    watch_t *w = calloc(1, sizeof *w);
    w->key = strdup(key);
    w->cb = cb;
    w->user_data = user_data;
    pthread_mutex_lock(&lock);
    w->next = watches;
    watches = w;
    pthread_mutex_unlock(&lock);
    return 0;
}

int vconf_ignore_key_changed(const char *key, vconf_callback_fn cb)
{
    if (!key || !cb)
        return -1;
    int ret = -1;
    pthread_mutex_lock(&lock);
    for (watch_t **p = &watches; *p; p = &(*p)->next) {
        if (!strcmp((*p)->key, key) && (*p)->cb == cb) {
            watch_t *w = *p;
            *p = w->next;
            free(w->key);
            free(w);
            ret = 0;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

char *vconf_keynode_get_name(keynode_t *node) { return node ? node->keyname : NULL; }

int vconf_keynode_get_int(keynode_t *node) { return as_int(node); }

int vconf_keynode_get_bool(keynode_t *node) { return as_int(node) != 0; }

char *vconf_keynode_get_str(keynode_t *node) { return node && node->type == VCONF_TYPE_STRING ? node->value.s : NULL; }
