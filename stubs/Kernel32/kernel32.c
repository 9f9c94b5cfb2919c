/*
 * Stand-in for the two calls of Windows' kernel32.dll that ServerCommonLibrary.Common.TIniFile imports
 * to read and write the settings files (INI files): GetPrivateProfileString and
 * WritePrivateProfileString. Sections and keys are matched without regard to case, as Windows does;
 * the paths come in Windows form, so backslashes are turned into slashes.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The file's text (NUL-terminated, its length in *length), or NULL when it cannot be read. */
static char *read_file(const char *windowsPath, char *path, long *length)
{
    char *text;
    FILE *f;
    strcpy(path, windowsPath);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    if (!(f = fopen(path, "rb")))
        return NULL;
    fseek(f, 0, SEEK_END);
    *length = ftell(f);
    rewind(f);
    text = malloc(*length + 1);
    *length = fread(text, 1, *length, f);
    text[*length] = 0;
    fclose(f);
    return text;
}

/* Whether the text from start to end, without its surrounding blanks, is name (in any case). */
static int same_name(const char *start, const char *end, const char *name)
{
    while (start < end && isspace((unsigned char)*start))
        start++;
    while (end > start && isspace((unsigned char)end[-1]))
        end--;
    return (size_t)(end - start) == strlen(name) && strncasecmp(start, name, end - start) == 0;
}

/*
 * Finds the key in the section. Answers 1 with *keyLine (the line's start) and *lineEnd (its end, before
 * the line break) when the key is there; else 0 with *sectionEnd at the end of the section's last
 * non-blank line (NULL when there is no such section).
 */
static int find_key(char *text, const char *section, const char *key, char **keyLine, char **lineEnd,
                    char **sectionEnd)
{
    int inSection = 0;
    *sectionEnd = NULL;
    for (char *line = text; *line; line = **lineEnd ? *lineEnd + 1 : *lineEnd) {
        char *start = line, *equals;
        *lineEnd = line + strcspn(line, "\n");
        while (start < *lineEnd && isspace((unsigned char)*start))
            start++;
        if (*start == '[') {
            char *close = memchr(start, ']', *lineEnd - start);
            inSection = close && same_name(start + 1, close, section);
        } else if (!inSection || start == *lineEnd)
            continue;
        else if ((equals = memchr(start, '=', *lineEnd - start)) && same_name(start, equals, key)) {
            *keyLine = line;
            return 1;
        }
        if (inSection)
            *sectionEnd = *lineEnd > line && (*lineEnd)[-1] == '\r' ? *lineEnd - 1 : *lineEnd;
    }
    return 0;
}

/* Copies the key's value in the section (or the default where there is none), cut to the buffer's size. */
int GetPrivateProfileString(const char *section, const char *key, const char *def, char *returned, int size,
                            const char *fileName)
{
    char path[strlen(fileName) + 1], *keyLine, *lineEnd, *sectionEnd;
    long length;
    char *text = read_file(fileName, path, &length);
    const char *value = def;
    size_t count;
    if (size <= 0)
        return 0;
    if (text && find_key(text, section, key, &keyLine, &lineEnd, &sectionEnd)) {
        char *start = strchr(keyLine, '=') + 1;
        while (start < lineEnd && isspace((unsigned char)*start))
            start++;
        while (lineEnd > start && isspace((unsigned char)lineEnd[-1]))
            lineEnd--;
        *lineEnd = 0;
        value = start;
    }
    count = strlen(value);
    if (count > (size_t)size - 1)
        count = size - 1;
    memcpy(returned, value, count);
    returned[count] = 0;
    free(text);
    return (int)count;
}

/* Replaces the key's value in the section, or adds the key, or the section and the key; keeps the rest. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *fileName)
{
    char path[strlen(fileName) + 1], *keyLine, *lineEnd, *sectionEnd, *from, *to;
    long length = 0;
    char *text = read_file(fileName, path, &length);
    FILE *f;
    if (!text)
        text = calloc(1, 1);
    if (find_key(text, section, key, &keyLine, &lineEnd, &sectionEnd)) {
        from = keyLine;
        to = lineEnd > keyLine && lineEnd[-1] == '\r' ? lineEnd - 1 : lineEnd;
    } else
        from = to = sectionEnd ? sectionEnd : text + length;
    if (!(f = fopen(path, "wb"))) {
        free(text);
        return 0;
    }
    fwrite(text, 1, from - text, f);
    if (from != to || sectionEnd)
        fprintf(f, "%s%s=%s", from == to ? "\n" : "", key, value);
    else
        fprintf(f, "%s[%s]\n%s=%s\n", length && text[length - 1] != '\n' ? "\n" : "", section, key, value);
    fputs(to, f);
    fclose(f);
    free(text);
    return 1;
}
