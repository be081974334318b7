/* Stands in for the TV platform: the TV service (libtvs-api.so), reached by IPC calls whose arguments and results
   travel in message buffers as the service's tagged tree (node: low tag byte, type << 2 | high tag bits, 4-byte
   length, payload). Its services are device.json's "channels" (ServiceID, ChMajor, ChMinor, ChName, ChType: the
   service's channel type, 2 a digital TV channel), its current service "currentChannel". The service navigation
   answers GetServiceList and GetCurrentServiceInfo from them and the service data utility the service names. The
   source control answers GetCurrentSourceInfo: device.json's "currentSource" (the service's source number, 0 the
   antenna when absent) until the TV viewer switches the TV to another (standin_tvs_change_source, which the
   stand-in's viewer launch calls); the viewer then holds one reference on the main profile (GetReferenceCount, else
   0). Every other call is refused (the caller's result stays -1). Each call is written to standard error. */
#include "devicejson.h"
#include <stdint.h>

enum { LEAF_VARIABLE = 1, BRANCH_LIST = 2 };
enum { PROP_CHANNEL_MODE = 1, PROP_SERVICE_ID = 12, PROP_MAJOR = 13, PROP_MINOR = 14, PROP_SERVICE_NAME = 16 };
enum { NAV_GET_SERVICE_LIST = 31, NAV_GET_CURRENT_SERVICE_INFO2 = 36 };
enum { SRC_GET_CURRENT_SOURCE_INFO = 4, REF_GET_REFERENCE_COUNT = 7 };

static int source_read, current_source, viewer_references;

static int source_now(void)
{
    if (!source_read) {
        char *raw = dj_raw("currentSource");
        current_source = raw ? atoi(raw) : 0;
        free(raw);
        source_read = 1;
    }
    return current_source;
}

void standin_tvs_change_source(int source)
{
    current_source = source;
    source_read = 1;
    viewer_references = 1;
    fprintf(stderr, "I/TVService: source %d set by the TV viewer\n", source);
}

struct buffer {
    unsigned char *data;
    size_t len, cap;
};

static void put(struct buffer *b, const void *data, size_t n)
{
    if (b->len + n > b->cap) {
        b->cap = (b->len + n) * 2 + 64;
        b->data = realloc(b->data, b->cap);
    }
    memcpy(b->data + b->len, data, n);
    b->len += n;
}

/* Writes a node's header and a length slot; returns the slot's offset for end_node. */
static size_t begin_node(struct buffer *b, int type, int tag)
{
    unsigned char header[2] = { (unsigned char)tag, (unsigned char)((type & 0x3F) << 2 | ((tag & 0x300) >> 8)) };
    int32_t zero = 0;
    put(b, header, 2);
    size_t slot = b->len;
    put(b, &zero, 4);
    return slot;
}

static void end_node(struct buffer *b, size_t slot)
{
    int32_t len = (int32_t)(b->len - slot - 4);
    memcpy(b->data + slot, &len, 4);
}

static void leaf(struct buffer *b, const void *data, size_t n)
{
    size_t slot = begin_node(b, LEAF_VARIABLE, 0);
    put(b, data, n);
    end_node(b, slot);
}

static void leaf_int(struct buffer *b, int32_t v) { leaf(b, &v, 4); }

static char *member_text(const char *obj, const char *key)
{
    char *raw = dj_member_raw(obj, key);
    if (raw && raw[0] == '"') {
        char *s = NULL;
        dj_string(raw, &s);
        free(raw);
        return s;
    }
    return raw ? raw : strdup("");
}

/* One service as the service data's properties: a list of (int key, string value) pairs. */
static void service(struct buffer *b, const char *channel)
{
    static const struct { int key; const char *member; } props[] = {
        { PROP_CHANNEL_MODE, "ChType" }, { PROP_SERVICE_ID, "ServiceID" }, { PROP_MAJOR, "ChMajor" },
        { PROP_MINOR, "ChMinor" }, { PROP_SERVICE_NAME, "ChName" },
    };
    size_t object = begin_node(b, BRANCH_LIST, 0);
    size_t dict = begin_node(b, BRANCH_LIST, 0);
    for (size_t i = 0; i < sizeof props / sizeof props[0]; i++) {
        char *value = member_text(channel, props[i].member);
        leaf_int(b, props[i].key);
        leaf(b, value, strlen(value));
        free(value);
    }
    end_node(b, dict);
    end_node(b, object);
}

/* Calls f with each object of device.json's "channels". */
static void each_channel(void (*f)(const char *channel, void *ctx), void *ctx)
{
    char *list = dj_raw("channels");
    const char *p = list ? dj_ws(list) : "";
    if (*p == '[')
        p++;
    while (*(p = dj_ws(p)) == '{') {
        int kind;
        char *str = NULL;
        double num;
        const char *end = dj_value(p, &kind, &str, &num);
        char *channel = strndup(p, end - p);
        f(channel, ctx);
        free(channel);
        p = dj_ws(end);
        if (*p == ',')
            p++;
    }
    free(list);
}

static void add_service(const char *channel, void *ctx) { service(ctx, channel); }

/* --- message buffers --- */
void *TCMessageBuffer_Create(void) { return calloc(1, sizeof(struct buffer)); }

void TCMessageBuffer_Destroy(void *handle)
{
    struct buffer *b = handle;
    if (b)
        free(b->data);
    free(b);
}

int TCMessageBuffer_PushConcatenated(void *handle, unsigned size, const unsigned char *data)
{
    put(handle, data, size);
    return 1;
}

int TCMessageBuffer_WriteConcatenated(void *handle, unsigned size, const unsigned char *data, int offset)
{
    struct buffer *b = handle;
    if (offset < 0 || (size_t)offset > b->len)
        return 0;
    size_t keep = b->len;
    b->len = offset;
    put(b, data, size);
    if (b->len < keep)
        b->len = keep;
    return 1;
}

void TCMessageBuffer_ReadConcatenated(void *handle, unsigned size, unsigned char *data, int offset)
{
    struct buffer *b = handle;
    size_t n = offset >= 0 && (size_t)offset < b->len ? b->len - offset : 0;
    memcpy(data, b->data + offset, n < size ? n : size);
}

unsigned TCMessageBuffer_GetFullBufferSize(void *handle) { return (unsigned)((struct buffer *)handle)->len; }
unsigned TCMessageBuffer_Print(void *handle) { return TCMessageBuffer_GetFullBufferSize(handle); }

/* --- connection --- */
void *TCIPCConnection_Create(const char *iface, const char *object, int main_loop)
{
    (void)iface; (void)object; (void)main_loop;
    return calloc(1, 1);
}

void TCIPCConnection_Destroy(void *handle) { free(handle); }
int TCIPCConnection_AddMatchRule(void *h, int type, int id, int profile, unsigned short screen) { (void)h; (void)type; (void)id; (void)profile; (void)screen; return 1; }
int TCIPCConnection_RemoveMatchRule(void *h, int type, int id, int profile, unsigned short screen) { (void)h; (void)type; (void)id; (void)profile; (void)screen; return 1; }
int TCIPCConnection_WaitForCreateInterface(void *h, const char *iface) { (void)h; (void)iface; return 1; }
void TCPIConnection_SetCallbackFunction(void *h, int type, void *cb) { (void)h; (void)type; (void)cb; }
void TCPIConnection_UnsetCallbackFunction(void *h, int type, void *cb) { (void)h; (void)type; (void)cb; }
int TCIPCConnection_CallAsync(void *h, const char *iface, short code, void *in)
{
    (void)h; (void)in;
    fprintf(stderr, "I/TVService: %s call %d (async, refused)\n", iface, code);
    return 0;
}

int TCIPCConnection_Call(void *h, const char *iface, short code, void *in, void *out)
{
    (void)h; (void)in;
    struct buffer *b = out;
    if (!strcmp(iface, "com.quavilor.IServiceNavigation") && code == NAV_GET_SERVICE_LIST) {
        size_t top = begin_node(b, BRANCH_LIST, 0);
        leaf_int(b, 0);
        size_t list = begin_node(b, BRANCH_LIST, 0);
        each_channel(add_service, b);
        end_node(b, list);
        end_node(b, top);
        fprintf(stderr, "I/TVService: %s GetServiceList\n", iface);
        return 1;
    }
    if (!strcmp(iface, "com.quavilor.IServiceNavigation") && code == NAV_GET_CURRENT_SERVICE_INFO2) {
        char *current = dj_raw("currentChannel");
        if (!current) {
            fprintf(stderr, "I/TVService: %s GetCurrentServiceInfo (no current service)\n", iface);
            return 0;
        }
        size_t top = begin_node(b, BRANCH_LIST, 0);
        leaf_int(b, 0);
        service(b, current);
        end_node(b, top);
        free(current);
        fprintf(stderr, "I/TVService: %s GetCurrentServiceInfo\n", iface);
        return 1;
    }
    if (!strcmp(iface, "com.quavilor.ISourceControl") && code == SRC_GET_CURRENT_SOURCE_INFO) {
        size_t top = begin_node(b, BRANCH_LIST, 0);
        leaf_int(b, 1); /* the source control's success */
        leaf_int(b, source_now());
        end_node(b, top);
        fprintf(stderr, "I/TVService: %s GetCurrentSourceInfo source=%d\n", iface, current_source);
        return 1;
    }
    if (!strcmp(iface, "com.quavilor.IReferenceCount") && code == REF_GET_REFERENCE_COUNT) {
        size_t top = begin_node(b, BRANCH_LIST, 0);
        leaf_int(b, 0);
        leaf_int(b, viewer_references);
        end_node(b, top);
        fprintf(stderr, "I/TVService: %s GetReferenceCount count=%d\n", iface, viewer_references);
        return 1;
    }
    fprintf(stderr, "I/TVService: %s call %d (refused)\n", iface, code);
    return 0;
}

/* The service's name in UTF-16 (big-endian), its length in characters in *size. */
struct name_query {
    unsigned long long id;
    char *name;
};

static void find_name(const char *channel, void *ctx)
{
    struct name_query *q = ctx;
    char *id = member_text(channel, "ServiceID");
    if (!q->name && strtoull(id, NULL, 10) == q->id)
        q->name = member_text(channel, "ChName");
    free(id);
}

int TCServiceDataUtility_GetServiceName(unsigned long long id, unsigned *size, unsigned char *data, int remembered)
{
    (void)remembered;
    struct name_query q = { id, NULL };
    each_channel(find_name, &q);
    if (!q.name)
        return 0;
    unsigned n = 0;
    for (const unsigned char *s = (const unsigned char *)q.name; *s && (n + 1) * 2 <= *size; s++, n++) {
        data[n * 2] = 0;
        data[n * 2 + 1] = *s < 0x80 ? *s : '?';
    }
    *size = n;
    free(q.name);
    return 1;
}
