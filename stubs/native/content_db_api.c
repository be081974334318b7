/* Stands in for the TV platform: the content service's preview database (libcontent-db-api.so.0), where apps keep
   the sections and tiles they preview on the home screen. A package's metadata is what the program stored for it in
   this run (set_preview_metadata), else its member of device.json's "previews" (the rows the app stored on the
   device), else absent (NULL); releasing a result frees it. */
#include "devicejson.h"
#include <pthread.h>

struct stored {
    char *package, *json;
    struct stored *next;
};
static struct stored *stored;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

char *get_preview_metadata(const char *package_name)
{
    char *json = NULL;
    pthread_mutex_lock(&lock);
    for (struct stored *s = stored; s && !json; s = s->next)
        if (!strcmp(s->package, package_name))
            json = strdup(s->json);
    pthread_mutex_unlock(&lock);
    if (json)
        return json;
    char *all = dj_raw("previews");
    json = all ? dj_member_raw(all, package_name) : NULL;
    free(all);
    return json;
}

int set_preview_metadata(const char *json, const char *package_name)
{
    pthread_mutex_lock(&lock);
    struct stored *s = stored;
    while (s && strcmp(s->package, package_name))
        s = s->next;
    if (!s) {
        s = calloc(1, sizeof *s);
        s->package = strdup(package_name);
        s->next = stored;
        stored = s;
    }
    free(s->json);
    s->json = strdup(json);
    pthread_mutex_unlock(&lock);
    return 1;
}

int finalize_json_bytes(void *json) { free(json); return 1; }
