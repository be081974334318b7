/* Stands in for the TV platform: system information (libcapi-system-info.so.0), the values of device.json "systemInfo".
   String keys ("http://tizen.org/feature/...") are listed under their name, numbered TV keys under their number
   ("701"). A key the device does not list reads as 0, false or "". */
#include "devicejson.h"
#include <pthread.h>

typedef struct entry {
    char *key;
    int kind;
    char *str;
    double num;
    struct entry *next;
} entry_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static entry_t *entries;
static int loaded;

static void seed(const char *name, int kind, const char *str, double num)
{
    entry_t *e = calloc(1, sizeof *e);
    e->key = strdup(name);
    e->kind = kind;
    e->str = str ? strdup(str) : NULL;
    e->num = num;
    e->next = entries;
    entries = e;
}

static entry_t *find(const char *key)
{
    pthread_mutex_lock(&lock);
    if (!loaded) {
        loaded = 1;
        dj_section("systemInfo", seed);
    }
    pthread_mutex_unlock(&lock);
    for (entry_t *e = entries; e; e = e->next)
        if (!strcmp(e->key, key))
            return e;
    return NULL;
}

static int get_int(const char *key, int *value)
{
    if (!key || !value)
        return -1;
    entry_t *e = find(key);
    *value = !e ? 0 : e->kind == DJ_STRING ? atoi(e->str) : (int)e->num;
    return 0;
}

static int get_bool(const char *key, int *value)
{
    int v;
    int ret = get_int(key, &v);
    if (ret == 0)
        *value = v != 0;
    return ret;
}

static int get_string(const char *key, char **value)
{
    if (!key || !value)
        return -1;
    entry_t *e = find(key);
    char buf[64] = "";
    if (e && e->kind != DJ_STRING)
        snprintf(buf, sizeof buf, "%g", e->num);
    *value = strdup(e && e->kind == DJ_STRING ? e->str : buf);
    return 0;
}

static const char *number(int key, char *buf)
{
    sprintf(buf, "%d", key);
    return buf;
}

int system_info_get_platform_bool(const char *key, int *value) { return get_bool(key, value); }
int system_info_get_platform_int(const char *key, int *value) { return get_int(key, value); }
int system_info_get_platform_string(const char *key, char **value) { return get_string(key, value); }
int system_info_get_custom_bool(const char *key, int *value) { return get_bool(key, value); }
int system_info_get_custom_int(const char *key, int *value) { return get_int(key, value); }
int system_info_get_custom_string(const char *key, char **value) { return get_string(key, value); }

int system_info_get_value_int(int key, int *value) { char buf[16]; return get_int(number(key, buf), value); }
int system_info_get_value_bool(int key, int *value) { char buf[16]; return get_bool(number(key, buf), value); }
int system_info_get_value_string(int key, char **value) { char buf[16]; return get_string(number(key, buf), value); }
