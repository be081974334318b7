/* Stands in for the TV platform: the device state of device.json (the file TV_DEVICE_JSON names, else device.json beside
   this library, which is beside the program), read by the native stand-ins. Only flat sections are read: each member of
   a section object is handed over with its kind and value. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { DJ_STRING, DJ_NUMBER, DJ_BOOL, DJ_OTHER };

typedef void (*dj_member_cb)(const char *name, int kind, const char *str, double num);

static char *dj_read_file(void)
{
    char buf[4096];
    const char *path = getenv("TV_DEVICE_JSON");
    if (!path || !*path) {
        Dl_info info;
        if (!dladdr((void *)dj_read_file, &info) || !info.dli_fname)
            return NULL;
        snprintf(buf, sizeof buf - 16, "%s", info.dli_fname);
        char *slash = strrchr(buf, '/');
        if (slash)
            slash[1] = 0;
        else
            buf[0] = 0;
        strcat(buf, "device.json");
        path = buf;
    }
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc(size + 1);
    size_t got = fread(text, 1, size, f);
    text[got] = 0;
    fclose(f);
    return text;
}

static const char *dj_ws(const char *p)
{
    while (*p && isspace((unsigned char)*p))
        p++;
    return p;
}

/* p at the opening quote; the unescaped text goes to *out (malloc'd) when out is given. */
static const char *dj_string(const char *p, char **out)
{
    size_t cap = strlen(p) + 1, n = 0;
    char *s = out ? malloc(cap) : NULL;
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
            case 'u': {
                unsigned int u = 0;
                sscanf(p + 1, "%4x", &u);
                p += 4;
                if (s) {
                    if (u < 0x80) s[n++] = (char)u;
                    else if (u < 0x800) { s[n++] = (char)(0xC0 | (u >> 6)); s[n++] = (char)(0x80 | (u & 0x3F)); }
                    else { s[n++] = (char)(0xE0 | (u >> 12)); s[n++] = (char)(0x80 | ((u >> 6) & 0x3F)); s[n++] = (char)(0x80 | (u & 0x3F)); }
                }
                continue;
            }
            default: c = *p; break;
            }
        }
        if (s)
            s[n++] = c;
    }
    if (s) {
        s[n] = 0;
        *out = s;
    }
    return *p ? p + 1 : p;
}

/* Reads one value; scalars are handed back, objects and arrays skipped (kind DJ_OTHER). */
static const char *dj_value(const char *p, int *kind, char **str, double *num)
{
    p = dj_ws(p);
    *kind = DJ_OTHER;
    if (*p == '"') {
        *kind = DJ_STRING;
        return dj_string(p, str);
    }
    if (*p == '{' || *p == '[') {
        int depth = 0;
        while (*p) {
            if (*p == '"') { p = dj_string(p, NULL); continue; }
            if (*p == '{' || *p == '[') depth++;
            if (*p == '}' || *p == ']') { depth--; if (depth == 0) return p + 1; }
            p++;
        }
        return p;
    }
    if (!strncmp(p, "true", 4)) { *kind = DJ_BOOL; *num = 1; return p + 4; }
    if (!strncmp(p, "false", 5)) { *kind = DJ_BOOL; *num = 0; return p + 5; }
    if (!strncmp(p, "null", 4)) return p + 4;
    char *end;
    *num = strtod(p, &end);
    if (end != p)
        *kind = DJ_NUMBER;
    return end > p ? end : p + 1;
}

/* Hands every member of the top-level object's member `section` to cb. */
static void dj_section(const char *section, dj_member_cb cb)
{
    char *text = dj_read_file();
    if (!text)
        return;
    const char *p = dj_ws(text);
    if (*p == '{')
        p++;
    while (*(p = dj_ws(p)) == '"') {
        char *name;
        p = dj_ws(dj_string(p, &name));
        if (*p == ':')
            p = dj_ws(p + 1);
        if (!strcmp(name, section) && *p == '{') {
            p++;
            while (*(p = dj_ws(p)) == '"') {
                char *key, *str = NULL;
                int kind;
                double num = 0;
                p = dj_ws(dj_string(p, &key));
                if (*p == ':')
                    p++;
                p = dj_ws(dj_value(p, &kind, &str, &num));
                cb(key, kind, str, num);
                free(key);
                free(str);
                if (*p == ',')
                    p++;
            }
            free(name);
            break;
        }
        int kind;
        char *str = NULL;
        double num;
        p = dj_ws(dj_value(p, &kind, &str, &num));
        free(str);
        free(name);
        if (*p == ',')
            p++;
    }
    free(text);
}

/* The raw JSON text of member `key` of the object at text (a malloc'd copy), or NULL. */
static char *dj_member_raw(const char *text, const char *key)
{
    const char *p = dj_ws(text);
    if (*p != '{')
        return NULL;
    p++;
    while (*(p = dj_ws(p)) == '"') {
        char *name;
        p = dj_ws(dj_string(p, &name));
        if (*p == ':')
            p = dj_ws(p + 1);
        int kind;
        char *str = NULL;
        double num;
        const char *end = dj_value(p, &kind, &str, &num);
        free(str);
        int found = !strcmp(name, key);
        free(name);
        if (found)
            return strndup(p, end - p);
        p = dj_ws(end);
        if (*p == ',')
            p++;
    }
    return NULL;
}

/* The raw JSON text of the top-level member `key` of device.json, or NULL. */
static char *dj_raw(const char *key)
{
    char *text = dj_read_file();
    char *raw = text ? dj_member_raw(text, key) : NULL;
    free(text);
    return raw;
}
