/* Stands in for the TV platform: the home data-control service's terms library (libcapi-homedatacontrol-service.so,
   069's Terms). A disclaimer item's agreement is device.json's "disclaimer" member of that name (1 agreed, absent 0),
   or what the program set since; the service is available. */
#include "devicejson.h"

#define MAX_SET 32
static char *set_ids[MAX_SET];
static int set_values[MAX_SET];
static int set_count;

void CSharpGetInstance(void) {}
void CSharpDestroy(void) {}
int CSharpIsServiceAvailable(void) { return 1; }

int CSharpGetDisclaimerItemAgreement(const char *item_id, int *isagreed)
{
    if (!item_id || !isagreed)
        return -1;
    for (int i = 0; i < set_count; i++)
        if (strcmp(set_ids[i], item_id) == 0) {
            *isagreed = set_values[i];
            return 0;
        }
    char *section = dj_raw("disclaimer");
    char *value = section ? dj_member_raw(section, item_id) : NULL;
    *isagreed = value ? atoi(value) : 0;
    free(value);
    free(section);
    return 0;
}

int CSharpSetDisclaimerItemAgreement(const char *item_id, int isagreed, const char *model_name)
{
    (void)model_name;
    if (!item_id)
        return -1;
    for (int i = 0; i < set_count; i++)
        if (strcmp(set_ids[i], item_id) == 0) {
            set_values[i] = isagreed;
            return 0;
        }
    if (set_count == MAX_SET)
        return -1;
    set_ids[set_count] = strdup(item_id);
    set_values[set_count++] = isagreed;
    return 0;
}
