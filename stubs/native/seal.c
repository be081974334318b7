/* Stands in for the TV platform: the Seal service and the library that reaches it (libseal-app-fwk.so). The service
   runs inside the library, on a thread of its own: StartConnect connects at once, each message sent,
   {"id":…,"module":M,"func":F,"params":{…}}, is answered {"id":same,"rsp":…}, and events go to the callback ids that
   calls named. The modules and functions it answers are all in handle() below, each answered plainly from the device
   state: the vconf keys (libvconf.so.0 beside this library), device.json's "apps", "webApps" and "network", and its
   "seal" section, whose member "Module.func" is the answer of a function that only reads the device's state; a module
   not in modules[] is answered "Not Support Module Name", as the device's service answers one it does not serve.
   Launches and tunes are logged to standard error; a launch succeeds when device.json's "apps" lists the app. The
   search helper's and REST requests go over HTTP (http:// only) to the URL they carry; a search URL that is not
   absolute is taken from device.json's "searchServer". */
#include "devicejson.h"
#include <netdb.h>
#include <pthread.h>
#include <stdarg.h>
#include <dirent.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <time.h>
#include <unistd.h>

typedef void (*seal_cb)(const char *text);

static seal_cb on_init, on_message;
static int connected;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t queued = PTHREAD_COND_INITIALIZER;
struct msg {
    char *text;
    struct msg *next;
};
static struct msg *head, *tail;

/* ---- text helpers ---- */

struct buf {
    char *s;
    size_t n, cap;
};

static void put(struct buf *b, const char *fmt, ...)
{
    va_list ap;
    for (;;) {
        va_start(ap, fmt);
        int need = vsnprintf(b->s ? b->s + b->n : NULL, b->s ? b->cap - b->n : 0, fmt, ap);
        va_end(ap);
        if (b->s && b->n + need < b->cap) {
            b->n += need;
            return;
        }
        b->cap = (b->cap + need) * 2 + 64;
        b->s = realloc(b->s, b->cap);
    }
}

/* s as a JSON string. */
static void put_str(struct buf *b, const char *s)
{
    put(b, "\"");
    for (; s && *s; s++) {
        unsigned char c = (unsigned char)*s;
        if (c == '"' || c == '\\')
            put(b, "\\%c", c);
        else if (c < 0x20)
            put(b, "\\u%04x", c);
        else
            put(b, "%c", c);
    }
    put(b, "\"");
}

/* The member key of the object text: a string unescaped, anything else as its JSON text; NULL when absent. */
static char *member(const char *text, const char *key)
{
    char *raw = text ? dj_member_raw(text, key) : NULL;
    if (raw && *dj_ws(raw) == '"') {
        char *s;
        dj_string(dj_ws(raw), &s);
        free(raw);
        return s;
    }
    if (raw && !strcmp(raw, "null")) {
        free(raw);
        return NULL;
    }
    return raw;
}

static char *member_or(const char *text, const char *key, const char *fallback)
{
    char *s = member(text, key);
    return s ? s : strdup(fallback);
}

static int member_int(const char *text, const char *key)
{
    char *s = member(text, key);
    int v = s ? (!strcmp(s, "true") ? 1 : atoi(s)) : 0;
    free(s);
    return v;
}

/* ---- the connection ---- */

static void deliver(char *text)
{
    if (on_message && connected)
        on_message(text);
    free(text);
}

/* An event on a callback id: {"id":id,"rsp":rsp} with the extra members given (",\"k\":v"). */
static void event(const char *id, const char *extra, const char *rsp)
{
    struct buf b = {0};
    put(&b, "{\"id\":");
    put_str(&b, id);
    put(&b, "%s,\"rsp\":%s}", extra ? extra : "", rsp ? rsp : "null");
    deliver(b.s);
}

static void log_line(const char *what, const char *module, const char *func, const char *params)
{
    fprintf(stderr, "I/Seal: %s %s.%s %s\n", what, module, func, params ? params : "{}");
    fflush(stderr);
}

/* ---- vconf (libvconf.so.0 beside this library: the same key store the program's own vconf calls use) ---- */

typedef void (*vconf_cb)(void *node, void *user_data);
static struct {
    int (*get_int)(const char *, int *);
    int (*get_bool)(const char *, int *);
    char *(*get_str)(const char *);
    int (*set_int)(const char *, int);
    int (*set_str)(const char *, const char *);
    int (*notify)(const char *, vconf_cb, void *);
    int (*ignore)(const char *, vconf_cb);
    char *(*node_name)(void *);
    char *(*node_str)(void *);
    int (*node_int)(void *);
} vc;

static void *sibling(const char *name)
{
    Dl_info info;
    char path[4096];
    if (!dladdr((void *)sibling, &info) || !info.dli_fname)
        return NULL;
    snprintf(path, sizeof path - 64, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, 64, "%s", name);
    return dlopen(path, RTLD_NOW | RTLD_GLOBAL);
}

static int vconf_ready(void)
{
    static void *h;
    if (!h && (h = sibling("libvconf.so.0"))) {
        vc.get_int = dlsym(h, "vconf_get_int");
        vc.get_bool = dlsym(h, "vconf_get_bool");
        vc.get_str = dlsym(h, "vconf_get_str");
        vc.set_int = dlsym(h, "vconf_set_int");
        vc.set_str = dlsym(h, "vconf_set_str");
        vc.notify = dlsym(h, "vconf_notify_key_changed");
        vc.ignore = dlsym(h, "vconf_ignore_key_changed");
        vc.node_name = dlsym(h, "vconf_keynode_get_name");
        vc.node_str = dlsym(h, "vconf_keynode_get_str");
        vc.node_int = dlsym(h, "vconf_keynode_get_int");
    }
    return h != NULL;
}

/* A watched key changed: {"key":K,"return":value} to the callback id. */
static void vconf_changed(void *node, void *user_data)
{
    struct buf b = {0};
    char *s = vc.node_str(node);
    put(&b, "{\"key\":");
    put_str(&b, vc.node_name(node));
    put(&b, ",\"return\":");
    if (s)
        put_str(&b, s);
    else
        put(&b, "%d", vc.node_int(node));
    put(&b, "}");
    event((const char *)user_data, NULL, b.s);
    free(b.s);
}

/* ---- HTTP (the search helper and REST) ---- */

struct request {
    char *url, *method, *headers, *params, *body, *user_data;
};
static struct request search_req, rest_req;
static int next_req_id = 1;
static struct cancelled {
    int id;
    struct cancelled *next;
} *cancelled;

static const char *search_paths[][2] = {
    {"BEST_MATCH", "programs"}, {"AUTO_KEYWORD", "autokeywords"}, {"REC_SENTENCES", "sentences"},
    {"DOMAIN_LIST", "domains"}, {"FINAL_APP", "apps"}, {"FINAL_CHANNEL", "channels"}, {"FINAL_EPG", "epgs"},
    {"FINAL_VC", "vcs"}, {"FINAL_POOQ", "pooqs"}, {"FINAL_YOUTUBE", "youtubes"}, {"FINAL_WEB", "webs"},
    {"FINAL_VC_TVOD", "vctvods"}, {"FINAL_UMD_CHANNEL", "umdchannels"}, {"FINAL_UMD_SHOW", "umdshows"},
    {"FINAL_UMD_MOVIE", "umdmovies"}, {"FINAL_UMD_SPORT", "umdsports"}, {"FINAL_UMD_EPG", "umdepgs"},
    {"FINAL_CNTV", "cntvs"}, {"FINAL_PPTV", "pptvs"}, {"FINAL_IMGO", "imgos"}, {"FINAL_INTERTV", "intertvs"},
    {"FINAL_YOUKU", "youkus"},
};

static void clear_request(struct request *r)
{
    free(r->headers);
    free(r->params);
    free(r->body);
    free(r->user_data);
    r->headers = r->params = r->body = r->user_data = NULL;
}

/* Calls cb(name, value) for each member of a flat JSON object. */
static void each_member(const char *obj, void (*cb)(struct buf *, const char *, const char *), struct buf *b)
{
    const char *p = obj ? dj_ws(obj) : "";
    if (*p != '{')
        return;
    p++;
    while (*(p = dj_ws(p)) == '"') {
        char *name, *str = NULL;
        int kind;
        double num = 0;
        p = dj_ws(dj_string(p, &name));
        if (*p == ':')
            p = dj_ws(p + 1);
        const char *start = p;
        p = dj_ws(dj_value(p, &kind, &str, &num));
        char *raw = kind == DJ_STRING ? str : strndup(start, p - start);
        while (kind != DJ_STRING && *raw && isspace((unsigned char)raw[strlen(raw) - 1]))
            raw[strlen(raw) - 1] = 0;
        if (*raw && strcmp(raw, "null"))
            cb(b, name, raw);
        if (raw != str)
            free(raw);
        free(str);
        free(name);
        if (*p == ',')
            p++;
    }
}

static void put_query(struct buf *b, const char *name, const char *value)
{
    put(b, "%c%s=", strchr(b->s, '?') ? '&' : '?', name);
    for (const unsigned char *v = (const unsigned char *)value; *v; v++)
        put(b, isalnum(*v) || strchr("-_.~", *v) ? "%c" : "%%%02X", *v);
}

static void put_header(struct buf *b, const char *name, const char *value) { put(b, "%s: %s\r\n", name, value); }

/* Performs the request; *status is the HTTP status (0 when the server could not be reached), the answer's body is
   returned. */
static char *http(const char *url, const char *method, const char *headers, const char *body, int *status)
{
    char host[256] = "", port[16] = "80";
    const char *path = "/";
    *status = 0;
    if (strncmp(url, "http://", 7))
        return NULL;
    const char *h = url + 7, *end = h + strcspn(h, ":/");
    snprintf(host, sizeof host, "%.*s", (int)(end - h), h);
    if (*end == ':') {
        snprintf(port, sizeof port, "%.*s", (int)strcspn(end + 1, "/"), end + 1);
        end += 1 + strcspn(end + 1, "/");
    }
    if (*end == '/')
        path = end;
    struct addrinfo hints = {.ai_socktype = SOCK_STREAM}, *ai;
    if (getaddrinfo(host, port, &hints, &ai))
        return NULL;
    int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (fd < 0 || connect(fd, ai->ai_addr, ai->ai_addrlen)) {
        if (fd >= 0)
            close(fd);
        freeaddrinfo(ai);
        return NULL;
    }
    freeaddrinfo(ai);
    struct buf req = {0};
    put(&req, "%s %s HTTP/1.0\r\nHost: %s\r\n", method, path, host);
    each_member(headers, put_header, &req);
    if (body && *body)
        put(&req, "Content-Length: %zu\r\n", strlen(body));
    put(&req, "\r\n%s", body ? body : "");
    (void)!write(fd, req.s, req.n);
    free(req.s);
    struct buf rsp = {0};
    char chunk[4096];
    ssize_t got;
    put(&rsp, "");
    while ((got = read(fd, chunk, sizeof chunk)) > 0)
        put(&rsp, "%.*s", (int)got, chunk);
    close(fd);
    sscanf(rsp.s, "HTTP/%*s %d", status);
    char *start = strstr(rsp.s, "\r\n\r\n");
    char *answer = strdup(start ? start + 4 : "");
    free(rsp.s);
    return answer;
}

struct job {
    int id, search;
    char *uri, *url, *method, *headers, *params, *body, *user_data;
};

static void *run_request(void *arg)
{
    struct job *j = arg;
    struct buf full = {0};
    put(&full, "%s", j->uri);
    each_member(j->params, put_query, &full);
    int status;
    char *answer = http(full.s, j->method, j->headers, j->body, &status);
    int skip = 0;
    pthread_mutex_lock(&lock);
    for (struct cancelled *c = cancelled; c; c = c->next)
        skip |= c->id == j->id;
    pthread_mutex_unlock(&lock);
    if (!skip) {
        struct buf rsp = {0}, extra = {0};
        put(&rsp, "{\"uri\":");
        put_str(&rsp, full.s);
        put(&rsp, ",\"reqUrl\":");
        put_str(&rsp, j->url);
        put(&rsp, ",\"status\":%d,\"data\":", status);
        const char *a = answer ? dj_ws(answer) : "";
        if (*a == '{' || *a == '[')
            put(&rsp, "%s", a);
        else if (answer)
            put_str(&rsp, answer);
        else
            put(&rsp, "null");
        put(&rsp, ",\"userData\":%s}", j->user_data ? j->user_data : "null");
        put(&extra, ",\"reqId\":\"%d\"", j->id);
        fprintf(stderr, "I/Seal: %s %s %s -> %d\n", j->search ? "SearchHelper" : "Rest", j->method, full.s, status);
        event(j->search ? "SearchHelperResponse" : "RestResponse", extra.s, rsp.s);
        free(rsp.s);
        free(extra.s);
    }
    free(answer);
    free(full.s);
    free(j->uri), free(j->url), free(j->method), free(j->headers), free(j->params), free(j->body), free(j->user_data);
    free(j);
    return NULL;
}

/* Starts the request of r to url; answers its id. */
static int send_request(struct request *r, int search, const char *url, const char *method)
{
    struct job *j = calloc(1, sizeof *j);
    j->id = __sync_fetch_and_add(&next_req_id, 1);
    j->search = search;
    j->url = strdup(url);
    if (search && strncmp(url, "http", 4)) {
        char *raw = dj_raw("searchServer"), *base = NULL;
        if (raw && *dj_ws(raw) == '"')
            dj_string(dj_ws(raw), &base);
        free(raw);
        struct buf u = {0};
        put(&u, "%s%s%s", base ? base : "", base && base[strlen(base) - 1] != '/' ? "/" : "", url);
        free(base);
        j->uri = u.s;
    } else {
        j->uri = strdup(url);
    }
    j->method = strdup(method && *method ? method : "GET");
    j->headers = r->headers ? strdup(r->headers) : NULL;
    j->params = r->params ? strdup(r->params) : NULL;
    j->body = r->body ? strdup(r->body) : NULL;
    j->user_data = r->user_data ? strdup(r->user_data) : NULL;
    pthread_t t;
    pthread_create(&t, NULL, run_request, j);
    pthread_detach(t);
    return j->id;
}

/* ---- timers ---- */

static int next_timer = 1;
static struct timer {
    int id, stopped;
    long usec;
    char *callback_id;
    struct timer *next;
} *timers;

static void *run_timer(void *arg)
{
    struct timer *t = arg;
    usleep(t->usec);
    if (!t->stopped) {
        char rsp[64];
        snprintf(rsp, sizeof rsp, "{\"timerID\":%d}", t->id);
        t->stopped = 1;
        event(t->callback_id, NULL, rsp);
    }
    return NULL;
}

/* ---- the player: it walks its states and plays nothing ---- */

static int player_state; /* 0 none, 1 ready, 2 preparing, 3 playing, 4 paused */

static void player_event(const char *name, const char *rsp)
{
    char id[64];
    snprintf(id, sizeof id, "Player:%s", name);
    event(id, NULL, rsp);
}

/* ---- the content service (Csf): the USB storages of device.json's "usbData" and their contents ----
   A storage of "usbData" (deviceType "storage") is the device at its "devicePath"; its files are those of the folder
   its "folder" names (relative to this library's folder, or absolute), as if they were mounted there: the paths the
   service hands out are the device's, the files read and written are the folder's. A list request scans one folder
   of a device into an agent: its subfolders and the files whose extension is in the request's lists (image, video,
   music, recording), sorted as asked; the page style then says what the agent's count and list are. The USB
   host's state, vconf "memory/sysman/usbhost_status", is the plug: set to 0 every storage is removed, to 1 added,
   each told to the callback of setUsbCallback. */

enum { CSF_FOLDER = 1, CSF_IMAGE = 2, CSF_VIDEO = 3, CSF_MUSIC = 5, CSF_PVR = 6, CSF_UPFOLDER = 13 };

struct csf_item {
    char *name, *path; /* the device's path */
    int type, selected;
    long mtime;
    long long size;
};

struct csf_agent {
    int id, style, nitems, ngroups, in_folder;
    char *sort;
    struct csf_item *items;
    char **group_names;
    int *group_counts;
    struct csf_agent *next;
};

static struct csf_agent *csf_agents;
static int csf_next_agent = 1;
static char *csf_usb_cb;
static struct csf_event {
    char *text;
    struct csf_event *next;
} *csf_after, **csf_after_tail = &csf_after; /* events sent after the answer of the call that raised them */

/* Each storage of "usbData": cb(key, member object) until cb returns nonzero. */
static int csf_each_storage(int (*cb)(const char *key, const char *dev, void *arg), void *arg)
{
    char *all = dj_raw("usbData");
    const char *p = all ? dj_ws(all) : NULL;
    int done = 0;
    if (!p || *p != '{') {
        free(all);
        return 0;
    }
    p++;
    while (!done && *(p = dj_ws(p)) == '"') {
        char *key, *str = NULL;
        int kind;
        double num;
        p = dj_ws(dj_string(p, &key));
        if (*p == ':')
            p = dj_ws(p + 1);
        const char *end = dj_value(p, &kind, &str, &num);
        char *dev = strndup(p, end - p), *type = member(dev, "deviceType");
        if (type && !strcmp(type, "storage"))
            done = cb(key, dev, arg);
        free(type), free(dev), free(key), free(str);
        p = dj_ws(end);
        if (*p == ',')
            p++;
    }
    free(all);
    return done;
}

/* The folder of a storage: absolute, or relative to this library's folder. */
static char *csf_folder(const char *dev)
{
    char *folder = member(dev, "folder");
    if (!folder || folder[0] == '/')
        return folder;
    Dl_info info;
    char path[4096];
    if (!dladdr((void *)csf_folder, &info) || !info.dli_fname) {
        free(folder);
        return NULL;
    }
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? slash + 1 - path : 0), "%s", folder);
    free(folder);
    return strdup(path);
}

struct csf_map {
    const char *path;
    char *local, *key, *mount;
};

static int csf_map_one(const char *key, const char *dev, void *arg)
{
    struct csf_map *m = arg;
    char *mount = member(dev, "devicePath");
    size_t n = mount ? strlen(mount) : 0;
    if (n && !strncmp(m->path, mount, n) && (m->path[n] == 0 || m->path[n] == '/')) {
        char *folder = csf_folder(dev);
        if (folder) {
            struct buf b = {0};
            put(&b, "%s%s", folder, m->path + n);
            m->local = b.s;
            m->key = strdup(key);
            m->mount = mount;
            free(folder);
            return 1;
        }
    }
    free(mount);
    return 0;
}

/* The local file of a device path (NULL when no storage holds it); the storage's key and mount path if asked. */
static char *csf_local(const char *path, char **key, char **mount)
{
    struct csf_map m = {path ? path : "", NULL, NULL, NULL};
    csf_each_storage(csf_map_one, &m);
    if (key)
        *key = m.key;
    else
        free(m.key);
    if (mount)
        *mount = m.mount;
    else
        free(m.mount);
    return m.local;
}

/* Whether ext is in the JSON array of strings at list. */
static int csf_in_list(const char *list, const char *ext)
{
    const char *p = list ? dj_ws(list) : NULL;
    if (!p || *p != '[' || !*ext)
        return 0;
    for (p = dj_ws(p + 1); *p && *p != ']'; p = dj_ws(p)) {
        int kind, hit = 0;
        char *s = NULL;
        double num;
        p = dj_ws(dj_value(p, &kind, &s, &num));
        if (s)
            hit = !strcasecmp(s[0] == '.' ? s + 1 : s, ext);
        free(s);
        if (hit)
            return 1;
        if (*p == ',')
            p++;
    }
    return 0;
}

static const char *csf_ext(const char *name)
{
    const char *dot = strrchr(name, '.');
    return dot ? dot + 1 : "";
}

static const char *csf_sort_by; /* the sort of the agent being sorted */

static int csf_compare(const void *a, const void *b)
{
    const struct csf_item *x = a, *y = b;
    if ((x->type == CSF_UPFOLDER) != (y->type == CSF_UPFOLDER))
        return x->type == CSF_UPFOLDER ? -1 : 1;
    int date = strstr(csf_sort_by, "DATE") != NULL;
    /* By title the folders come first; by date they come after the dated files. */
    if ((x->type == CSF_FOLDER) != (y->type == CSF_FOLDER))
        return (x->type == CSF_FOLDER) == !date ? -1 : 1;
    if (date && x->type != CSF_FOLDER && x->mtime != y->mtime)
        return x->mtime > y->mtime ? -1 : 1;
    return strcasecmp(x->name, y->name);
}

static void csf_free_agent(struct csf_agent *a)
{
    for (int i = 0; i < a->nitems; i++)
        free(a->items[i].name), free(a->items[i].path);
    for (int i = 0; i < a->ngroups; i++)
        free(a->group_names[i]);
    free(a->items), free(a->group_names), free(a->group_counts), free(a->sort), free(a);
}

static struct csf_agent *csf_agent(int id)
{
    for (struct csf_agent *a = csf_agents; a; a = a->next)
        if (a->id == id)
            return a;
    return NULL;
}

static void csf_add(struct csf_agent *a, const char *name, const char *path, int type, long mtime, long long size)
{
    a->items = realloc(a->items, (a->nitems + 1) * sizeof *a->items);
    struct csf_item *it = &a->items[a->nitems++];
    memset(it, 0, sizeof *it);
    it->name = strdup(name);
    it->path = strdup(path);
    it->type = type;
    it->mtime = mtime;
    it->size = size;
}

/* Scans the request's folder into a new agent (NULL when the folder is no storage's); a play list (songs only)
   holds no folders. */
static struct csf_agent *csf_scan(const char *param, int songs_only)
{
    char *scan = member_or(param, "param_scan_path", ""), *mount = NULL;
    char *local = csf_local(scan, NULL, &mount);
    DIR *dir = local ? opendir(local) : NULL;
    if (!dir) {
        free(scan), free(local), free(mount);
        return NULL;
    }
    char *content = member_or(param, "param_content_type", "CONTENT-FOLDER");
    char *ext_text = member(param, "param_media_extension");
    const char *kinds[][2] = {{"param_media_extension_image", "CONTENT-IMAGE"}, {"param_media_extension_video", "CONTENT-VIDEO"},
                              {"param_media_extension_pvr", "CONTENT-PVR"}, {"param_media_extension_music", "CONTENT-MUSIC"}};
    const int types[] = {CSF_IMAGE, CSF_VIDEO, CSF_PVR, CSF_MUSIC};
    char *lists[4];
    for (int k = 0; k < 4; k++)
        lists[k] = ext_text ? dj_member_raw(ext_text, kinds[k][0]) : NULL;
    struct csf_agent *a = calloc(1, sizeof *a);
    a->sort = member_or(param, "param_sort_category", "CATEGORY-FOLDER-TITLE");
    a->in_folder = strcmp(scan, mount) != 0 && !songs_only;
    if (a->in_folder)
        csf_add(a, "..", scan, CSF_UPFOLDER, 0, 0);
    struct dirent *e;
    while ((e = readdir(dir))) {
        if (e->d_name[0] == '.')
            continue;
        struct buf file = {0}, path = {0};
        struct stat st;
        put(&file, "%s/%s", local, e->d_name);
        put(&path, "%s/%s", scan, e->d_name);
        if (stat(file.s, &st) == 0) {
            if (S_ISDIR(st.st_mode)) {
                if (!songs_only)
                    csf_add(a, e->d_name, path.s, CSF_FOLDER, st.st_mtime, 0);
            } else
                for (int k = 0; k < 4; k++)
                    if (csf_in_list(lists[k], csf_ext(e->d_name))) {
                        if (!strcmp(content, "CONTENT-FOLDER") || !strcmp(content, kinds[k][1]))
                            csf_add(a, e->d_name, path.s, types[k], st.st_mtime, st.st_size);
                        break;
                    }
        }
        free(file.s), free(path.s);
    }
    closedir(dir);
    csf_sort_by = a->sort;
    qsort(a->items, a->nitems, sizeof *a->items, csf_compare);
    /* By date, the files are grouped by the day they were modified on, each group named yyyyMMdd. */
    if (strstr(a->sort, "DATE"))
        for (int i = a->in_folder; i < a->nitems && a->items[i].type != CSF_FOLDER; i++) {
            char month[16];
            time_t t = a->items[i].mtime;
            strftime(month, sizeof month, "%Y%m%d", localtime(&t));
            if (!a->ngroups || strcmp(a->group_names[a->ngroups - 1], month)) {
                a->group_names = realloc(a->group_names, (a->ngroups + 1) * sizeof *a->group_names);
                a->group_counts = realloc(a->group_counts, (a->ngroups + 1) * sizeof *a->group_counts);
                a->group_names[a->ngroups] = strdup(month);
                a->group_counts[a->ngroups++] = 0;
            }
            a->group_counts[a->ngroups - 1]++;
        }
    a->id = csf_next_agent++;
    a->next = csf_agents;
    csf_agents = a;
    for (int k = 0; k < 4; k++)
        free(lists[k]);
    free(scan), free(local), free(mount), free(content), free(ext_text);
    return a;
}

/* The id of a content: its device path hashed, the same on every scan. */
static void csf_put_id(struct buf *b, const char *path)
{
    unsigned long long h = 1469598103934665603ULL;
    for (const char *p = path; *p; p++)
        h = (h ^ (unsigned char)*p) * 1099511628211ULL;
    put(b, "\"%016llx\"", h);
}

/* One item as the JSON object the service gives. */
static void csf_put_item(struct buf *b, const struct csf_item *it)
{
    char *title = strdup(it->name), *dot = it->type == CSF_FOLDER ? NULL : strrchr(title, '.');
    if (dot && dot != title)
        *dot = 0;
    put(b, "{\"MEDIA_TYPE\":%d,\"ID_CSF\":", it->type);
    csf_put_id(b, it->path);
    put(b, ",\"DISPLAY_NAME\":");
    put_str(b, it->name);
    put(b, ",\"TITLE\":");
    put_str(b, title);
    put(b, ",\"FILE_PATH\":");
    put_str(b, it->path);
    put(b, ",\"THUMBNAIL_PATH\":");
    put_str(b, it->path);
    put(b, ",\"FORMAT\":");
    put_str(b, it->type == CSF_FOLDER ? "" : csf_ext(it->name));
    put(b, ",\"MODIFIED_TIME\":%ld,\"SIZE\":%lld,\"PLAYED_COUNT\":0,\"WIDTH\":0,\"HEIGHT\":0,\"DURATION\":0,"
           "\"ALBUM\":\"\",\"ARTIST\":\"\",\"GENRE\":\"\",\"DATE_TAKEN\":\"\",\"STITCH_TYPE\":0,\"IS_DRM\":false",
        it->mtime, it->size);
    if (it->type == CSF_PVR) {
        /* A recording's programme: the recorder's record of the file, device.json's "recordings" member of its name
           (the fields the service names); a field it lacks is empty (unrated, unlocked), the title the file's, the
           MODIFIED_MONTH the file's modified day (yyyyMMdd, as the date groups are named). */
        char *all = dj_raw("recordings"), *rec = all ? dj_member_raw(all, it->name) : NULL, *raw, month[16];
        time_t t = it->mtime;
        strftime(month, sizeof month, "\"%Y%m%d\"", localtime(&t));
        const char *fields[][2] = {{"PROGRAM_TITLE", NULL}, {"PROGRAM_START_TIME", "0"}, {"CHANNEL_NAME", "\"\""},
                                   {"CHANNEL_NUM", "\"\""}, {"CHANNEL_TYPE", "0"}, {"SYNOPSIS", "\"\""}, {"GUIDANCE", "\"\""},
                                   {"HD", "\"\""}, {"MODIFIED_MONTH", month}, {"IS_LOCAL_RECORD", "true"},
                                   {"HAS_AUDIO_ONLY", "false"}, {"PLAY_COUNT", "0"}, {"INCOMPLETE_REASON", "0"},
                                   {"PARENTAL_RATING", "0"}, {"CONTENT_LOCK", "false"}};
        for (size_t f = 0; f < sizeof fields / sizeof *fields; f++) {
            put(b, ",\"%s\":", fields[f][0]);
            if ((raw = rec ? dj_member_raw(rec, fields[f][0]) : NULL))
                put(b, "%s", raw);
            else if (fields[f][1])
                put(b, "%s", fields[f][1]);
            else
                put_str(b, title);
            free(raw);
        }
        free(all), free(rec);
    }
    put(b, "}");
    free(title);
}

/* {"return_ecode":code,"return_data":data} as the JSON string the call answers. */
static char *csf_answer(int code, const char *data)
{
    struct buf r = {0}, b = {0};
    put(&r, "{\"return_ecode\":%d,\"return_data\":%s}", code, data ? data : "null");
    put_str(&b, r.s);
    free(r.s);
    return b.s;
}

static char *csf_answer_text(int code, const char *text)
{
    struct buf s = {0};
    put_str(&s, text);
    char *ret = csf_answer(code, s.s);
    free(s.s);
    return ret;
}

/* An event of a callback id, its members at the top of the message, sent after the answer. */
static void csf_event(const char *id, const char *members)
{
    if (!id || !*id)
        return;
    struct buf b = {0};
    struct csf_event *e = calloc(1, sizeof *e);
    put(&b, "{\"id\":");
    put_str(&b, id);
    put(&b, ",%s}", members);
    e->text = b.s;
    *csf_after_tail = e;
    csf_after_tail = &e->next;
}

/* The events the last call raised, after its answer. */
static void csf_send_after(void)
{
    while (csf_after) {
        struct csf_event *e = csf_after;
        csf_after = e->next;
        deliver(e->text);
        free(e);
    }
    csf_after_tail = &csf_after;
}

struct csf_list {
    struct buf *b;
    int count, event;
    const char *only;
};

static int csf_put_storage(const char *key, const char *dev, void *arg)
{
    struct csf_list *l = arg;
    char *name = member_or(dev, "deviceName", ""), *vendor = member_or(dev, "vendorName", ""),
         *mount = member_or(dev, "devicePath", "n/a"), *folder = csf_folder(dev);
    if (l->only && strcmp(l->only, mount)) {
        free(name), free(vendor), free(mount), free(folder);
        return 0;
    }
    struct statvfs fs;
    unsigned long long avail = 0, total = 0;
    if (folder && statvfs(folder, &fs) == 0)
        avail = (unsigned long long)fs.f_bavail * fs.f_frsize / 1024, total = (unsigned long long)fs.f_blocks * fs.f_frsize / 1024;
    put(l->b, "%s{\"storage_class\":8,\"storage_name\":", l->count++ ? "," : "");
    put_str(l->b, name);
    put(l->b, ",\"storage_vendor\":");
    put_str(l->b, vendor);
    put(l->b, ",\"storage_mountpath\":");
    put_str(l->b, mount);
    put(l->b, ",\"storage_id\":");
    put_str(l->b, key);
    put(l->b, ",\"storage_serialnumber\":");
    put_str(l->b, key);
    put(l->b, ",\"storage_availablesize\":\"%llu\",\"storage_totalsize\":\"%llu\",\"storage_bus\":0,\"storage_address\":0",
        avail, total);
    if (l->event)
        put(l->b, ",\"storage_event\":%d", l->event);
    put(l->b, "}");
    free(name), free(vendor), free(mount), free(folder);
    return 0;
}

/* {"count":n,"storage_devices":[…]} of the storages (event given: each marked with it). */
static char *csf_storages(int event)
{
    struct buf b = {0};
    struct csf_list l = {&b, 0, event, NULL};
    put(&b, "\"storage_devices\":[");
    csf_each_storage(csf_put_storage, &l);
    put(&b, "]");
    struct buf r = {0};
    put(&r, "{\"count\":%d,%s}", l.count, b.s);
    free(b.s);
    return r.s;
}

static void usb_host_changed(void *node, void *user_data)
{
    (void)user_data;
    char *list = csf_storages(vc.node_int(node) ? 1 : 2);
    struct buf m = {0};
    put(&m, "{\"id\":");
    put_str(&m, csf_usb_cb ? csf_usb_cb : "");
    put(&m, ",%s", dj_ws(list) + 1);
    fprintf(stderr, "I/Seal: Csf usb %s\n", vc.node_int(node) ? "added" : "removed");
    fflush(stderr);
    free(list);
    if (csf_usb_cb)
        deliver(m.s);
    else
        free(m.s);
}

static int csf_copy(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    char chunk[8192];
    size_t n;
    while (out && (n = fread(chunk, 1, sizeof chunk, in)) > 0)
        fwrite(chunk, 1, n, out);
    if (in)
        fclose(in);
    return out ? fclose(out) : -1;
}

/* The answer of Csf.func (params: {"param": JSON text, "callbackId": …}). */
static char *csf_handle(const char *func, const char *params)
{
#define F(f) (!strcmp(func, f))
    char *param = member_or(params, "param", "{}"), *cb = member(params, "callbackId"), *ret = NULL;
    struct buf b = {0};
    struct csf_agent *a = csf_agent(member_int(param, "param_agent"));
    if (F("getUsbList")) {
        char *list = csf_storages(0);
        put_str(&b, list);
        free(list);
        ret = b.s;
    } else if (F("getPtpList") || F("getDlnaList")) {
        ret = strdup("\"{\\\"count\\\":0,\\\"storage_devices\\\":[]}\"");
    } else if (F("setUsbCallback")) {
        free(csf_usb_cb);
        csf_usb_cb = cb ? strdup(cb) : NULL;
        if (vconf_ready()) {
            vc.ignore("memory/sysman/usbhost_status", usb_host_changed);
            vc.notify("memory/sysman/usbhost_status", usb_host_changed, NULL);
        }
        ret = strdup("true");
    } else if (F("getStorageId")) {
        char *mount = member_or(param, "param_mount_path", ""), *key = NULL, *local = csf_local(mount, &key, NULL);
        ret = key ? csf_answer_text(0, key) : csf_answer(-1, NULL);
        free(mount), free(key), free(local);
    } else if (F("requestList") || F("requestListForMusic")) {
        a = csf_scan(param, F("requestListForMusic"));
        if (a) {
            struct buf e = {0};
            put(&b, "%d", a->id);
            ret = csf_answer(0, b.s);
            put(&e, "\"req\":\"csfRequestList\",\"param_agent\":%d,\"param_event\":%d,\"param_ispartial\":false", a->id,
                a->nitems ? 0 : 8);
            csf_event(cb, e.s);
            free(e.s), free(b.s);
        } else {
            ret = csf_answer(-1, NULL);
        }
    } else if (F("disconnect")) {
        for (struct csf_agent **p = &csf_agents; *p; p = &(*p)->next)
            if (*p == a) {
                *p = a->next;
                csf_free_agent(a);
                break;
            }
        ret = csf_answer(0, "0");
    } else if (!a && (F("setPageStyle") || F("getItemCount") || F("getItemList") || F("getItemListV2") || F("getItem") ||
                      F("setNavigation") || F("getSelectState") || F("getSelectCount") || F("toggleSelect") ||
                      F("selectAll") || F("deselectAll") || F("batchProcess") || F("getPageIndex"))) {
        /* No such agent: an error, a count of none and no selection where the call answers one. */
        ret = csf_answer(-1, F("getItemCount") || F("getSelectCount") ? "0" : F("getSelectState") ? "false" : NULL);
    } else if (F("setPageStyle")) {
        a->style = member_int(param, "param_page_style");
        ret = csf_answer(0, "0");
    } else if (F("getItemCount")) {
        /* With the item style (0) a dated list counts its groups. */
        int groups = a->style == 0 && a->ngroups, n = groups ? a->ngroups : a->nitems;
        if (member_int(param, "get_item_count_for_each_type")) {
            int c[16] = {0};
            for (int i = 0; i < a->nitems; i++)
                c[a->items[i].type < 16 ? a->items[i].type : 0]++;
            put(&b, "{\"item_count_all\":%d,\"item_count_folder\":%d,\"item_count_upfolder\":%d,\"item_count_image\":%d,"
                    "\"item_count_music\":%d,\"item_count_record\":%d,\"item_count_scsa\":0,\"item_count_uhd\":0,"
                    "\"item_count_video\":%d,\"item_count_empty\":0,\"item_count_360image\":0,\"item_count_360video\":0}",
                a->nitems, c[CSF_FOLDER], c[CSF_UPFOLDER], c[CSF_IMAGE], c[CSF_MUSIC], c[CSF_PVR], c[CSF_VIDEO]);
            ret = csf_answer_text(0, b.s);
        } else {
            put(&b, "%d", n);
            ret = csf_answer(0, b.s);
        }
        free(b.s);
    } else if (F("getItemList") || F("getItemListV2")) {
        int index = member_int(param, "param_index"), count = member_int(param, "param_count"), groups = a->style == 0 && a->ngroups;
        int total = groups ? a->ngroups : a->nitems, n = 0;
        put(&b, "{\"param_item_list\":[");
        for (int i = index; i >= 0 && i < total && n < count; i++, n++) {
            struct buf it = {0};
            if (groups) {
                put(&it, "{\"DISPLAY_NAME\":");
                put_str(&it, a->group_names[i]);
                put(&it, ",\"GROUP_ITEM_COUNT\":%d}", a->group_counts[i]);
            } else {
                csf_put_item(&it, &a->items[i]);
            }
            put(&b, n ? "," : "");
            put_str(&b, it.s);
            free(it.s);
        }
        put(&b, "],\"param_count\":%d}", n);
        ret = csf_answer_text(0, b.s);
        free(b.s);
    } else if (F("getItem")) {
        int i = member_int(param, "param_index");
        if (i >= 0 && i < a->nitems) {
            csf_put_item(&b, &a->items[i]);
            ret = csf_answer_text(0, b.s);
            free(b.s);
        } else {
            ret = csf_answer(-1, NULL);
        }
    } else if (F("getPageIndex")) {
        char *media = member_or(param, "param_media", "");
        int found = -1;
        for (int i = 0; i < a->nitems && found < 0; i++) {
            struct buf id = {0};
            csf_put_id(&id, a->items[i].path);
            if (!strncmp(id.s + 1, media, strlen(id.s) - 2) && strlen(media) == strlen(id.s) - 2)
                found = i;
            free(id.s);
        }
        put(&b, "%d", found);
        ret = csf_answer(found < 0 ? -1 : 0, b.s);
        free(media), free(b.s);
    } else if (F("getSelectState")) {
        int i = member_int(param, "param_index");
        ret = csf_answer(0, i >= 0 && i < a->nitems && a->items[i].selected ? "true" : "false");
    } else if (F("getSelectCount")) {
        int n = 0;
        for (int i = 0; i < a->nitems; i++)
            n += a->items[i].selected;
        put(&b, "%d", n);
        ret = csf_answer(0, b.s);
        free(b.s);
    } else if (F("toggleSelect")) {
        char *list = dj_member_raw(param, "param_item_list");
        const char *p = list ? dj_ws(list) : "";
        if (*p == '[')
            for (p = dj_ws(p + 1); *p && *p != ']'; p = dj_ws(p)) {
                int kind;
                char *s = NULL;
                double num = -1;
                p = dj_ws(dj_value(p, &kind, &s, &num));
                free(s);
                if (num >= 0 && num < a->nitems && a->items[(int)num].type != CSF_UPFOLDER)
                    a->items[(int)num].selected = !a->items[(int)num].selected;
                if (*p == ',')
                    p++;
            }
        free(list);
        ret = csf_answer(0, "0");
    } else if (F("selectAll") || F("deselectAll")) {
        char *types = dj_member_raw(param, "param_selected_item_type_arr");
        for (int i = 0; i < a->nitems; i++) {
            char t[8];
            snprintf(t, sizeof t, "%d", a->items[i].type);
            if (F("deselectAll"))
                a->items[i].selected = 0;
            else if (a->items[i].type != CSF_UPFOLDER && (!types || strstr(types, t)))
                a->items[i].selected = 1;
        }
        free(types);
        ret = csf_answer(0, "0");
    } else if (F("setNavigation")) {
        ret = csf_answer(0, "0");
    } else if (F("batchProcess")) {
        /* A delete (share type 1) or a copy to the destination device's folder (2) of the selected items: a file's
           progress and end (or its failure), then the end of all. */
        int copy = member_int(param, "param_share_type") == 2, total = 0, done = 0;
        char *dest = member_or(param, "param_dest_device_path", ""), *dest_local = copy ? csf_local(dest, NULL, NULL) : NULL;
        for (int i = 0; i < a->nitems; i++)
            total += a->items[i].selected && a->items[i].type != CSF_FOLDER;
        for (int i = 0; i < a->nitems; i++) {
            struct csf_item *it = &a->items[i];
            if (!it->selected || it->type == CSF_FOLDER)
                continue;
            char *local = csf_local(it->path, NULL, NULL);
            int failed = !local;
            if (local && copy) {
                struct buf to = {0};
                put(&to, "%s/%s", dest_local ? dest_local : "", it->name);
                failed = !dest_local || csf_copy(local, to.s) != 0;
                free(to.s);
            } else if (local) {
                failed = unlink(local) != 0;
            }
            fprintf(stderr, "I/Seal: Csf %s %s%s\n", copy ? "copy" : "delete", it->path, failed ? " failed" : "");
            if (!failed)
                done++;
            /* The file's progress (all of it), then its end: the share events of the file's name and counts. */
            for (int event = failed ? 13 : 19; event; event = event == 19 ? 17 : 0) {
                struct buf e = {0};
                put(&e, "\"param_event\":%d,\"param_share_handle\":%d,\"param_share_current_file_name\":", event, a->id);
                put_str(&e, it->name);
                put(&e, ",\"param_share_total_file_count\":%d,\"param_share_done_file_count\":%d,"
                        "\"param_share_current_file_size\":%lld,\"param_share_progress_file_size\":%lld,"
                        "\"param_share_success_file_size\":%lld",
                    total, done, it->size, it->size, it->size);
                csf_event(cb, e.s);
                free(e.s);
                if (failed)
                    break;
            }
            free(local);
        }
        put(&b, "\"param_event\":18,\"param_share_handle\":%d,\"param_share_current_file_name\":\"\","
                "\"param_share_total_file_count\":%d,\"param_share_done_file_count\":%d",
            a->id, total, done);
        csf_event(cb, b.s);
        free(b.s), free(dest), free(dest_local);
        ret = csf_answer(0, "0");
    } else if (F("thumbnailRequest")) {
        /* A photo is small enough to be its own thumbnail: it is copied to the save path; a video or a music
           file has no picture here, so its thumbnail fails. */
        char *origin = member_or(param, "param_origin_path", ""), *saves = dj_member_raw(param, "param_save_path");
        char *local = csf_local(origin, NULL, NULL), *save = NULL;
        const char *p = saves ? dj_ws(saves) : "";
        if (*p == '[') {
            int kind;
            double num;
            dj_value(p + 1, &kind, &save, &num);
        }
        int ok = local && save && csf_in_list("[\"jpg\",\"jpeg\",\"png\",\"bmp\"]", csf_ext(local)) && csf_copy(local, save) == 0;
        fprintf(stderr, "I/Seal: Csf thumbnail %s -> %s%s\n", origin, save ? save : "", ok ? "" : " failed");
        put(&b, "\"thumb_error_code\":%d,\"user_data\":%d,\"save_path\":[", ok ? 100 : 101, member_int(param, "param_thumb_user_data"));
        put_str(&b, save ? save : "");
        put(&b, "]");
        csf_event(cb, b.s);
        free(b.s), free(origin), free(saves), free(local), free(save);
        ret = csf_answer(0, "0");
    } else if (F("requestFolderThumb")) {
        ret = csf_answer(-1, NULL);
    } else {
        /* init, destroy, the DLNA and disc callbacks, cancels: nothing to do. */
        ret = strdup("true");
    }
    free(param), free(cb);
    return ret;
#undef F
}

/* ---- the modules ---- */

/* The modules the service serves; another module is answered "Not Support Module Name". */
static const char *modules[] = {"AVInfo", "AdAgent", "Aul", "AvocApi", "Csf", "Device", "Dmr", "LaunchHelper",
                                "Network", "Notification", "Ontv", "Player", "ProductInfo", "Pvr", "Rest",
                                "SearchHelper", "Tune", "TuneHelper", "TuneHelperV2", "Tvs", "UBHelper", "Util", "Vconf",
                                "Was"};

/* Whether device.json's "apps" lists the app id. */
static int app_listed(const char *id)
{
    char *apps = dj_raw("apps");
    int found = 0;
    for (const char *p = apps; !found && *id && p && (p = strstr(p, "\"id\"")); p += 4) {
        const char *v = dj_ws(p + 4);
        char *s = NULL;
        if (*v == ':' && *(v = dj_ws(v + 1)) == '"')
            dj_string(v, &s);
        found = s && !strcmp(s, id);
        free(s);
    }
    free(apps);
    return found;
}

/* The answer (JSON text, malloc'd) of module.func with params; NULL answers null. */
static char *handle(const char *module, const char *func, const char *params)
{
    struct buf b = {0};
    size_t known = 0;
    while (known < sizeof modules / sizeof *modules && strcmp(modules[known], module))
        known++;
    if (known == sizeof modules / sizeof *modules)
        return strdup("\"Not Support Module Name\"");
#define IS(m, f) (!strcmp(module, m) && !strcmp(func, f))
#define ANSWER_BOOL(v) return strdup((v) ? "true" : "false")
    if (!strcmp(module, "Vconf") && vconf_ready()) {
        char *key = member_or(params, "key", "");
        int v = 0;
        if (IS("Vconf", "getInt"))
            vc.get_int(key, &v), put(&b, "%d", v);
        else if (IS("Vconf", "getBool"))
            vc.get_bool(key, &v), put(&b, v ? "true" : "false");
        else if (IS("Vconf", "getString")) {
            char *s = vc.get_str(key);
            put_str(&b, s);
            free(s);
        } else if (IS("Vconf", "setInt"))
            put(&b, vc.set_int(key, member_int(params, "value")) ? "false" : "true");
        else if (IS("Vconf", "setString")) {
            char *s = member_or(params, "value", "");
            put(&b, vc.set_str(key, s) ? "false" : "true");
            free(s);
        } else if (IS("Vconf", "watch")) {
            vc.ignore(key, vconf_changed);
            put(&b, vc.notify(key, vconf_changed, member_or(params, "callbackId", "")) ? "false" : "true");
        } else if (IS("Vconf", "unwatch"))
            put(&b, vc.ignore(key, vconf_changed) ? "false" : "true");
        free(key);
        return b.s;
    }
    if (IS("Aul", "launchApp") || IS("Aul", "launchAppEx") || IS("Was", "launchApp") || IS("Was", "forceLaunchApp") ||
        IS("LaunchHelper", "launchApp")) {
        /* Launched when device.json's "apps" lists it, as the app manager launches. */
        char *id = member_or(params, "appId", "");
        int listed = app_listed(id);
        log_line("launch", module, func, params);
        free(id);
        ANSWER_BOOL(listed);
    }
    if (IS("Aul", "terminateApp")) {
        log_line("terminate", module, func, params);
        ANSWER_BOOL(1);
    }
    if (!strcmp(module, "Tune") || !strcmp(module, "TuneHelper") || IS("Tvs", "setSource") || IS("Tvs", "setService") ||
        IS("Ontv", "setDeepLink")) {
        log_line("tune", module, func, params);
        if (!strcmp(module, "Tvs"))
            ANSWER_BOOL(1);
        return NULL;
    }
    if (IS("Ontv", "getTCServiceIdByProgramSourceID")) {
        /* The program source id's channel in the tunable list ("seal" Ontv.getTunableChannelList), and the service id
           of the device.json channel with its number: {"TCServiceId":…}; none answers null. */
        char *input = member_or(params, "input", "{}"), *source = member_or(input, "program source id", "");
        char *seal = dj_raw("seal"), *list = seal ? member(seal, "Ontv.getTunableChannelList") : NULL;
        char *array = list ? dj_member_raw(list, "channel_array") : NULL, *channels = dj_raw("channels");
        char *major = NULL, *minor = NULL;
        for (const char *p = array ? dj_ws(array) + 1 : ""; *(p = dj_ws(p)) == '{' && !major;) {
            int kind;
            char *str = NULL, *item;
            double num;
            const char *end = dj_value(p, &kind, &str, &num);
            item = strndup(p, end - p);
            char *id = member(item, "str_program_source_id");
            if (id && !strcmp(id, source))
                major = member(item, "str_major"), minor = member(item, "str_minor");
            free(id), free(item), free(str);
            p = dj_ws(end);
            p += *p == ',';
        }
        for (const char *p = channels && major ? dj_ws(channels) + 1 : ""; *(p = dj_ws(p)) == '{' && !b.s;) {
            int kind;
            char *str = NULL, *item;
            double num;
            const char *end = dj_value(p, &kind, &str, &num);
            item = strndup(p, end - p);
            char *ch_major = member(item, "ChMajor"), *ch_minor = member(item, "ChMinor"), *service = member(item, "ServiceID");
            if (ch_major && ch_minor && service && atoi(ch_major) == atoi(major) && atoi(ch_minor) == atoi(minor ? minor : "0")) {
                struct buf answer = {0};
                put(&answer, "{\"TCServiceId\":");
                put_str(&answer, service);
                put(&answer, "}");
                put_str(&b, answer.s);
                free(answer.s);
            }
            free(ch_major), free(ch_minor), free(service), free(item), free(str);
            p = dj_ws(end);
            p += *p == ',';
        }
        free(input), free(source), free(seal), free(list), free(array), free(channels), free(major), free(minor);
        return b.s;
    }
    if (IS("Notification", "remindMe")) {
        log_line("reminder", module, func, params);
        ANSWER_BOOL(1);
    }
    if (IS("Network", "checkNetworkStatus")) {
        char *net = dj_raw("network");
        char *state = member(net, "state");
        int up = state && !strcmp(state, "Connected");
        free(net);
        free(state);
        ANSWER_BOOL(up);
    }
    if (IS("Was", "getAppInfo")) {
        /* A web app of "webApps", or an app of "apps": installed (installState "3"). */
        char *id = member_or(params, "appId", ""), *all = dj_raw("webApps"), *app = all ? dj_member_raw(all, id) : NULL;
        if (!app && app_listed(id))
            app = strdup("{}");
        if (app) {
            const char *rest = dj_ws(dj_ws(app) + 1);
            put(&b, "{\"appId\":");
            put_str(&b, id);
            put(&b, ",\"installState\":\"3\"%s%s", *rest == '}' ? "" : ",", rest);
        }
        free(id), free(all), free(app);
        if (!b.s)
            return NULL;
        struct buf q = {0};
        put_str(&q, b.s);
        free(b.s);
        return q.s;
    }
    if (!strcmp(module, "SearchHelper") || !strcmp(module, "Rest")) {
        int search = !strcmp(module, "SearchHelper");
        struct request *r = search ? &search_req : &rest_req;
        pthread_mutex_lock(&lock);
        if (IS("SearchHelper", "getReqSetup")) {
            char *type = member_or(params, "reqType", "");
            struct buf setup = {0};
            for (size_t i = 0; i < sizeof search_paths / sizeof *search_paths; i++)
                if (!strcmp(type, search_paths[i][0]))
                    put(&setup, "{\"strUrl\":\"searchall/service/v5/%s\",\"headerList\":{},\"paramList\":{}}", search_paths[i][1]);
            free(type);
            if (setup.s)
                put_str(&b, setup.s);
            free(setup.s);
        } else if (IS("SearchHelper", "clearPreReq")) {
            clear_request(r);
        } else if (!strcmp(func, "clearHeader") || !strcmp(func, "clearParam") || !strcmp(func, "clearBody")) {
            char **field = func[5] == 'H' ? &r->headers : func[5] == 'P' ? &r->params : &r->body;
            free(*field);
            *field = NULL;
        } else if (!strcmp(func, "setHeader") || !strcmp(func, "setParam") || !strcmp(func, "setBody") || !strcmp(func, "setUserData")) {
            char **field = func[3] == 'H' ? &r->headers : func[3] == 'P' ? &r->params : func[3] == 'B' ? &r->body : &r->user_data;
            free(*field);
            *field = func[3] == 'B' ? member(params, "body") : dj_member_raw(params, func[3] == 'H' ? "headers" : func[3] == 'P' ? "params" : "userData");
        } else if (!strcmp(func, "send")) {
            char *url = member_or(params, "url", ""), *method = member_or(params, "method", "GET");
            put(&b, "\"%d\"", send_request(r, search, url, method));
            free(url), free(method);
        } else if (!strcmp(func, "cancel")) {
            struct cancelled *c = calloc(1, sizeof *c);
            c->id = member_int(params, "reqId");
            c->next = cancelled;
            cancelled = c;
        }
        pthread_mutex_unlock(&lock);
        return b.s;
    }
    if (IS("Util", "setTimer")) {
        struct timer *t = calloc(1, sizeof *t);
        pthread_mutex_lock(&lock);
        t->id = next_timer++;
        t->next = timers;
        timers = t;
        pthread_mutex_unlock(&lock);
        t->usec = (long)member_int(params, "delay") * (member_int(params, "type") == 1 ? 1 : 1000);
        t->callback_id = member_or(params, "callbackId", "UtilTimer");
        pthread_t th;
        pthread_create(&th, NULL, run_timer, t);
        pthread_detach(th);
        put(&b, "\"{\\\"timerID\\\":%d}\"", t->id);
        return b.s;
    }
    if (IS("Util", "stopTimer")) {
        int id = member_int(params, "timerID"), found = 0;
        pthread_mutex_lock(&lock);
        for (struct timer *t = timers; t; t = t->next)
            if (t->id == id && !t->stopped)
                t->stopped = found = 1;
        pthread_mutex_unlock(&lock);
        return strdup(found ? "\"ok\"" : "\"failed\"");
    }
    if (!strcmp(module, "Player")) {
        if (IS("Player", "initPlayerAsync")) {
            player_state = 1;
            player_event("prepare_complete", params);
            ANSWER_BOOL(1);
        }
        if (IS("Player", "play") || IS("Player", "resume")) {
            player_state = 3;
            ANSWER_BOOL(1);
        }
        if (IS("Player", "pause")) {
            player_state = player_state ? 4 : 0;
            ANSWER_BOOL(player_state);
        }
        if (IS("Player", "seekTo")) {
            player_event("seek_complete", params);
            ANSWER_BOOL(player_state);
        }
        if (IS("Player", "isSeekAvailable"))
            ANSWER_BOOL(player_state);
        if (IS("Player", "close") || IS("Player", "destroy")) {
            player_state = 0;
            ANSWER_BOOL(1);
        }
        if (IS("Player", "getPlayerState")) {
            put(&b, "%d", player_state);
            return b.s;
        }
        if (IS("Player", "getDuration") || IS("Player", "getPlayingTime"))
            return strdup("0");
    }
    if (!strcmp(module, "Csf"))
        return csf_handle(func, params);
    if (IS("Dmr", "attach") || IS("Dmr", "notify"))
        ANSWER_BOOL(1);
    /* A function that reads the device's state: device.json's "seal" section. */
    char *seal = dj_raw("seal"), name[256];
    snprintf(name, sizeof name, "%s.%s", module, func);
    char *raw = seal ? dj_member_raw(seal, name) : NULL;
    free(seal);
    if (raw && (*dj_ws(raw) == '{' || *dj_ws(raw) == '[')) {
        put_str(&b, raw);
        free(raw);
        return b.s;
    }
    return raw;
#undef IS
#undef ANSWER_BOOL
}

static void answer(const char *text)
{
    char *id = member(text, "id"), *module = member_or(text, "module", ""), *func = member_or(text, "func", "");
    char *params = dj_member_raw(text, "params");
    char *rsp = handle(module, func, params ? params : "{}");
    struct buf b = {0};
    put(&b, "{\"id\":");
    put_str(&b, id ? id : "");
    put(&b, ",\"rsp\":%s}", rsp ? rsp : "null");
    deliver(b.s);
    csf_send_after();
    free(id), free(module), free(func), free(params), free(rsp);
}

static void *serve(void *arg)
{
    (void)arg;
    if (on_init)
        on_init("");
    for (;;) {
        pthread_mutex_lock(&lock);
        while (!head)
            pthread_cond_wait(&queued, &lock);
        struct msg *m = head;
        head = m->next;
        if (!head)
            tail = NULL;
        pthread_mutex_unlock(&lock);
        answer(m->text);
        free(m->text);
        free(m);
    }
    return NULL;
}

/* ---- the library's functions ---- */

int LoadWebsocketSO(void) { return 1; }

int StartConnect(const char *app_id, seal_cb init, seal_cb message, seal_cb error, seal_cb closed)
{
    static pthread_t server;
    static int started;
    (void)error, (void)closed;
    fprintf(stderr, "I/Seal: connect app=%s\n", app_id ? app_id : "");
    on_init = init;
    on_message = message;
    connected = 1;
    if (!started) {
        started = 1;
        pthread_create(&server, NULL, serve, NULL);
        pthread_detach(server);
    } else if (on_init) {
        on_init("");
    }
    return 1;
}

int GetWebsocketConnectStatus(void) { return connected; }

/* The browser side of the launch bridge (060), the peer its messages go to: a popup's result (LaunchHelper without a
   function) and a tune request (module TUNE). It has them once they are sent, answers nothing, and logs them. */
static int to_browser(const char *text)
{
    char *module = member_or(text, "module", ""), *func = member_or(text, "func", "");
    int browser = (!strcmp(module, "LaunchHelper") && !*func) || !strcmp(module, "TUNE");
    if (browser) {
        fprintf(stderr, "I/Browser: received %s\n", text);
        fflush(stderr);
    }
    free(module), free(func);
    return browser;
}

int SendMessage(const char *text)
{
    if (!connected || !text)
        return 0;
    if (to_browser(text))
        return 1;
    struct msg *m = calloc(1, sizeof *m);
    m->text = strdup(text);
    pthread_mutex_lock(&lock);
    if (tail)
        tail->next = m;
    else
        head = m;
    tail = m;
    pthread_cond_signal(&queued);
    pthread_mutex_unlock(&lock);
    return 1;
}

int CloseClient(void)
{
    connected = 0;
    return 1;
}
