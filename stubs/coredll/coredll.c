/*
 * Stand-in for coredll.dll, the Windows CE shell, built as libcoredll.so: Mono loads it for
 * "coredll.dll". Only SHGetFileInfo, which gives every path a blank icon: 16 by 16 with
 * SHGFI_SmallIcon, 32 by 32 otherwise. Under Mono an HICON is a libgdiplus bitmap.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stddef.h>

#define SHGFI_SmallIcon 0x1
#define PixelFormat32bppARGB 0x26200A

typedef struct
{
    void *hIcon;
    void *iIcon;
    uint32_t dwAttributes;
} SHFILEINFO;

typedef int (*CreateBitmapFromScan0)(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);

void *SHGetFileInfo(const char *pszPath, uint32_t dwFileAttributes, SHFILEINFO *psfi, uint32_t cbFileInfo, uint32_t uFlags)
{
    static CreateBitmapFromScan0 create;
    int side = (uFlags & SHGFI_SmallIcon) ? 16 : 32;

    if (create == NULL)
    {
        void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
        if (gdiplus == NULL)
            return NULL;
        create = (CreateBitmapFromScan0)dlsym(gdiplus, "GdipCreateBitmapFromScan0");
        if (create == NULL)
            return NULL;
    }
    /* With no pixels given, the bitmap starts transparent: a blank icon. */
    psfi->hIcon = NULL;
    if (create(side, side, 0, PixelFormat32bppARGB, NULL, &psfi->hIcon) != 0)
        return NULL;
    return psfi->hIcon;
}
