/* Stands in for the TV platform: the user's system settings (libcapi-system-system-settings.so.0), 101's
   SystemSettings. A key reads the device.json "settings" member of its number ("12", the country), 0, false or "" when
   the device does not list it; a set is kept in memory and told to the key's changed callback. */
#include "devicejson.h"
#include <pthread.h>

typedef void (*changed_cb)(int key, void *user_data);

typedef struct entry {
    char *key;
    int kind;
    char *str;
    double num;
    changed_cb cb;
    void *user_data;
    struct entry *next;
} entry_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static entry_t *entries;
static int loaded;

static entry_t *add(const char *name)
{
    entry_t *e = calloc(1, sizeof *e);
    e->key = strdup(name);
    e->next = entries;
    entries = e;
    return e;
}

static void seed(const char *name, int kind, const char *str, double num)
{
    entry_t *e = add(name);
    e->kind = kind;
    e->str = str ? strdup(str) : NULL;
    e->num = num;
}

/* The key's entry, made (unset) when create is given and the device does not list it. */
static entry_t *find(int key, int create)
{
    char name[16];
    sprintf(name, "%d", key);
    pthread_mutex_lock(&lock);
    if (!loaded) {
        loaded = 1;
        dj_section("settings", seed);
    }
    entry_t *e = entries;
    while (e && strcmp(e->key, name))
        e = e->next;
    if (!e && create)
        e = add(name);
    pthread_mutex_unlock(&lock);
    return e;
}

static void set(int key, int kind, const char *str, double num)
{
    entry_t *e = find(key, 1);
    e->kind = kind;
    e->str = str ? strdup(str) : NULL;
    e->num = num;
    if (e->cb)
        e->cb(key, e->user_data);
}

int system_settings_get_value_int(int key, int *value)
{
    entry_t *e = find(key, 0);
    *value = !e ? 0 : e->kind == DJ_STRING && e->str ? atoi(e->str) : (int)e->num;
    return 0;
}

int system_settings_get_value_bool(int key, int *value)
{
    int v;
    system_settings_get_value_int(key, &v);
    *value = v != 0;
    return 0;
}

int system_settings_get_value_string(int key, char **value)
{
    entry_t *e = find(key, 0);
    char buf[64] = "";
    if (e && e->kind != DJ_STRING)
        snprintf(buf, sizeof buf, "%g", e->num);
    *value = strdup(e && e->kind == DJ_STRING && e->str ? e->str : buf);
    return 0;
}

int system_settings_set_value_int(int key, int value) { set(key, DJ_NUMBER, NULL, value); return 0; }
int system_settings_set_value_bool(int key, int value) { set(key, DJ_NUMBER, NULL, value != 0); return 0; }
int system_settings_set_value_string(int key, const char *value) { set(key, DJ_STRING, value, 0); return 0; }

int system_settings_set_changed_cb(int key, changed_cb cb, void *user_data)
{
    entry_t *e = find(key, 1);
    e->cb = cb;
    e->user_data = user_data;
    return 0;
}

int system_settings_unset_changed_cb(int key)
{
    entry_t *e = find(key, 1);
    e->cb = NULL;
    return 0;
}
