/* Stands in for the TV platform: the library through which an app talks to the voice assistant's service
 * (libbixby-ipc.so.0, 106's Interop.Bixby). No assistant runs here: initialize connects at once, the app's outgoing
 * commands are written to standard error ("I/BixbyService: [ES->EM] ..."), and an incoming command (a path rule's
 * state, ...) is what the service sends: the host's "bixby COMMAND CONTENT" hands it to standin_bixby_incoming on the
 * program's main loop, which passes it to the callback the app set, as the service's IPC does. Built by
 * stubs/native/Native.targets. */
#include <stdio.h>

#define EXPORT __attribute__((visibility("default")))

typedef int (*incoming_cb)(const char *version, const char *command, const char *request_id, const char *content, void *user_data);

static int connected;
static incoming_cb on_incoming;
static void *incoming_data;

EXPORT int bixby_ipc_initialize(void) { connected = 1; return 1; }

EXPORT void bixby_ipc_deinitialize(void) { connected = 0; on_incoming = NULL; }

EXPORT void bixby_ipc_set_incoming_command_cb(incoming_cb cb, void *user_data)
{
    on_incoming = cb;
    incoming_data = user_data;
}

EXPORT int bixby_ipc_send_outgoing_command(const char *command)
{
    if (!connected)
        return 0;
    fprintf(stderr, "I/BixbyService: [ES->EM] %s\n", command ? command : "");
    return 1;
}

/* The service sends a command to the app: -1 when no app is connected with a callback, else the callback's answer. */
EXPORT int standin_bixby_incoming(const char *version, const char *command, const char *request_id, const char *content)
{
    fprintf(stderr, "I/BixbyService: [EM->ES] %s %s\n", command, content);
    if (!connected || !on_incoming)
        return -1;
    return on_incoming(version, command, request_id, content, incoming_data);
}
