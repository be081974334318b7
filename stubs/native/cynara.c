/* Stands in for the TV platform: the Cynara privilege client (libcynara-client.so.0). The app holds the
   privileges it asks for, so every check answers allowed (2), as on a device that granted them. */
#include <stdlib.h>

#define CYNARA_API_SUCCESS 0
#define CYNARA_API_ACCESS_ALLOWED 2
#define CYNARA_API_INVALID_PARAM -4

int cynara_initialize(void **cynara, const void *configuration)
{
    (void)configuration;
    if (!cynara)
        return CYNARA_API_INVALID_PARAM;
    *cynara = malloc(1);
    return CYNARA_API_SUCCESS;
}

int cynara_finish(void *cynara)
{
    free(cynara);
    return CYNARA_API_SUCCESS;
}

int cynara_check(void *cynara, const char *client, const char *client_session, const char *user, const char *privilege)
{
    (void)client; (void)client_session; (void)user;
    if (!cynara || !privilege)
        return CYNARA_API_INVALID_PARAM;
    return CYNARA_API_ACCESS_ALLOWED;
}
