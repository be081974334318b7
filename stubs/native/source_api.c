/* Stands in for the TV platform: the source list service (libsource-api.so). The sources are the "sources" list
   of device.json (the service's own JSON), a USB source's data the member of "usbData" named by its unique key.
   Names and device types set by the program are kept in memory; connecting a source succeeds and is logged. An HDMI
   port's cable is the device's vconf "memory/sysman/hdmi1"…"hdmi4": set while the program runs (the host's `vconf`
   command), it makes that port's source (HDMI1 is type 13) connected (1) or not (0) and tells the list's change. */
#include "devicejson.h"
#include <pthread.h>

struct edit {
    int type, index, device_type;
    char *name;
    struct edit *next;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct edit *edits;

static struct edit *find_edit(int type, int index, int create)
{
    struct edit *e;
    for (e = edits; e; e = e->next)
        if (e->type == type && e->index == index)
            return e;
    if (!create)
        return NULL;
    e = calloc(1, sizeof *e);
    e->type = type;
    e->index = index;
    e->next = edits;
    edits = e;
    return e;
}

static int cable[4] = {-1, -1, -1, -1}; /* the HDMI ports' cables as vconf told them, -1 not told */

char *get_source_list(void)
{
    char *raw = dj_raw("sources");
    if (!raw)
        return strdup("[]");
    char *out = malloc(strlen(raw) + 8), *o = out;
    const char *p = dj_ws(raw), *from = raw;
    p += *p == '[';
    pthread_mutex_lock(&lock);
    while (*(p = dj_ws(p)) == '{') {
        int kind;
        char *str = NULL;
        double num;
        const char *end = dj_value(p, &kind, &str, &num);
        char *item = strndup(p, end - p), *type = dj_member_raw(item, "sourceType"), *state = strstr(item, "\"connectionState\"");
        int port = type ? atoi(type) - 13 : -1;
        if (port >= 0 && port < 4 && cable[port] >= 0 && state) {
            const char *v = p + (dj_ws(strchr(state, ':') + 1) - item);
            memcpy(o, from, v - from);
            o += v - from;
            o += sprintf(o, "%s", cable[port] ? "true" : "false");
            from = v + (*v == 't' ? 4 : 5);
        }
        free(str), free(item), free(type);
        p = dj_ws(end);
        p += *p == ',';
    }
    pthread_mutex_unlock(&lock);
    strcpy(o, from);
    free(raw);
    return out;
}

char *get_usb_data(const char *unique_key)
{
    char *all = dj_raw("usbData");
    char *one = all && unique_key ? dj_member_raw(all, unique_key) : NULL;
    free(all);
    return one ? one : strdup("{}");
}

char *get_edit_name(int source_type, int mbr_index)
{
    pthread_mutex_lock(&lock);
    struct edit *e = find_edit(source_type, mbr_index, 0);
    char *name = strdup(e && e->name ? e->name : "");
    pthread_mutex_unlock(&lock);
    return name;
}

int get_device_type(int source_type, int mbr_index)
{
    pthread_mutex_lock(&lock);
    struct edit *e = find_edit(source_type, mbr_index, 0);
    int type = e ? e->device_type : 0;
    pthread_mutex_unlock(&lock);
    if (!e) {
        /* Not set by the program: the device type device.json's "sourceDeviceTypes" gives the source. */
        char key[16], *all = dj_raw("sourceDeviceTypes");
        snprintf(key, sizeof key, "%d", source_type);
        char *value = all ? dj_member_raw(all, key) : NULL;
        type = value ? atoi(value) : 0;
        free(value);
        free(all);
    }
    return type;
}

int set_edit_name(int source_type, const char *name, int mbr_index)
{
    pthread_mutex_lock(&lock);
    struct edit *e = find_edit(source_type, mbr_index, 1);
    free(e->name);
    e->name = strdup(name ? name : "");
    pthread_mutex_unlock(&lock);
    return 1;
}

int set_device_type(int source_type, int device_type, int mbr_index)
{
    pthread_mutex_lock(&lock);
    find_edit(source_type, mbr_index, 1)->device_type = device_type;
    pthread_mutex_unlock(&lock);
    return 1;
}

/* Switching the TV's input: logged to standard error, as the device would show the source. */
int connect_source(int source_type)
{
    fprintf(stderr, "I/SourceService: connect source=%d\n", source_type);
    fflush(stderr);
    return 1;
}

int connect_source_with_uniquekey(int source_type, const char *unique_key)
{
    fprintf(stderr, "I/SourceService: connect source=%d unique_key=%s\n", source_type, unique_key ? unique_key : "");
    fflush(stderr);
    return 1;
}

/* The callbacks told of a change (the service's event "changed", 0), each on a thread of its own as the service does. */
struct listener {
    void (*cb)(int event, void *user_data);
    void *user_data;
};
static struct listener listeners[8];
static int nlisteners;
static char *(*node_name)(void *);
static int (*node_int)(void *);

static void *tell(void *arg)
{
    struct listener *l = arg;
    l->cb(0, l->user_data);
    free(l);
    return NULL;
}

static void cable_changed(void *node, void *user_data)
{
    (void)user_data;
    const char *key = node_name(node);
    int port = key[strlen(key) - 1] - '1', i;
    pthread_mutex_lock(&lock);
    cable[port] = node_int(node) != 0;
    fprintf(stderr, "I/SourceService: HDMI%d cable %s\n", port + 1, cable[port] ? "connected" : "disconnected");
    fflush(stderr);
    for (i = 0; i < nlisteners; i++) {
        pthread_t t;
        struct listener *l = malloc(sizeof *l);
        *l = listeners[i];
        if (pthread_create(&t, NULL, tell, l) == 0)
            pthread_detach(t);
    }
    pthread_mutex_unlock(&lock);
}

void register_sourcelist_changed_callback(void *callback, void *user_data)
{
    static int watching;
    pthread_mutex_lock(&lock);
    if (nlisteners < 8)
        listeners[nlisteners++] = (struct listener){callback, user_data};
    pthread_mutex_unlock(&lock);
    Dl_info info;
    char path[4096], key[32];
    if (watching++ || !dladdr((void *)register_sourcelist_changed_callback, &info) || !info.dli_fname)
        return;
    snprintf(path, sizeof path - 16, "%s", info.dli_fname);
    strcpy(strrchr(path, '/') ? strrchr(path, '/') + 1 : path, "libvconf.so.0");
    void *h = dlopen(path, RTLD_NOW | RTLD_GLOBAL);
    int (*notify)(const char *, void (*)(void *, void *), void *) = h ? dlsym(h, "vconf_notify_key_changed") : NULL;
    node_name = h ? dlsym(h, "vconf_keynode_get_name") : NULL;
    node_int = h ? dlsym(h, "vconf_keynode_get_int") : NULL;
    for (int i = 1; notify && i <= 4; i++) {
        snprintf(key, sizeof key, "memory/sysman/hdmi%d", i);
        notify(key, cable_changed, NULL);
    }
}

void unregister_sourcelist_changed_callback(void *user_data)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < nlisteners; i++)
        if (listeners[i].user_data == user_data) {
            listeners[i] = listeners[--nlisteners];
            break;
        }
    pthread_mutex_unlock(&lock);
}
