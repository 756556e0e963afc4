/* Stand-in for the Windows functions that RenveRen's mail path calls through DllImport("*"):
   PathFileExistsA (shlwapi), strcpy_s and strncpy_s (the C runtime). RenveRen's build compiles it
   to lib*.so beside RenveRen.dll, where .NET looks for the library named "*". */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define STRUNCATE 80
#define _TRUNCATE ((unsigned int)-1)

/* TRUE (1) when the file or folder exists. */
int PathFileExistsA(const char *path)
{
    return path != NULL && access(path, F_OK) == 0;
}

/* A bad argument calls the C runtime's invalid-parameter handler, whose default ends the
   process. */
static void invalid_parameter(char *dest)
{
    if (dest != NULL)
        dest[0] = '\0';
    abort();
}

/* Copies src with its terminator into dest, a buffer of size bytes. */
int strcpy_s(char *dest, unsigned int size, const char *src)
{
    size_t length;
    if (dest == NULL || size == 0 || src == NULL || (length = strlen(src)) >= size)
        invalid_parameter(size == 0 ? NULL : dest);
    memcpy(dest, src, length + 1);
    return 0;
}

/* Copies at most count bytes of src, and a terminator, into dest, a buffer of size bytes. With
   count _TRUNCATE, as much of src as fits is copied and STRUNCATE is returned when not all of it
   did. */
int strncpy_s(char *dest, unsigned int size, const char *src, unsigned int count)
{
    size_t length;
    if (dest == NULL || size == 0 || src == NULL)
        invalid_parameter(size == 0 ? NULL : dest);
    length = strnlen(src, count);
    if (length < size) {
        memcpy(dest, src, length);
        dest[length] = '\0';
        return 0;
    }
    if (count != _TRUNCATE)
        invalid_parameter(dest);
    memcpy(dest, src, size - 1);
    dest[size - 1] = '\0';
    return STRUNCATE;
}
