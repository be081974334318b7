/* Stands in for the TV platform: the multi-brand remote service (libmbr.so.0), which drives set-top boxes through the
   TV's remote. It is supported when device.json "mbr" { "supported": true } says so (not, when absent); no box is set
   up, so no activity is known, no key or channel is sent, and event callbacks are taken and given back. */
#include "devicejson.h"

static int supported;

static void seed(const char *name, int kind, const char *str, double num)
{
    if (!strcmp(name, "supported") && kind == DJ_BOOL)
        supported = (int)num;
}

int mbr_is_supported(void)
{
    static int loaded;
    if (!loaded) {
        loaded = 1;
        dj_section("mbr", seed);
    }
    return supported;
}

void *CS_mbr_get_activity_info_by_source(int source_type) { return NULL; }
void *CS_mbr_get_activity_info_by_source_for_stb(int source_type) { return NULL; }
void *CS_mbr_get_activity_info_for_last_stb(void) { return NULL; }
int CS_mbr_register_event_callback(void *callback, void *user_data, int receive_type) { return 1; }
int CS_mbr_unregister_event_callback(void *callback, void *user_data) { return 1; }
int mbr_send_key_index(int key_index, int device_type, int from_ir) { return 0; }
int mbr_send_channel_number_with_source_type(int major, int minor, int source_type) { return 0; }
void mbr_powersync(int source_type) { }
