/* Stands in for the TV platform: the sound feedback library (libfeedback.so.0) that plays the key sounds. The
 * device plays the pattern; here every call succeeds and nothing sounds. Built by stubs/native/Native.targets. */
#define EXPORT __attribute__((visibility("default")))

static int initialized;

EXPORT int feedback_initialize(void) { initialized = 1; return 0; }

EXPORT int feedback_deinitialize(void) { initialized = 0; return 0; }

EXPORT int feedback_play(int pattern) { (void)pattern; return initialized ? 0 : -1; }

EXPORT int feedback_stop(void) { return 0; }
