/* Stands in for the TV platform: the TV player's native library (libcapi-media-player.so.0) that 073's player
 * (Tizen.TV.Multimedia.Player) calls as it prepares: the TV callbacks (missed plug-in, subtitle extension, other
 * events) are taken; the player decodes nothing, so none of them is ever called. Every call succeeds (0, no error).
 * Built by stubs/native/Native.targets. */
#define EXPORT __attribute__((visibility("default")))

EXPORT int player_set_missed_plugin_info_cb(void *player, void *callback, void *user_data) { (void)player, (void)callback, (void)user_data; return 0; }

EXPORT int player_unset_subtitle_updated_cb(void *player) { (void)player; return 0; }

EXPORT int player_set_subtitle_updated_cb_ex(void *player, void *callback, void *user_data) { (void)player, (void)callback, (void)user_data; return 0; }

EXPORT int player_set_other_event_cb(void *player, void *callback, void *user_data) { (void)player, (void)callback, (void)user_data; return 0; }
