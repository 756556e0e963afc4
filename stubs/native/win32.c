/* Stand-in for the two Windows functions that RenveRen's mail path calls through DllImport("*"):
   PathFileExistsA (shlwapi) and strcpy_s (the C runtime). RenveRen's build compiles it to lib*.so
   beside RenveRen.dll, where .NET looks for the library named "*". */
#include <errno.h>
#include <string.h>
#include <unistd.h>

/* TRUE (1) when the file or folder exists. */
int PathFileExistsA(const char *path)
{
    return path != NULL && access(path, F_OK) == 0;
}

/* Copies src with its terminator into dest, a buffer of size bytes. When it does not fit, dest
   becomes "" and ERANGE is returned. */
int strcpy_s(char *dest, unsigned int size, const char *src)
{
    size_t length;
    if (dest == NULL || size == 0)
        return EINVAL;
    if (src == NULL) {
        dest[0] = '\0';
        return EINVAL;
    }
    length = strlen(src);
    if (length >= size) {
        dest[0] = '\0';
        return ERANGE;
    }
    memcpy(dest, src, length + 1);
    return 0;
}
