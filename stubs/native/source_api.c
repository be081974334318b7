/* Stands in for the TV platform: the source list service (libsource-api.so). The sources are the "sources" list
   of device.json (the service's own JSON), a USB source's data the member of "usbData" named by its unique key.
   Names and device types set by the program are kept in memory; connecting a source succeeds and is logged. */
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

char *get_source_list(void)
{
    char *raw = dj_raw("sources");
    return raw ? raw : strdup("[]");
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

/* The device's source list does not change while the stand-in runs, so no change is ever told. */
void register_sourcelist_changed_callback(void *callback, void *user_data) { (void)callback; (void)user_data; }
void unregister_sourcelist_changed_callback(void *user_data) { (void)user_data; }
