/* Stands in for the TV platform: the multi-brand remote service (libmbr.so.0), which controls set-top boxes over
   HDMI-CEC and IR. Support is device.json's "mbr" "supported" (absent: not supported), the learned set-top boxes its
   "activities": each the service's activity object ("activityindex", "ActivityMode", "VideoSource", the device types,
   names and brands) with "Supported Keys", the key indexes the box takes, which the answer spells out as the
   service's two 80-entry key maps. A key or channel sent is written to standard error. */
#include "devicejson.h"

static int supported(void)
{
    char *mbr = dj_raw("mbr");
    char *value = mbr ? dj_member_raw(mbr, "supported") : NULL;
    int yes = value && strcmp(value, "true") == 0;
    free(value);
    free(mbr);
    return yes;
}

int mbr_is_supported(void) { return supported(); }
int mbr_get_activity_index(void) { return -1; }
int mbr_set_activity_index(int index) { (void)index; return 1; }
int mbr_is_supported_keycode(int key_code) { (void)key_code; return 0; }

void mbr_powersync(int source_type) { (void)source_type; }
void CS_mbr_unit_test_init(int device_type, int source_type) { (void)device_type; (void)source_type; }
int CS_mbr_register_event_callback(void *cb, void *user_data, int receive_type)
{
    (void)cb; (void)user_data; (void)receive_type;
    return 1;
}
int CS_mbr_unregister_event_callback(void *cb, void *user_data) { (void)cb; (void)user_data; return 1; }

int mbr_send_channel_number(int major, int minor)
{
    fprintf(stderr, "I/Mbr: send channel %d-%d\n", major, minor);
    return 1;
}

int mbr_send_channel_number_with_source_type(int major, int minor, int source_type)
{
    fprintf(stderr, "I/Mbr: send channel %d-%d source=%d\n", major, minor, source_type);
    return 1;
}

int mbr_send_key_index(int key_index, int device_type, int from_ir)
{
    fprintf(stderr, "I/Mbr: send key=%d device=%d ir=%d\n", key_index, device_type, from_ir);
    return 1;
}

#define KEY_MAP_LEN 80

struct out {
    char *text;
    size_t len;
    int count;
};

static void append(struct out *o, const char *s)
{
    size_t n = strlen(s);
    o->text = realloc(o->text, o->len + n + 1);
    memcpy(o->text + o->len, s, n + 1);
    o->len += n;
}

/* One activity as the service answers it: its object with the two key maps added. */
static void add_activity(struct out *o, const char *activity)
{
    int keys[KEY_MAP_LEN] = { 0 };
    char *list = dj_member_raw(activity, "Supported Keys");
    for (const char *p = list ? list : ""; *p; p++)
        if (isdigit((unsigned char)*p)) {
            int k = (int)strtol(p, (char **)&p, 10);
            if (k >= 0 && k < KEY_MAP_LEN)
                keys[k] = 1;
            p--;
        }
    free(list);
    const char *end = strrchr(activity, '}');
    char *head = strndup(activity, end - activity);
    append(o, o->count++ ? "," : "");
    append(o, head);
    free(head);
    for (int which = 0; which < 2; which++) {
        const char *name = which ? "Second" : "First";
        char buf[96];
        snprintf(buf, sizeof buf, ",\"Supported Key Map For %s Index\":[", name);
        append(o, buf);
        for (int i = 0; i < KEY_MAP_LEN; i++) {
            snprintf(buf, sizeof buf, "%s{\"Supported Key Map For %s\":%s}", i ? "," : "", name, keys[i] ? "true" : "false");
            append(o, buf);
        }
        append(o, "]");
    }
    append(o, "}");
}

/* The activities whose video source is source_type (any when source_type < 0); NULL when none match and
   only_match is set, which the caller takes as "no activity for this source". */
static char *activities(int source_type, int only_match)
{
    struct out o = { strdup(""), 0, 0 };
    char *mbr = supported() ? dj_raw("mbr") : NULL;
    char *list = mbr ? dj_member_raw(mbr, "activities") : NULL;
    const char *p = list ? dj_ws(list) : "";
    if (*p == '[')
        p++;
    while (*(p = dj_ws(p)) == '{') {
        int kind;
        char *str = NULL;
        double num;
        const char *end = dj_value(p, &kind, &str, &num);
        char *activity = strndup(p, end - p);
        char *source = dj_member_raw(activity, "VideoSource");
        if (source_type < 0 || (source && atoi(source) == source_type))
            add_activity(&o, activity);
        free(source);
        free(activity);
        p = dj_ws(end);
        if (*p == ',')
            p++;
    }
    free(list);
    free(mbr);
    if (only_match && o.count == 0) {
        free(o.text);
        return NULL;
    }
    char *answer = malloc(o.len + 64);
    sprintf(answer, "{\"Activity Number\":%d,\"ActivityNum Index\":[%s]}", o.count, o.text);
    free(o.text);
    return answer;
}

/* Heap JSON the caller frees. */
char *CS_mbr_get_activity_info(void) { return activities(-1, 0); }
char *CS_mbr_get_current_activity_info(void) { return activities(-1, 1); }
char *CS_mbr_get_activity_info_by_source(int source_type) { return activities(source_type, 1); }
char *CS_mbr_get_activity_info_by_source_for_stb(int source_type) { return activities(source_type, 1); }
char *CS_mbr_get_activity_info_for_last_stb(void) { return activities(-1, 1); }

int CS_mbr_get_activity_number(void)
{
    char *answer = activities(-1, 0);
    int count = atoi(answer + strlen("{\"Activity Number\":"));
    free(answer);
    return count;
}
