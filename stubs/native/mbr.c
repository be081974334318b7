/* Stands in for the TV platform: the multi-brand remote service (libmbr.so.0), which controls set-top boxes over
   HDMI-CEC and IR. Support is device.json's "mbr" "supported" (absent: not supported); no set-top box is learned, so
   every activity list is empty. A key or channel sent is written to standard error. */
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
int CS_mbr_get_activity_number(void) { return 0; }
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

/* No activity is learned: the lists are empty JSON, freed by the caller. */
char *CS_mbr_get_activity_info(void) { return strdup("{}"); }
char *CS_mbr_get_current_activity_info(void) { return strdup("{}"); }
char *CS_mbr_get_activity_info_by_source(int source_type) { (void)source_type; return strdup("{}"); }
char *CS_mbr_get_activity_info_by_source_for_stb(int source_type) { (void)source_type; return strdup("{}"); }
char *CS_mbr_get_activity_info_for_last_stb(void) { return strdup("{}"); }
