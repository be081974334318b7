/* Stands in for the TV platform: the request helper of the store services (libVDCurl.so.0), only the calls the home
   screen's store requests make. The access token and the device id are the device's: device.json's vconf keys
   "db/comss/atoken" and "db/comss/duid" (no token, an empty value); the info-link firmware code is
   "db/comss/infolinkversion"; the client header carries a sequence number counted per call. A call that hands a value
   back answers 1 (0 would be an error to the caller). */
#include "devicejson.h"
#include <pthread.h>

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static long sequence;
static const char *wanted;
static char found[256]; /* the callers hand buffers of 255 characters */

static void take(const char *name, int kind, const char *str, double num)
{
    if (strcmp(name, wanted))
        return;
    if (kind == DJ_STRING)
        snprintf(found, sizeof found, "%s", str);
    else if (kind == DJ_NUMBER)
        snprintf(found, sizeof found, "%.0f", num);
}

/* The string of vconf key `key` in device.json, copied to value ("" when absent). */
static int vconf_value(const char *key, const char *name, char *key_out, char *value)
{
    pthread_mutex_lock(&lock);
    wanted = key;
    found[0] = 0;
    dj_section("vconf", take);
    strcpy(key_out, name);
    strcpy(value, found);
    pthread_mutex_unlock(&lock);
    return 1;
}

void initialize_vdcurl(void) {}

void deinitialize_vdcurl(void) {}

int get_smart_tv_client(char *key, char *value)
{
    pthread_mutex_lock(&lock);
    strcpy(key, "seq_no");
    sprintf(value, "%ld", ++sequence);
    pthread_mutex_unlock(&lock);
    return 1;
}

int get_info_link_firm_code(char *key, char *value)
{
    return vconf_value("db/comss/infolinkversion", "InfoLinkFirmcode", key, value);
}

int get_atoken_value(char *key, char *value)
{
    return vconf_value("db/comss/atoken", "atoken", key, value);
}

int get_duid_value(char *key, char *value)
{
    return vconf_value("db/comss/duid", "user.duid", key, value);
}
