/* Stands in for the TV platform: the content service's preview database (libcontent-db-api.so.0), where apps keep
   the sections and tiles they preview on the home screen. No app has stored a preview here, so a package's
   metadata is absent (NULL), and releasing a result frees it. */
#include <stdlib.h>

#define EXPORT __attribute__((visibility("default")))

EXPORT char *get_preview_metadata(const char *package_name) { (void)package_name; return NULL; }

EXPORT int finalize_json_bytes(void *json) { free(json); return 1; }
