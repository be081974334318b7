/* Stands in for the TV platform: the CA (conditional access) module's client library (libca-api.so), which holds the
   operator profile of a TV key operator and the operator's applications. The operator is device.json's "caOperator"
   (absent: none): its "name", its logos "sourceLogo" and "guideLogo" (paths; one starting with ./ or ../ is taken from
   the program's folder, as device.json's package roots are) and its applications' URLs "apps" by type ("guide",
   "home", "tvkey", "setting", "channel_list"). No operator profile is installed on a CA card here. With an operator,
   a subscriber to the operator applications' installation change (signal 0) is told it once, from the module's own
   thread, as the module tells of the operator it holds; no other signal is raised. A launch of an operator
   application and the ask-release request are written to standard error. */
#include "devicejson.h"
#include <pthread.h>

static const char *app_types[] = { "guide", "home", "tvkey", "setting", "channel_list" };

/* Member `key` of device.json's "caOperator" (of its member `section` when given) as a malloc'd string, or NULL. */
static char *operator_text(const char *section, const char *key)
{
    char *op = dj_raw("caOperator");
    char *obj = op && section ? dj_member_raw(op, section) : op;
    char *raw = obj ? dj_member_raw(obj, key) : NULL;
    char *s = NULL;
    if (raw && raw[0] == '"')
        dj_string(raw, &s);
    free(raw);
    if (obj != op)
        free(obj);
    free(op);
    return s;
}

static char *device_path(char *str)
{
    Dl_info info;
    char joined[4096];
    if (!str || (strncmp(str, "./", 2) && strncmp(str, "../", 3)) || !dladdr((void *)device_path, &info) || !info.dli_fname)
        return str;
    const char *slash = strrchr(info.dli_fname, '/');
    snprintf(joined, sizeof joined, "%.*s%s", slash ? (int)(slash - info.dli_fname + 1) : 0, info.dli_fname, str);
    free(str);
    char *full = realpath(joined, NULL);
    return full ? full : strdup(joined);
}

int ca_general_send_ask_release(void)
{
    fprintf(stderr, "I/CA: ask release\n");
    return 1;
}

int ca_op_profile_get_logo(int type, char **path, char **name)
{
    *name = operator_text(NULL, "name");
    *path = *name ? device_path(operator_text(NULL, type == 0 ? "sourceLogo" : "guideLogo")) : NULL;
    if (!*path) {
        free(*name);
        *name = NULL;
        return 0;
    }
    return 1;
}

void ca_op_profile_release_logo_mem(char *path, char *name)
{
    free(path);
    free(name);
}

int ca_op_profile_get_installed_operator_profiles_v2(void **profiles, int *count)
{
    *profiles = NULL;
    *count = 0;
    return 1;
}

void ca_op_profile_release_installed_operator_profiles_mem_v2(void *profiles, int count) { (void)profiles; (void)count; }

struct app_info {
    char *url;
    int must_be_connected;
};

void ca_op_app_get_info(int type, struct app_info *info)
{
    info->url = type >= 0 && type < 5 ? operator_text("apps", app_types[type]) : NULL;
    info->must_be_connected = 0;
}

void ca_op_app_release_info_mem(struct app_info info) { free(info.url); }

void ca_op_app_try_launch(int type)
{
    char *url = type >= 0 && type < 5 ? operator_text("apps", app_types[type]) : NULL;
    fprintf(stderr, "I/CA: launch operator app type=%s url=%s\n", type >= 0 && type < 5 ? app_types[type] : "?", url ? url : "(none)");
    free(url);
}

typedef int (*signal_cb)(int type, int profile, unsigned short screen, void *data, void *user_data);

struct subscription {
    signal_cb cb;
    int type, profile;
    unsigned short screen;
    void *user_data;
};

void *ca_sig_sub_create(void *callback)
{
    struct subscription *sub = calloc(1, sizeof *sub);
    sub->cb = (signal_cb)callback;
    return sub;
}

void ca_sig_sub_release(void *handle) { free(handle); }

static void *tell(void *arg)
{
    struct subscription *sub = arg;
    fprintf(stderr, "I/CA: signal %d (operator applications installed)\n", sub->type);
    sub->cb(sub->type, sub->profile, sub->screen, NULL, sub->user_data);
    free(sub);
    return NULL;
}

int ca_sig_subscribe(void *handle, int type, void *data, int profile, unsigned short screen)
{
    char *name = operator_text(NULL, "name");
    if (type == 0 && name) {
        struct subscription *sub = malloc(sizeof *sub);
        *sub = (struct subscription){ ((struct subscription *)handle)->cb, type, profile, screen, data };
        pthread_t thread;
        pthread_create(&thread, NULL, tell, sub);
        pthread_detach(thread);
    }
    free(name);
    return 1;
}
