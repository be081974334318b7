/* Stands in for the TV platform: the HDMI-CEC service (libhdmicec.so, 103's Interop.Hdmicec). What is on an HDMI port
   is device.json's "hdmiCec" member "hdmi1"…"hdmi4", the service's answer: 0 a home theatre on the port, 1 a receiver,
   2 a home theatre behind the receiver; -1 (none) when absent. Turning the receiver on or off is kept and logged to
   standard error as "I/HdmiCec: receiver on" or "off". */
#include "devicejson.h"

static int receiver_on;

int cec_is_only_receiver_connected(int hdmi_port)
{
    char key[16];
    snprintf(key, sizeof key, "hdmi%d", hdmi_port);
    char *cec = dj_raw("hdmiCec");
    char *value = cec ? dj_member_raw(cec, key) : NULL;
    int state = value ? atoi(value) : -1;
    free(value);
    free(cec);
    return state;
}

int cec_set_receiver_on(void)
{
    receiver_on = 1;
    fprintf(stderr, "I/HdmiCec: receiver on\n");
    return 0;
}

int cec_set_receiver_off(void)
{
    receiver_on = 0;
    fprintf(stderr, "I/HdmiCec: receiver off\n");
    return 0;
}
