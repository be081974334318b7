/* Stands in for the TV platform: the context-aware channel service (libcontext-aware-api.so.1), which ranks the
   channels the user watches. Its channel list is device.json's "channels" (the service's own channel objects:
   ChMajor, ChMinor, ChName, ChType, IsDigital, ServiceID, Source, SrcType), the current channel its
   "currentChannel". The source and model asked for are kept; nothing is learned, so no channel change is reported. */
#include "devicejson.h"

static int source_type, model_type;

int CS_InitService(void) { return 1; }
int CS_FiniService(void) { return 1; }
int CS_RegisterChannelCallback(void *cb, void *user_data) { (void)cb; (void)user_data; return 1; }
int CS_UnRegisterChannelCallback(void) { return 1; }

int CS_SetSourceAndModel(int src, int model)
{
    source_type = src;
    model_type = model;
    return 1;
}

int CS_GetSourceAndModel(int *src, int *model)
{
    *src = source_type;
    *model = model_type;
    return 1;
}

/* Counts the objects at the top level of a JSON array. */
static int count_elements(const char *p)
{
    int depth = 0, count = 0, in_string = 0;
    for (; *p; p++) {
        if (in_string) {
            if (*p == '\\' && p[1])
                p++;
            else if (*p == '"')
                in_string = 0;
        } else if (*p == '"') {
            in_string = 1;
        } else if (*p == '[' || *p == '{') {
            if (++depth == 2 && *p == '{')
                count++;
        } else if (*p == ']' || *p == '}') {
            depth--;
        }
    }
    return count;
}

char *CS_GetChannelList(int *size)
{
    char *channels = dj_raw("channels");
    const char *list = channels ? channels : "[]";
    char *out = malloc(strlen(list) + 64);
    sprintf(out, "{\"ChList\":%s,\"Model\":\"%d\",\"Status\":\"OK\"}", list, model_type);
    *size = count_elements(list);
    free(channels);
    return out;
}

char *CS_GetCurrentChannelInfo(void)
{
    char *current = dj_raw("currentChannel");
    return current ? current : strdup("{}");
}

int CS_RemoveChannelFromList(int major, int minor, int ext_type)
{
    fprintf(stderr, "I/ContextAware: remove channel %d-%d ext=%d\n", major, minor, ext_type);
    return 1;
}

int CS_RemoveChannelFromListWithServiceID(int major, int minor, const char *service_id, int ext_type)
{
    fprintf(stderr, "I/ContextAware: remove channel %d-%d service=%s ext=%d\n", major, minor, service_id, ext_type);
    return 1;
}

void CS_SetFirstscreenAction(const char *component_id, const char *json)
{
    fprintf(stderr, "I/ContextAware: action %s %s\n", component_id, json);
}

char *CS_ContextAware_Read(const char *subject, const char *input) { (void)subject; (void)input; return strdup("{}"); }
void CS_ContextAware_Write(const char *subject, const char *input) { (void)subject; (void)input; }
