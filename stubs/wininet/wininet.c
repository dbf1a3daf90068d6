/* Stand-in for the Windows wininet.dll cookie calls that Updater imports: cookies are kept per URL
   in one text file ($HOME/.wininet_cookies), one "url<TAB>name=value" line each. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_LINE 65536

static void store_path(char *path, size_t n)
{
    const char *home = getenv("HOME");
    snprintf(path, n, "%s/.wininet_cookies", home ? home : "/tmp");
}

int InternetSetCookie(const char *url, const char *name, const char *header)
{
    char path[4096], line[MAX_LINE], cookie[MAX_LINE], key[MAX_LINE];
    if (!url || !header)
        return 0;
    /* The cookie is "name=value" followed by attributes such as ";expires=..." that are not kept. */
    if (name)
        snprintf(cookie, sizeof cookie, "%s=%s", name, header);
    else
        snprintf(cookie, sizeof cookie, "%s", header);
    cookie[strcspn(cookie, ";")] = 0;
    if (!strchr(cookie, '='))
        return 0;
    snprintf(key, sizeof key, "%s\t%.*s=", url, (int)(strchr(cookie, '=') - cookie), cookie);

    store_path(path, sizeof path);
    char tmp[4200];
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *out = fopen(tmp, "w");
    if (!out)
        return 0;
    FILE *in = fopen(path, "r");
    if (in) {
        while (fgets(line, sizeof line, in))
            if (strncmp(line, key, strlen(key)) != 0)
                fputs(line, out);
        fclose(in);
    }
    fprintf(out, "%s\t%s\n", url, cookie);
    fclose(out);
    return rename(tmp, path) == 0;
}

int InternetGetCookie(const char *url, const char *name, char *data, int *size)
{
    char path[4096], line[MAX_LINE];
    static char found[MAX_LINE];
    size_t len = 0, urllen;
    if (data && size && *size > 0)
        data[0] = 0;
    if (!url || !size)
        return 0;
    urllen = strlen(url);
    found[0] = 0;
    store_path(path, sizeof path);
    FILE *in = fopen(path, "r");
    if (in) {
        while (fgets(line, sizeof line, in)) {
            line[strcspn(line, "\n")] = 0;
            if (strncmp(line, url, urllen) != 0 || line[urllen] != '\t')
                continue;
            const char *cookie = line + urllen + 1;
            if (name && (strncmp(cookie, name, strlen(name)) != 0 || cookie[strlen(name)] != '='))
                continue;
            if (len + strlen(cookie) + 3 >= sizeof found)
                break;
            len += sprintf(found + len, "%s%s", len ? "; " : "", cookie);
        }
        fclose(in);
    }
    if (len == 0)
        return 0;
    if (!data || (size_t)*size < len + 1) {
        *size = (int)len + 1;
        return 0;
    }
    memcpy(data, found, len + 1);
    *size = (int)len;
    return 1;
}
