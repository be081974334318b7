/* Stands in for the TV platform: the TV extension library of the UI toolkit (libdali-extension-tv.so.0, and its
 * Vulkan twin libdali-extension-tv-vk.so.0 when built with -DDALI_EXTENSION_VK), with the functions that a TV UI
 * application's start and its key grabs call. It answers as the device plainly does: success, an empty key list
 * kept in memory, the one window of the process. Built by stubs/native/Native.targets. */
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef int (*object_dump_cb)(const char *data);

static int window_initialized;
static int key_router_initialized;
static int ignore_all_keys;
static object_dump_cb object_dump;

/* The key list being built (ResetKeyList, AddKey ...) and the keys grabbed (SetKeyList/UnSetKeyList). */
#define MAX_KEYS 256
struct key { char name[64]; int mode; };
static struct key building[MAX_KEYS];
static int building_count;
static struct key grabbed[MAX_KEYS];
static int grabbed_count;

/* Locale and object dump */

EXPORT int Csharp_DaliExt_RegisterChinaLanguageLocale(void) { return 1; }

EXPORT int Csharp_DaliExt_RegisterNuiObjectdump(object_dump_cb func)
{
    object_dump = func;
    return 1;
}

/* Window utility */

EXPORT int Csharp_DaliExt_InitializeDaliWindowUtility(void *dali_window)
{
    if (dali_window == NULL)
        return 1; /* InvalidWindow */
    window_initialized = 1;
    return 0;     /* Success */
}

EXPORT int Csharp_DaliExt_InitializeEcoreWindowUtility(void *ecore_window)
{
    if (ecore_window == NULL)
        return 1;
    window_initialized = 1;
    return 0;
}

/* The process has one window; its surface is the first. */
EXPORT int Csharp_DaliExt_GetWlWindowSurfaceID(void *window) { return window == NULL ? 0 : 1; }

/* Key router */

EXPORT int Csharp_DaliExt_KeyRouterInitialize(void)
{
    key_router_initialized = 1;
    return 1;
}

EXPORT void Csharp_DaliExt_KeyRouterFinalize(void)
{
    key_router_initialized = 0;
    building_count = grabbed_count = 0;
}

EXPORT void Csharp_DaliExt_KeyRouterResetKeyList(void) { building_count = 0; }

EXPORT int Csharp_DaliExt_KeyRouterAddKey(const char *keyname, int mode)
{
    if (!key_router_initialized || keyname == NULL || keyname[0] == '\0' || building_count >= MAX_KEYS)
        return 0;
    strncpy(building[building_count].name, keyname, sizeof(building[0].name) - 1);
    building[building_count].name[sizeof(building[0].name) - 1] = '\0';
    building[building_count].mode = mode;
    building_count++;
    return 1;
}

EXPORT int Csharp_DaliExt_KeyRouterAddAllKey(int mode)
{
    return key_router_initialized ? Csharp_DaliExt_KeyRouterAddKey("*", mode) : 0;
}

EXPORT int Csharp_DaliExt_KeyRouterRemoveKey(const char *keyname, int mode)
{
    for (int i = 0; i < building_count; i++)
        if (strcmp(building[i].name, keyname) == 0 && building[i].mode == mode)
        {
            building[i] = building[--building_count];
            return 1;
        }
    return 0;
}

static int find_grabbed(const struct key *k)
{
    for (int i = 0; i < grabbed_count; i++)
        if (strcmp(grabbed[i].name, k->name) == 0 && grabbed[i].mode == k->mode)
            return i;
    return -1;
}

EXPORT int Csharp_DaliExt_KeyRouterSetKeyList(void)
{
    if (!key_router_initialized)
        return 0;
    for (int i = 0; i < building_count; i++)
        if (find_grabbed(&building[i]) < 0 && grabbed_count < MAX_KEYS)
            grabbed[grabbed_count++] = building[i];
    return 1;
}

EXPORT int Csharp_DaliExt_KeyRouterUnSetKeyList(void)
{
    if (!key_router_initialized)
        return 0;
    for (int i = 0; i < building_count; i++)
    {
        int at = find_grabbed(&building[i]);
        if (at >= 0)
            grabbed[at] = grabbed[--grabbed_count];
    }
    return 1;
}

EXPORT int Csharp_DaliExt_KeyRouterRegisterIgnoreAllKey(void)
{
    if (!key_router_initialized)
        return 0;
    ignore_all_keys = 1;
    return 1;
}

EXPORT int Csharp_DaliExt_KeyRouterUnRegisterIgnoreAllKey(void)
{
    if (!key_router_initialized)
        return 0;
    ignore_all_keys = 0;
    return 1;
}

EXPORT int Csharp_DaliExt_KeyRouterSetInputConfig(int config_mode, void *data) { return key_router_initialized; }

EXPORT int Csharp_DaliExt_KeyRouterUnSetInputConfig(int config_mode) { return key_router_initialized; }

/* Key combinations */

typedef void (*key_combination_cb)(int combination);

EXPORT int Csharp_DaliExt_KeyCombinationInitialize(void) { return 1; }

EXPORT void Csharp_DaliExt_KeyCombinationFinalize(void) { }

EXPORT int Csharp_DaliExt_KeyCombinationAddHandler(int combination, key_combination_cb callback) { return callback != NULL; }

EXPORT int Csharp_DaliExt_KeyCombinationRemoveHandler(int combination, key_combination_cb callback) { return callback != NULL; }

/* Compressed textures: the device answers a property map describing the texture's visual. The stand-in toolkit
   keeps its property maps in managed memory, so the handle answered is that of an empty map (the view then
   shows no image); NULL for no path. */

static char compressed_texture_map;

EXPORT void *Csharp_DaliExt_CreateCompressedTextureEffect(const char *path)
{
    return path == NULL ? NULL : &compressed_texture_map;
}

/* Profiling annotations (a program marks its start on a channel of the device's profiler): no profiler runs here,
   the mark is taken and dropped. */

EXPORT int Csharp_DaliExt_AnnotateChannelColor(unsigned int channel, unsigned int color, const char *tag) { return 1; }

EXPORT void Csharp_DaliExt_AnnotateChannelEnd(unsigned int channel) { }

/* The image colour picker (079's ImageColorPicker): the renderer decodes no image here, so no colour is picked. */
EXPORT void *Csharp_DaliExt_GetColorpickValue(const char *image_path)
{
    return NULL;
}

/* The vector (Lottie) animation view (079's VectorAnimationView, the setting tiles' icons): the view is a native
   object of the toolkit; here it keeps what it is told (frames, repeat, the connected callbacks) and draws nothing.
   No frame is rendered, so neither the finished nor the frame signal is ever emitted. */
struct vector_view { int playing, frame, min_frame, max_frame, repeat_mode, repeat_count; void *finished; void *frame_cb; };

EXPORT void *CSharp_DaliExt_VectorAnimationView_New(void) { return calloc(1, sizeof(struct vector_view)); }
EXPORT void CSharp_DaliExt_delete_VectorAnimationView(struct vector_view *v) { free(v); }
EXPORT void *CSharp_DaliExt_VectorAnimationView_UpCast(void *v) { return v; }
EXPORT void *CSharp_DaliExt_VectorAnimationView_DownCast(void *v) { return v; }
EXPORT void CSharp_DaliExt_VectorAnimationView_Play(struct vector_view *v) { if (v) v->playing = 1; }
EXPORT void CSharp_DaliExt_VectorAnimationView_Pause(struct vector_view *v) { if (v) v->playing = 0; }
EXPORT void CSharp_DaliExt_VectorAnimationView_Stop(struct vector_view *v, int end_action) { if (v) v->playing = 0; }
EXPORT void CSharp_DaliExt_VectorAnimationView_SetFrame(struct vector_view *v, int frame) { if (v) v->frame = frame; }
EXPORT void CSharp_DaliExt_VectorAnimationView_SetMinAndMaxFrame(struct vector_view *v, int min_frame, int max_frame)
{
    if (v) { v->min_frame = min_frame; v->max_frame = max_frame; }
}
EXPORT void CSharp_DaliExt_VectorAnimationView_SetRepeatMode(struct vector_view *v, int mode) { if (v) v->repeat_mode = mode; }
EXPORT void CSharp_DaliExt_VectorAnimationView_SetRepeatCount(struct vector_view *v, int count) { if (v) v->repeat_count = count; }
EXPORT void CSharp_DaliExt_VectorAnimationView_FinishFile(struct vector_view *v) { if (v) v->playing = 0; }
EXPORT void *CSharp_DaliExt_VectorAnimationView_SetVGDataHandle(struct vector_view *v, void *data) { return v; }
EXPORT void *CSharp_DaliExt_VectorAnimationView_SetOriginalSize(struct vector_view *v, int width, int height) { return v; }
EXPORT void *CSharp_DaliExt_VectorAnimationView_VgCompleteSignal(struct vector_view *v) { return v ? (void *)&v->finished : NULL; }
EXPORT void CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Connect(void **signal, void *func) { if (signal) *signal = func; }
EXPORT void CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Disconnect(void **signal, void *func)
{
    if (signal && *signal == func) *signal = NULL;
}
EXPORT void *CSharp_DaliExt_VectorAnimationView_VgFrameSignal(struct vector_view *v) { return v ? (void *)&v->frame_cb : NULL; }
EXPORT void CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Connect(struct vector_view *v, void **signal, void *func)
{
    if (signal) *signal = func;
}
EXPORT void CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Disconnect(struct vector_view *v, void **signal, void *func)
{
    if (signal && *signal == func) *signal = NULL;
}
