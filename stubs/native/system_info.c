/* Stands in for the TV platform: system information (libcapi-system-info.so.0). Answers from the "systemInfo"
   section of device.json: platform and custom keys by their name, TV keys by their number ("804"). A key
   device.json does not hold is not known to the device (-1). */
#include "device_json.h"

#define SI_OK 0
#define SI_ERROR -1

static struct dj_entry *info;
static int loaded;

static struct dj_entry *find(const char *key)
{
    if (!loaded) {
        info = dj_section("systemInfo");
        loaded = 1;
    }
    return key ? dj_find(info, key) : NULL;
}

static struct dj_entry *find_num(int key)
{
    char name[16];
    snprintf(name, sizeof name, "%d", key);
    return find(name);
}

static int get_int(struct dj_entry *e, int *value)
{
    if (!e || e->type == DJ_STRING || e->type == DJ_OTHER)
        return SI_ERROR;
    *value = e->type == DJ_BOOL ? strcmp(e->text, "true") == 0 : atoi(e->text);
    return SI_OK;
}

static int get_bool(struct dj_entry *e, int *value)
{
    if (get_int(e, value) != SI_OK)
        return SI_ERROR;
    *value = *value != 0;
    return SI_OK;
}

static int get_string(struct dj_entry *e, char **value)
{
    if (!e)
        return SI_ERROR;
    *value = strdup(e->text);
    return SI_OK;
}

int system_info_get_platform_bool(const char *key, int *value) { return get_bool(find(key), value); }
int system_info_get_platform_int(const char *key, int *value) { return get_int(find(key), value); }
int system_info_get_platform_string(const char *key, char **value) { return get_string(find(key), value); }
int system_info_get_custom_bool(const char *key, int *value) { return get_bool(find(key), value); }
int system_info_get_custom_int(const char *key, int *value) { return get_int(find(key), value); }
int system_info_get_custom_string(const char *key, char **value) { return get_string(find(key), value); }
int system_info_get_value_int(int key, int *value) { return get_int(find_num(key), value); }
int system_info_get_value_bool(int key, int *value) { return get_bool(find_num(key), value); }
int system_info_get_value_string(int key, char **value) { return get_string(find_num(key), value); }

struct value_array {
    int value_num;
    int *values;
};

/* An array key holds its numbers as one string, "1,2,3". */
int system_info_get_value_int_array(int key, struct value_array *value)
{
    struct dj_entry *e = find_num(key);
    if (!e || e->type != DJ_STRING)
        return SI_ERROR;
    value->value_num = 0;
    value->values = malloc(sizeof(int) * (strlen(e->text) / 2 + 1));
    for (char *p = e->text; *p;) {
        value->values[value->value_num++] = (int)strtol(p, &p, 10);
        while (*p == ',' || *p == ' ')
            p++;
    }
    return SI_OK;
}
