/* Stands in for the TV platform: the settings service (libsettings-api.so) that tells which settings menus are
   visible and enabled. The service is ready; a menu is visible and enabled unless device.json "settingsMenu" gives its
   id false (as { "caption": false }). */
#include "devicejson.h"
#include <pthread.h>

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static const char *wanted;
static int found, value;

static void match(const char *name, int kind, const char *str, double num)
{
    if (wanted && !strcmp(name, wanted) && kind == DJ_BOOL) {
        found = 1;
        value = (int)num;
    }
}

static int menu_on(const char *menu_id)
{
    pthread_mutex_lock(&lock);
    wanted = menu_id;
    found = 0;
    dj_section("settingsMenu", match);
    wanted = NULL;
    int on = found ? value : 1;
    pthread_mutex_unlock(&lock);
    return on;
}

int CSharpFlagServiceReady(void) { return 1; }

int CSharpGetItemVisible(const char *menu_id, int *visible)
{
    *visible = menu_on(menu_id);
    return 1;
}

int CSharpGetItemPathEnable(const char *menu_id, int *enable)
{
    *enable = menu_on(menu_id);
    return 1;
}

/* Menus an app disables while it is in front (the search greys out picture and setup menus): the service only
   records them here; the disable and its removal are logged. */
void CSharpDisableItemsByList(const char **menu_ids, int count, const char *app_name)
{
    for (int i = 0; i < count; i++)
        fprintf(stderr, "I/Settings: disable %s by %s\n", menu_ids[i], app_name);
}

void CSharpRemoveDisabledItemsByAppname(const char *app_name)
{
    fprintf(stderr, "I/Settings: enable the items %s disabled\n", app_name);
}
