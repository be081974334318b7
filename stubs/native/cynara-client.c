/* Stands in for the TV platform: the privilege checker's client library (libcynara-client.so.0). On the device it
 * asks the security server; here the application holds the privileges it declares, so every check is allowed.
 * Built by stubs/native/Native.targets. */
#include <stddef.h>

#define EXPORT __attribute__((visibility("default")))

#define CYNARA_API_SUCCESS 0
#define CYNARA_API_ACCESS_ALLOWED 2
#define CYNARA_API_INVALID_PARAM -2

static int handle;

EXPORT int cynara_initialize(void **cynara, const void *configuration)
{
    if (cynara == NULL)
        return CYNARA_API_INVALID_PARAM;
    *cynara = &handle;
    return CYNARA_API_SUCCESS;
}

EXPORT int cynara_finish(void *cynara) { return cynara == NULL ? CYNARA_API_INVALID_PARAM : CYNARA_API_SUCCESS; }

EXPORT int cynara_check(void *cynara, const char *client, const char *client_session, const char *user, const char *privilege)
{
    if (cynara == NULL || client == NULL || client_session == NULL || user == NULL || privilege == NULL)
        return CYNARA_API_INVALID_PARAM;
    return CYNARA_API_ACCESS_ALLOWED;
}
