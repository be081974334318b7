/* Stands in for the TV platform: the native stand-ins' reader of the device state (device.json, beside the
   program or where TV_DEVICE_JSON points). It reads one top-level section, an object of plain values. */
#ifndef DEVICE_JSON_H
#define DEVICE_JSON_H

#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum dj_type { DJ_STRING, DJ_NUMBER, DJ_BOOL, DJ_OTHER };

struct dj_entry {
    char *key;
    enum dj_type type;
    char *text; /* the string, or the number or true/false as written */
    struct dj_entry *next;
};

static char *dj_read_file(void)
{
    char path[4096];
    const char *env = getenv("TV_DEVICE_JSON");
    if (env && *env) {
        snprintf(path, sizeof path, "%s", env);
    } else {
        Dl_info info;
        if (!dladdr((void *)dj_read_file, &info) || !info.dli_fname)
            return NULL;
        char self[4096];
        snprintf(self, sizeof self, "%s", info.dli_fname);
        snprintf(path, sizeof path, "%s/device.json", dirname(self));
    }
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc(n + 1);
    if (text && fread(text, 1, n, f) != (size_t)n) {
        free(text);
        text = NULL;
    }
    if (text)
        text[n] = 0;
    fclose(f);
    return text;
}

static const char *dj_ws(const char *p)
{
    while (*p == ' ' || *p == '\t' || *p == '\n' || *p == '\r')
        p++;
    return p;
}

/* Reads a JSON string at p (at its opening quote) into a new buffer; returns the position after it. */
static const char *dj_string(const char *p, char **out)
{
    size_t cap = 16, n = 0;
    char *buf = malloc(cap);
    for (p++; *p && *p != '"'; p++) {
        char c = *p;
        if (c == '\\' && p[1]) {
            p++;
            switch (*p) {
            case 'n': c = '\n'; break;
            case 't': c = '\t'; break;
            case 'r': c = '\r'; break;
            case 'b': c = '\b'; break;
            case 'f': c = '\f'; break;
            case 'u': c = '?'; p += (p[1] && p[2] && p[3] && p[4]) ? 4 : 0; break;
            default: c = *p; break;
            }
        }
        if (n + 2 > cap)
            buf = realloc(buf, cap *= 2);
        buf[n++] = c;
    }
    buf[n] = 0;
    *out = buf;
    return *p ? p + 1 : p;
}

/* Skips any JSON value at p; returns the position after it. */
static const char *dj_skip(const char *p)
{
    int depth = 0;
    do {
        p = dj_ws(p);
        if (*p == '"') {
            char *s;
            p = dj_string(p, &s);
            free(s);
            continue;
        }
        if (*p == '{' || *p == '[')
            depth++;
        else if (*p == '}' || *p == ']')
            depth--;
        else if (depth == 0) {
            while (*p && *p != ',' && *p != '}' && *p != ']')
                p++;
            return p;
        }
        if (*p)
            p++;
    } while (*p && depth > 0);
    return p;
}

/* The entries of the top-level object member named section, in file order; NULL when absent. */
static struct dj_entry *dj_section(const char *section)
{
    char *text = dj_read_file();
    if (!text)
        return NULL;
    struct dj_entry *head = NULL, **tail = &head;
    const char *p = dj_ws(text);
    if (*p != '{')
        goto done;
    p++;
    for (;;) {
        p = dj_ws(p);
        if (*p != '"')
            break;
        char *name;
        p = dj_ws(dj_string(p, &name));
        if (*p == ':')
            p = dj_ws(p + 1);
        if (strcmp(name, section) == 0 && *p == '{') {
            p++;
            for (;;) {
                p = dj_ws(p);
                if (*p != '"')
                    break;
                struct dj_entry *e = calloc(1, sizeof *e);
                p = dj_ws(dj_string(p, &e->key));
                if (*p == ':')
                    p = dj_ws(p + 1);
                if (*p == '"') {
                    e->type = DJ_STRING;
                    p = dj_string(p, &e->text);
                } else {
                    const char *end = dj_skip(p);
                    e->text = strndup(p, end - p);
                    while (*e->text && strchr(" \t\r\n", e->text[strlen(e->text) - 1]))
                        e->text[strlen(e->text) - 1] = 0;
                    e->type = (*p == 't' || *p == 'f') ? DJ_BOOL : (*p == '-' || (*p >= '0' && *p <= '9')) ? DJ_NUMBER : DJ_OTHER;
                    p = end;
                }
                *tail = e;
                tail = &e->next;
                p = dj_ws(p);
                if (*p == ',')
                    p++;
            }
            free(name);
            break;
        }
        free(name);
        p = dj_ws(dj_skip(p));
        if (*p != ',')
            break;
        p++;
    }
done:
    free(text);
    return head;
}

static struct dj_entry *dj_find(struct dj_entry *list, const char *key)
{
    for (; list; list = list->next)
        if (strcmp(list->key, key) == 0)
            return list;
    return NULL;
}

#endif
