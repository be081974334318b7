/* Stands in for the TV platform: the Seal service and the library that reaches it (libseal-app-fwk.so). The service
   runs inside the library, on a thread of its own: StartConnect connects at once, each message sent,
   {"id":…,"module":M,"func":F,"params":{…}}, is answered {"id":same,"rsp":…}, and events go to the callback ids that
   calls named. The modules and functions it answers are all in handle() below, each answered plainly from the device
   state: the vconf keys (libvconf.so.0 beside this library), device.json's "apps", "webApps" and "network", and its
   "seal" section, whose member "Module.func" is the answer of a function that only reads the device's state; a module
   not in modules[] is answered "Not Support Module Name", as the device's service answers one it does not serve.
   Launches and tunes are logged to standard error. The search helper's and REST requests go over HTTP (http:// only)
   to the URL they carry; a search URL that is not absolute is taken from device.json's "searchServer". */
#include "devicejson.h"
#include <netdb.h>
#include <pthread.h>
#include <stdarg.h>
#include <sys/socket.h>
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

/* ---- the modules ---- */

/* The modules the service serves; another module is answered "Not Support Module Name". */
static const char *modules[] = {"AVInfo", "AdAgent", "Aul", "AvocApi", "Csf", "Device", "Dmr", "LaunchHelper",
                                "Network", "Notification", "Ontv", "Player", "ProductInfo", "Pvr", "Rest",
                                "SearchHelper", "Tune", "TuneHelper", "TuneHelperV2", "Tvs", "UBHelper", "Util", "Vconf",
                                "Was"};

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
        log_line("launch", module, func, params);
        ANSWER_BOOL(1);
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
        char *apps = dj_raw("apps");
        for (const char *p = apps; !app && *id && p && (p = strstr(p, "\"id\"")); p += 4) {
            const char *v = dj_ws(p + 4);
            char *s = NULL;
            if (*v == ':' && *(v = dj_ws(v + 1)) == '"')
                dj_string(v, &s);
            if (s && !strcmp(s, id))
                app = strdup("{}");
            free(s);
        }
        if (app) {
            const char *rest = dj_ws(dj_ws(app) + 1);
            put(&b, "{\"appId\":");
            put_str(&b, id);
            put(&b, ",\"installState\":\"3\"%s%s", *rest == '}' ? "" : ",", rest);
        }
        free(id), free(all), free(app), free(apps);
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
