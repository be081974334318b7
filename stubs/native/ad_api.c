/* Stands in for the TV platform: the ad service's client library (libad-api.so). No ad is played and no ad server is
   asked: each request is logged to standard error; an ad request (param_exec_type 0) is answered, through the
   callback the app set, with device.json's "adAgent" object (the service's own answer: "ad_list",
   "fs_accelerator_list", ...), or with an empty "ad_list" when device.json holds none, as the service answers when
   it has no ad. Clicks, impressions and closes are only logged. */
#include "devicejson.h"

typedef int (*ad_callback)(const char *request, const char *response);

static ad_callback callback;

int InitialzeAd(const char *app_id, ad_callback cb)
{
    callback = cb;
    fprintf(stderr, "I/AdAgent: initialize app=%s\n", app_id ? app_id : "");
    return 0;
}

void FinalizeAd(void)
{
    callback = NULL;
}

void ExecuteAd(const char *msg)
{
    const char *type = msg ? strstr(msg, "\"param_exec_type\"") : NULL;
    const char *colon = type ? strchr(type, ':') : NULL;
    fprintf(stderr, "I/AdAgent: execute %s\n", msg ? msg : "");
    if (!colon || !callback || atoi(dj_ws(colon + 1)) != 0)
        return;
    char *answer = dj_raw("adAgent");
    callback(msg, answer ? answer : "{\"ad_list\":[]}");
    free(answer);
}
