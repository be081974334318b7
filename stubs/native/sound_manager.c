/* Stands in for the TV platform: the TV sound manager (libcapi-media-sound-manager-tv.so.0), its speaker selection
   (the output route: 0 the TV speaker, 1 an external speaker, …) and master mute. The route starts at device.json
   "sound" "speaker" (0 when absent) and keeps what the program sets; a set is logged to standard error as
   "I/SoundManager: speaker=ROUTE" and told to the registered speaker-changed callback at once. */
#include "devicejson.h"
#include <pthread.h>

typedef void (*speaker_changed_cb)(int route, void *user_data);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int loaded, speaker, mute;
static speaker_changed_cb changed;
static void *changed_data;

static void seed(const char *name, int kind, const char *str, double num)
{
    if (!strcmp(name, "speaker") && kind == DJ_NUMBER)
        speaker = (int)num;
}

int sound_manager_get_speaker_selection(int *route)
{
    pthread_mutex_lock(&lock);
    if (!loaded) {
        loaded = 1;
        dj_section("sound", seed);
    }
    *route = speaker;
    pthread_mutex_unlock(&lock);
    return 0;
}

int sound_manager_set_speaker_selection(int route)
{
    int old;
    sound_manager_get_speaker_selection(&old);
    pthread_mutex_lock(&lock);
    speaker = route;
    speaker_changed_cb cb = changed;
    void *data = changed_data;
    pthread_mutex_unlock(&lock);
    fprintf(stderr, "I/SoundManager: speaker=%d\n", route);
    if (cb && old != route)
        cb(route, data);
    return 0;
}

int sound_manager_set_speaker_changed_cb(speaker_changed_cb cb, void *user_data)
{
    pthread_mutex_lock(&lock);
    changed = cb;
    changed_data = user_data;
    pthread_mutex_unlock(&lock);
    return 0;
}

int sound_manager_unset_speaker_changed_cb(speaker_changed_cb cb)
{
    pthread_mutex_lock(&lock);
    if (changed == cb)
        changed = NULL;
    pthread_mutex_unlock(&lock);
    return 0;
}

int sound_manager_set_master_mute(int on_off)
{
    mute = on_off;
    return 0;
}
