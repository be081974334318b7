/* Stands in for the TV platform: the picture and sound settings service (libavoc.so). Its modes start with the values of
   device.json "avoc" ("pictureMode", "gameMode", "soundMode", "seniorMode", "hdr", "gameBoost", "aiIllumination",
   "aiAudioSceneBased", "colorToneMode", "audioFormat"; 0 when absent) and keep what the program sets; a set is logged to standard error as
   "I/Avoc: set NAME=VALUE". A picture mode is offered when "pictureModes" (a comma list of mode numbers) names it; every
   other mode, colour tone and audio format is offered. Callbacks are registered and given back; nothing changes a
   mode behind the program, so none is called. */
#include "devicejson.h"
#include <pthread.h>

enum { PICTURE, GAME, SOUND, SENIOR, HDR, GAME_BOOST, AI_ILLUMINATION, AI_AUDIO_SCENE_BASED, COLOR_TONE, AUDIO_FORMAT, COUNT };
static const char *names[COUNT] = { "pictureMode", "gameMode", "soundMode", "seniorMode", "hdr", "gameBoost", "aiIllumination",
                                    "aiAudioSceneBased", "colorToneMode", "audioFormat" };
static int values[COUNT];
static char *offered;
static int loaded;
static long next_id;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void seed(const char *name, int kind, const char *str, double num)
{
    for (int i = 0; i < COUNT; i++)
        if (!strcmp(name, names[i]) && kind == DJ_NUMBER)
            values[i] = (int)num;
    if (!strcmp(name, "pictureModes") && kind == DJ_STRING)
        offered = strdup(str);
}

static int get(int which)
{
    pthread_mutex_lock(&lock);
    if (!loaded) {
        loaded = 1;
        dj_section("avoc", seed);
    }
    int value = values[which];
    pthread_mutex_unlock(&lock);
    return value;
}

static int set(int which, int value)
{
    get(which);
    pthread_mutex_lock(&lock);
    values[which] = value;
    pthread_mutex_unlock(&lock);
    fprintf(stderr, "I/Avoc: set %s=%d\n", names[which], value);
    return 0;
}

long avoc_register_callback_id(const char *signal, void *callback, void *user_data)
{
    pthread_mutex_lock(&lock);
    long id = ++next_id;
    pthread_mutex_unlock(&lock);
    return id;
}

void avoc_unregister_callback_id(long id) { }

int avoc_check_picture_mode_by_mode(int window, int mode)
{
    get(PICTURE);
    char buf[16];
    snprintf(buf, sizeof buf, "%d", mode);
    for (const char *p = offered; p && *p; p = strchr(p, ',') ? strchr(p, ',') + 1 : "") {
        size_t n = strcspn(p, ",");
        if (n == strlen(buf) && !strncmp(p, buf, n))
            return 0;
    }
    return 1;
}

int avoc_check_picture_mode(int window) { return 0; }
int avoc_check_senior_mode(void) { return 0; }
int avoc_check_game_mode(int window) { return 0; }
int avoc_check_sound_mode(void) { return 0; }
int avoc_check_sound_mode_by_mode(int mode) { return 1; } /* 1: offered, as both sound mode tiles read it */
int avoc_check_color_tone_mode(int window, int mode) { return 0; }
int avoc_check_audio_format(int format) { return 0; }

int avoc_get_picture_mode(int window, int *mode, int save_type) { *mode = get(PICTURE); return 0; }
int avoc_set_picture_mode(int window, int mode, int save_type) { return set(PICTURE, mode); }
int avoc_get_game_mode(int window, int save_type, int *mode) { *mode = get(GAME); return 0; }
int avoc_set_game_mode(int window, int save_type, int mode) { return set(GAME, mode); }
int avoc_get_sound_mode(int *mode, int save_type) { *mode = get(SOUND); return 0; }
int avoc_set_sound_mode(int mode, int save_type) { return set(SOUND, mode); }
int avoc_get_senior_mode(int *on_off) { *on_off = get(SENIOR); return 0; }
int avoc_set_senior_mode(int on_off) { return set(SENIOR, on_off); }
int avoc_get_hdr_status(int *on_off) { *on_off = get(HDR); return 0; }
int avoc_get_game_boost(int *on_off) { *on_off = get(GAME_BOOST); return 0; }
int avoc_get_ai_illumination(int *on_off) { *on_off = get(AI_ILLUMINATION); return 0; }
int avoc_get_ai_audio_scene_based(int *on_off) { *on_off = get(AI_AUDIO_SCENE_BASED); return 0; }
int avoc_get_color_tone_mode(int window, int *mode, int save_type) { *mode = get(COLOR_TONE); return 0; }
int avoc_get_audio_format(int *format) { *format = get(AUDIO_FORMAT); return 0; }
