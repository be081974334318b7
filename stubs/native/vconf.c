/* Stands in for the TV platform: the vconf key store (libvconf.so.0). Keys start with the values of the
   "vconf" section of device.json and are kept in memory; a set tells the key's listeners at once. */
#include "device_json.h"
#include <pthread.h>

#define VCONF_OK 0
#define VCONF_ERROR -1
#define TYPE_STRING 40
#define TYPE_INT 41
#define TYPE_BOOL 43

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

struct listener {
    char *key;
    vconf_callback_fn cb;
    void *user_data;
    struct listener *next;
};

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static struct dj_entry *store;
static int loaded;
static struct listener *listeners;

static struct dj_entry *find(const char *key)
{
    if (!loaded) {
        store = dj_section("vconf");
        loaded = 1;
    }
    return key ? dj_find(store, key) : NULL;
}

static void put(const char *key, enum dj_type type, const char *text)
{
    struct dj_entry *e = find(key);
    if (!e) {
        e = calloc(1, sizeof *e);
        e->key = strdup(key);
        e->next = store;
        store = e;
    } else {
        free(e->text);
    }
    e->type = type;
    e->text = strdup(text);
}

static void notify(const char *key)
{
    struct dj_entry *e = find(key);
    keynode_t node = { 0 };
    node.keyname = (char *)key;
    if (e->type == DJ_STRING) {
        node.type = TYPE_STRING;
        node.value.s = e->text;
    } else if (e->type == DJ_BOOL) {
        node.type = TYPE_BOOL;
        node.value.i = strcmp(e->text, "true") == 0;
    } else {
        node.type = TYPE_INT;
        node.value.i = atoi(e->text);
    }
    for (struct listener *l = listeners; l; l = l->next)
        if (strcmp(l->key, key) == 0)
            l->cb(&node, l->user_data);
}

int vconf_get_int(const char *key, int *value)
{
    pthread_mutex_lock(&lock);
    struct dj_entry *e = find(key);
    int ret = VCONF_ERROR;
    if (e && (e->type == DJ_NUMBER || e->type == DJ_BOOL)) {
        *value = e->type == DJ_BOOL ? strcmp(e->text, "true") == 0 : atoi(e->text);
        ret = VCONF_OK;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

int vconf_get_bool(const char *key, int *value)
{
    return vconf_get_int(key, value) == VCONF_OK ? (*value = *value != 0, VCONF_OK) : VCONF_ERROR;
}

char *vconf_get_str(const char *key)
{
    pthread_mutex_lock(&lock);
    struct dj_entry *e = find(key);
    char *ret = e && e->type == DJ_STRING ? strdup(e->text) : NULL;
    pthread_mutex_unlock(&lock);
    return ret;
}

int vconf_set_int(const char *key, int value)
{
    if (!key)
        return VCONF_ERROR;
    char text[32];
    snprintf(text, sizeof text, "%d", value);
    pthread_mutex_lock(&lock);
    put(key, DJ_NUMBER, text);
    notify(key);
    pthread_mutex_unlock(&lock);
    return VCONF_OK;
}

int vconf_set_bool(const char *key, int value)
{
    if (!key)
        return VCONF_ERROR;
    pthread_mutex_lock(&lock);
    put(key, DJ_BOOL, value ? "true" : "false");
    notify(key);
    pthread_mutex_unlock(&lock);
    return VCONF_OK;
}

int vconf_set_str(const char *key, const char *value)
{
    if (!key || !value)
        return VCONF_ERROR;
    pthread_mutex_lock(&lock);
    put(key, DJ_STRING, value);
    notify(key);
    pthread_mutex_unlock(&lock);
    return VCONF_OK;
}

int vconf_notify_key_changed(const char *key, vconf_callback_fn cb, void *user_data)
{
    if (!key || !cb)
        return VCONF_ERROR;
    struct listener *l = calloc(1, sizeof *l);
    l->key = strdup(key);
    l->cb = cb;
    l->user_data = user_data;
    pthread_mutex_lock(&lock);
    l->next = listeners;
    listeners = l;
    pthread_mutex_unlock(&lock);
    return VCONF_OK;
}

int vconf_ignore_key_changed(const char *key, vconf_callback_fn cb)
{
    int ret = VCONF_ERROR;
    pthread_mutex_lock(&lock);
    for (struct listener **p = &listeners; *p; p = &(*p)->next) {
        if (strcmp((*p)->key, key) == 0 && (*p)->cb == cb) {
            struct listener *l = *p;
            *p = l->next;
            free(l->key);
            free(l);
            ret = VCONF_OK;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

const char *vconf_keynode_get_name(keynode_t *node) { return node ? node->keyname : NULL; }
int vconf_keynode_get_int(keynode_t *node) { return node ? node->value.i : 0; }
int vconf_keynode_get_bool(keynode_t *node) { return node ? node->value.i : 0; }
const char *vconf_keynode_get_str(keynode_t *node) { return node && node->type == TYPE_STRING ? node->value.s : NULL; }
