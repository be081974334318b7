/* Stands in for the TV platform: the web-app service (libwebappservice-api.so). Its app DB is the "webApps" object
   of device.json: one member per store id, holding the app's plain fields (tizen_app_id, app_title, is_locked,
   package_name, ...). A launch is logged to standard error, as the TV's launcher starts the app; a sync installs
   the apps the DB lists as not installed (see WASAppSync_0); updates succeed with nothing to do; a store id the DB
   does not hold is not found. An app launched to the foreground is reported as the most recent app (see
   report_recent). The e-Manual's store id is the DB's app with "is_emanual" true (see WASGetEmanualID). */
#include "devicejson.h"
#include <pthread.h>
#include <unistd.h>

#define WAS_RES_OK 0
#define WAS_RES_NOT_FOUND -2

struct app_info {
    char *app_id, *tizen_app_id, *app_title, *app_version;
    int is_locked;
    char *installed_path, *app_icon, *panel_icon, *install_date, *package_name, *widget_category, *runtitle, *type,
        *icon_colorpick, *font_colorpick, *firstscreen_icon;
    int gamepad;
    char *firstscreen_icon_dir;
    int app_size, use_count, app_index, app_featured, app_type, install_state, is_hidden, is_support_voice,
        is_support_gesture, is_network, is_removable, display, is_multiscreen, rating, is_premium_game, is_need_login,
        is_need_update, installed_source_type, is_updated, is_ticker, is_multiscreen2, is_multitasking, is_usb_app,
        is_age_auth, age_limit, is_need_uninstall, ambient_screen_support, is_icon_multilang_support;
    char *ambient_icon;
    int launch_type, hbbtv;
    char *native_id;
    int waiting_screen_type;
    char *launch_user_data;
    int is_transparent_support, is_partial_overlay_support, is_websdi_support, is_disk_cache, is_force_launch_support;
    char *content_id;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
struct lock_state {
    char *store_id;
    int locked;
    struct lock_state *next;
};
static struct lock_state *locks;

/* The app's object in the DB, or NULL. */
static char *find_app(const char *store_id)
{
    char *all = dj_raw("webApps");
    char *app = all && store_id ? dj_member_raw(all, store_id) : NULL;
    free(all);
    return app;
}

static char *field_str(const char *app, const char *key, const char *fallback)
{
    char *raw = dj_member_raw(app, key);
    char *value = NULL;
    if (raw && *dj_ws(raw) == '"')
        dj_string(dj_ws(raw), &value);
    free(raw);
    return value ? value : strdup(fallback);
}

static int field_int(const char *app, const char *key)
{
    char *raw = dj_member_raw(app, key);
    int value = raw ? (!strncmp(raw, "true", 4) ? 1 : atoi(raw)) : 0;
    free(raw);
    return value;
}

/* Apps the sync installed in this run. */
struct installed {
    char *store_id;
    struct installed *next;
};
static struct installed *installed_apps;

static int is_installed(const char *store_id)
{
    for (struct installed *i = installed_apps; i; i = i->next)
        if (!strcmp(i->store_id, store_id))
            return 1;
    return 0;
}

static void mark_installed(const char *store_id)
{
    struct installed *i = malloc(sizeof *i);
    i->store_id = strdup(store_id);
    pthread_mutex_lock(&lock);
    i->next = installed_apps;
    installed_apps = i;
    pthread_mutex_unlock(&lock);
}

int WASGetAppInfo(const char *store_id, struct app_info *info)
{
    char *app = find_app(store_id);
    if (!app)
        return WAS_RES_NOT_FOUND;
    memset(info, 0, sizeof *info);
    info->app_id = strdup(store_id);
    info->tizen_app_id = field_str(app, "tizen_app_id", store_id);
    info->app_title = field_str(app, "app_title", "");
    info->app_version = field_str(app, "app_version", "");
    info->installed_path = field_str(app, "installed_path", "");
    info->app_icon = field_str(app, "app_icon", "");
    info->panel_icon = field_str(app, "panel_icon", "");
    info->install_date = field_str(app, "install_date", "");
    info->package_name = field_str(app, "package_name", "");
    info->widget_category = field_str(app, "widget_category", "");
    info->runtitle = field_str(app, "runtitle", "");
    info->type = field_str(app, "type", "");
    info->icon_colorpick = field_str(app, "icon_colorpick", "");
    info->font_colorpick = field_str(app, "font_colorpick", "");
    info->firstscreen_icon = field_str(app, "firstscreen_icon", "");
    info->firstscreen_icon_dir = field_str(app, "firstscreen_icon_dir", "");
    info->ambient_icon = field_str(app, "ambient_icon", "");
    info->native_id = field_str(app, "native_id", "");
    info->launch_user_data = field_str(app, "launch_user_data", "");
    info->content_id = field_str(app, "content_id", "");
    info->is_locked = field_int(app, "is_locked");
    info->app_type = field_int(app, "app_type");
    info->install_state = field_int(app, "install_state");
    info->is_hidden = field_int(app, "is_hidden");
    info->is_removable = field_int(app, "is_removable");
    info->display = field_int(app, "display");
    info->is_usb_app = field_int(app, "is_usb_app");
    info->is_ticker = field_int(app, "is_ticker");
    free(app);
    pthread_mutex_lock(&lock);
    for (struct lock_state *l = locks; l; l = l->next)
        if (!strcmp(l->store_id, store_id)) {
            info->is_locked = l->locked; /* the newest set, first in the list */
            break;
        }
    if (is_installed(store_id))
        info->install_state = 1;
    pthread_mutex_unlock(&lock);
    return WAS_RES_OK;
}

int WASSetAppLock(const char *store_id, int is_locked)
{
    char *app = find_app(store_id);
    if (!app)
        return WAS_RES_NOT_FOUND;
    free(app);
    pthread_mutex_lock(&lock);
    struct lock_state *l = calloc(1, sizeof *l);
    l->store_id = strdup(store_id);
    l->locked = is_locked;
    l->next = locks;
    locks = l;
    pthread_mutex_unlock(&lock);
    return WAS_RES_OK;
}

int WASGetAppidByRuntitle(const char *runtitle, char **store_id)
{
    (void)runtitle;
    *store_id = NULL;
    return WAS_RES_NOT_FOUND;
}

/* The e-Manual is the app of the DB whose "is_emanual" is true; not found when the DB holds none. */
static char *emanual;

static void find_emanual(const char *store_id, int kind, const char *str, double num)
{
    (void)kind; (void)str; (void)num;
    char *app = find_app(store_id);
    if (app && !emanual && field_int(app, "is_emanual"))
        emanual = strdup(store_id);
    free(app);
}

int WASGetEmanualID(char **store_id)
{
    pthread_mutex_lock(&lock);
    free(emanual);
    emanual = NULL;
    dj_section("webApps", find_emanual);
    *store_id = emanual ? strdup(emanual) : NULL;
    pthread_mutex_unlock(&lock);
    return *store_id ? WAS_RES_OK : WAS_RES_NOT_FOUND;
}

int WASIsISPApp(const char *store_id) { (void)store_id; return 0; }
int WASIsHybridApp(const char *store_id) { (void)store_id; return 0; }

/* The caller (070's Interop.WAS) passes the filter by value. */
typedef struct {
    int app_featured, is_premium_game, app_type;
} was_app_filter_s;

int WASGetAppList(was_app_filter_s filter, int viewmode, int offset, int limit, void **app_list, int *count)
{
    (void)filter; (void)viewmode; (void)offset; (void)limit;
    *app_list = NULL;
    *count = 0;
    return WAS_RES_OK;
}

typedef void (*launch_status_cb)(const char *store_id, int state, int error, void *user_data);

/* An app launched to the foreground becomes the TV's most recent app, which the platform tells the home screen
   through the vconf key "memory/eden/apps/apps_recent_changed" ({"app_id":"..."}). */
static void report_recent(const char *app_id)
{
    void *vconf = dlopen("libvconf.so.0", RTLD_NOW | RTLD_NOLOAD);
    int (*set_str)(const char *, const char *) = vconf ? (int (*)(const char *, const char *))dlsym(vconf, "vconf_set_str") : NULL;
    char value[512];
    snprintf(value, sizeof value, "{\"app_id\":\"%s\"}", app_id);
    if (set_str)
        set_str("memory/eden/apps/apps_recent_changed", value);
    if (vconf)
        dlclose(vconf);
}

static int launch(const char *how, const char *store_id, const char *payload, const char *caller)
{
    char *app = find_app(store_id);
    if (!app)
        return WAS_RES_NOT_FOUND;
    char *app_id = field_str(app, "tizen_app_id", store_id);
    fprintf(stderr, "I/WebAppService: %s app=%s store_id=%s caller=%s payload=%s\n", how, app_id, store_id,
            caller ? caller : "", payload ? payload : "");
    fflush(stderr);
    if (!strstr(how, "background") && strcmp(how, "preload"))
        report_recent(app_id);
    free(app_id);
    free(app);
    return WAS_RES_OK;
}

int WASLaunchWebApp(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("launch", s, p, c); }
int WASForceLaunchWebApp(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("force launch", s, p, c); }
int WASLaunchWebAppForDeepLink(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("deep link launch", s, p, c); }
int WASLaunchWebAppForPreload(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("preload", s, p, c); }
int WASBackGroundLaunchWebApp(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("background launch", s, p, c); }
int WASBgDeeplinkLaunchWebApp(const char *s, const char *p, const char *c, launch_status_cb cb, void *u) { (void)cb; (void)u; return launch("background deep link launch", s, p, c); }
int WASLaunchWebAppByRuntitle(const char *r, const char *p, const char *c, launch_status_cb cb, void *u) { (void)r; (void)p; (void)c; (void)cb; (void)u; return WAS_RES_NOT_FOUND; }
int WASTerminateApp(const char *store_id) { (void)store_id; return WAS_RES_OK; }
int WASTerminateAppWithPreload(const char *store_id) { (void)store_id; return WAS_RES_OK; }
int WASTerminateAppByRuntitle(const char *runtitle) { (void)runtitle; return WAS_RES_OK; }

int WASGetAppStatus(const char *store_id, int *status) { (void)store_id; *status = 0; return WAS_RES_OK; }
int WASGetCurrentShowingApp(char **store_id) { *store_id = strdup(""); return WAS_RES_OK; }

/* Sync: the DB's apps whose install_state is 0 are listed but not installed yet; the sync lists them to the caller,
   then, on a thread of its own, downloads and installs each (install start, download progress 0 to 100 by 25,
   download success, install progress 50 and 100, install success, half a second apart), after which the app
   reads as installed (install_state 1) and the sync's result for it follows (no event type, no error). Auto
   update has nothing to tell. */
#define WAS_EVENT_INSTALL_START 100
#define WAS_EVENT_DOWNLOAD_PROGRESS 101
#define WAS_EVENT_DOWNLOAD_SUCCESS 102
#define WAS_EVENT_INSTALL_PROGRESS 109
#define WAS_EVENT_INSTALL_SUCCESS 110
#define WAS_EVENT_SYNC_DONE 0 /* no event type: the sync's result for the app */

struct sync_list_data {
    char *app_id, *app_icon, *panel_icon, *firstscreen_icon, *app_title, *app_version, *updated_date;
    int app_size, app_featured, app_state;
    char *icon_colorpick, *font_colorpick;
    int display;
    char *firstscreen_icon_dir;
};
typedef void (*sync_list_cb)(struct sync_list_data *list, unsigned int count, void *user_data);
typedef void (*sync_result_cb)(const char *store_id, int type, int progress, int error, void *user_data);

static char *pending[64];
static int pending_count;

static void collect_pending(const char *store_id, int kind, const char *str, double num)
{
    (void)kind; (void)str; (void)num;
    char *app = find_app(store_id);
    if (app && pending_count < 64 && !field_int(app, "install_state") && !is_installed(store_id))
        pending[pending_count++] = strdup(store_id);
    free(app);
}

struct sync_job {
    char **ids;
    int count;
    sync_result_cb result;
    void *user_data;
};

static void *run_sync(void *arg)
{
    struct sync_job *job = arg;
    for (int i = 0; i < job->count; i++) {
        const char *id = job->ids[i];
        job->result(id, WAS_EVENT_INSTALL_START, 0, 0, job->user_data);
        for (int progress = 0; progress <= 100; progress += 25) {
            usleep(500000);
            job->result(id, WAS_EVENT_DOWNLOAD_PROGRESS, progress, 0, job->user_data);
        }
        job->result(id, WAS_EVENT_DOWNLOAD_SUCCESS, 100, 0, job->user_data);
        for (int progress = 50; progress <= 100; progress += 50) {
            usleep(500000);
            job->result(id, WAS_EVENT_INSTALL_PROGRESS, progress, 0, job->user_data);
        }
        mark_installed(id);
        job->result(id, WAS_EVENT_INSTALL_SUCCESS, 100, 0, job->user_data);
        job->result(id, WAS_EVENT_SYNC_DONE, 100, 0, job->user_data);
        free(job->ids[i]);
    }
    free(job->ids);
    free(job);
    return NULL;
}

int WASAppSync_0(void *list_cb, void *result_cb, void *user_data)
{
    pthread_mutex_lock(&lock);
    pending_count = 0;
    dj_section("webApps", collect_pending);
    struct sync_job *job = calloc(1, sizeof *job);
    job->count = pending_count;
    job->ids = calloc(pending_count + 1, sizeof(char *));
    memcpy(job->ids, pending, pending_count * sizeof(char *));
    pthread_mutex_unlock(&lock);
    struct sync_list_data *list = calloc(job->count + 1, sizeof *list);
    for (int i = 0; i < job->count; i++) {
        char *app = find_app(job->ids[i]);
        list[i].app_id = job->ids[i];
        list[i].app_title = field_str(app, "app_title", "");
        list[i].app_state = 0;
        free(app);
    }
    if (list_cb)
        ((sync_list_cb)list_cb)(list, job->count, user_data);
    for (int i = 0; i < job->count; i++)
        free(list[i].app_title);
    free(list);
    job->result = (sync_result_cb)result_cb;
    job->user_data = user_data;
    if (!job->result) {
        for (int i = 0; i < job->count; i++)
            free(job->ids[i]);
        free(job->ids);
        free(job);
        return WAS_RES_OK;
    }
    pthread_t t;
    pthread_create(&t, NULL, run_sync, job);
    pthread_detach(t);
    return WAS_RES_OK;
}
int WASMonitorAppAutoUpdate_0(void *list_cb, void *result_cb, void *user_data) { (void)list_cb; (void)result_cb; (void)user_data; return WAS_RES_OK; }
int WASAppAutoUpdate_0(void) { return WAS_RES_OK; }
int WASGetAppAutoUpdateStatus_0(int *status) { *status = 0; return WAS_RES_OK; }
int WASGetTVSyncStatus(int *status) { *status = 0; return WAS_RES_OK; }
int WASGetInstallingApps_0(void **app_list, int *count) { *app_list = NULL; *count = 0; return WAS_RES_OK; }
