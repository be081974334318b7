/* Stands in for the TV platform: the TV connection library (libvd-capi-network.so.0, 077's Interop.Vdcapi), as far as
   the network tiles reach it (the online check). The TV is online when device.json's "network" "state" is "Connected":
   the check's callback is told 0, else -1 (not online), on the program's main loop once the call has returned, as
   the device tells it (through libvconf.so.0's standin_post_to_main; at once without it). Unsetting succeeds. */
#include "devicejson.h"

typedef void (*online_cb)(int result, void *user_data);
typedef void (*work_fn)(void *arg);

struct check {
    online_cb cb;
    void *user_data;
    int result;
};

static int online;

static void seed(const char *name, int kind, const char *str, double num)
{
    (void)num;
    if (!strcmp(name, "state") && kind == DJ_STRING)
        online = !strcasecmp(str, "Connected");
}

static void tell(void *arg)
{
    struct check *c = arg;
    c->cb(c->result, c->user_data);
    free(c);
}

int connection_get_is_online_async(void *handle, online_cb cb, void *user_data)
{
    (void)handle;
    if (!cb)
        return -22;
    online = 0;
    dj_section("network", seed);
    struct check *c = malloc(sizeof *c);
    c->cb = cb;
    c->user_data = user_data;
    c->result = online ? 0 : -1;
    void *vconf = dlopen("libvconf.so.0", RTLD_NOW | RTLD_NOLOAD);
    void (*post)(work_fn, void *) = vconf ? (void (*)(work_fn, void *))dlsym(vconf, "standin_post_to_main") : NULL;
    if (post)
        post(tell, c);
    else
        tell(c);
    if (vconf)
        dlclose(vconf);
    return 0;
}

int connection_unset_async_cb(void *handle) { (void)handle; return 0; }
