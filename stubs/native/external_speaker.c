/* Stands in for the TV platform: the external speaker (sound bar) service (libsscservice-api.so, 032's SSCBridgeAPI),
   as far as the sound mode tiles reach it: no sound bar is connected. Its sound mode starts at device.json
   "externalSpeaker" "mode" (100, Standard, when absent) and keeps what the program sets; the modes it offers are
   "modes" (a comma list of mode numbers; none when absent). A set is logged to standard error as
   "I/ExternalSpeaker: mode=N" and told to the registered sound-mode-changed callback at once. */
#include "devicejson.h"
#include <pthread.h>

typedef void (*soundmode_changed_cb)(int soundmode, void *user_data);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int loaded, mode = 100;
static char *modes;
static soundmode_changed_cb changed;
static void *changed_data;

static void seed(const char *name, int kind, const char *str, double num)
{
    if (!strcmp(name, "mode") && kind == DJ_NUMBER)
        mode = (int)num;
    if (!strcmp(name, "modes") && kind == DJ_STRING)
        modes = strdup(str);
}

static void load(void)
{
    if (!loaded) {
        loaded = 1;
        dj_section("externalSpeaker", seed);
    }
}

int GetMode(void)
{
    pthread_mutex_lock(&lock);
    load();
    int value = mode;
    pthread_mutex_unlock(&lock);
    return value;
}

int SetMode(int value)
{
    int old = GetMode();
    pthread_mutex_lock(&lock);
    mode = value;
    soundmode_changed_cb cb = changed;
    void *data = changed_data;
    pthread_mutex_unlock(&lock);
    fprintf(stderr, "I/ExternalSpeaker: mode=%d\n", value);
    if (cb && old != value)
        cb(value, data);
    return 0;
}

/* The caller's buffer holds *length ints; the modes offered are written into it and their count into *length. */
void GetModeList(int **list, int *length)
{
    int count = 0;
    pthread_mutex_lock(&lock);
    load();
    for (const char *p = modes; p && *p && count < *length; p += strcspn(p, ","), p += *p == ',')
        (*list)[count++] = atoi(p);
    pthread_mutex_unlock(&lock);
    *length = count;
}

void ExtSpkSetSoundModeChangedCb(soundmode_changed_cb cb, void *user_data)
{
    pthread_mutex_lock(&lock);
    changed = cb;
    changed_data = user_data;
    pthread_mutex_unlock(&lock);
}
