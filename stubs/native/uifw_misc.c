/* Stands in for the TV platform: the video colour picker of the UI framework's misc library (uifw_misc.so.0).
   A subscription is taken and given back; no video plays here, so no colour is ever picked and the callback
   is never called. */
#include <pthread.h>

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int next_id = 1;

int ua_videocolorpick_subscribe(void *info)
{
    int id;
    if (info == 0)
        return -1;
    pthread_mutex_lock(&lock);
    id = next_id++;
    pthread_mutex_unlock(&lock);
    return id;
}

int ua_videocolorpick_unsubscribe(int id)
{
    return id > 0 ? 0 : -1;
}
