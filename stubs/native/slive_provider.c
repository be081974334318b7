/* Stands in for the TV platform: the live provider of operator (MSO) channels and TV Plus (libslive-provider.so.0.1).
   This TV has no operator set up and no TV Plus service: every call answers no result (the caller's empty list or
   "not set"), no event is ever raised. The calls are written to standard error. */
#include <stdio.h>

static void (*callback)(int event, int p1, int p2, int p3);

void RegisterSliveCallBack(void (*cb)(int, int, int, int)) { callback = cb; }
int SubscribeSliveEvent(int event) { (void)event; return 0; }
int UnSubsribeSliveEvent(int event) { (void)event; return 0; }
void DisposeCallResult(void *result) { (void)result; }

void *Call(const char *function, const char *input)
{
    fprintf(stderr, "I/SliveProvider: %s %s (no operator: no result)\n", function, input);
    return NULL;
}
