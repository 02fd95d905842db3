/* Stand-in for comctl32's ImageList_Draw, which Mono lacks off Windows: the I/O manager's timing page draws each
 * module's tree image into its grid cell through it, between Graphics.GetHdc and ReleaseHdc. Mono's image lists
 * are no comctl32 image lists and its device contexts no Win32 ones, so nothing can be drawn: it answers FALSE
 * (not drawn), as the call does when it fails, and the cell keeps its background. Mapped in by 033's
 * qualelia.dll.config. */
#include <stdint.h>

int32_t ImageList_Draw(void *himl, int32_t i, void *hdcDst, int32_t x, int32_t y, uint32_t fStyle)
{
    (void)himl; (void)i; (void)hdcDst; (void)x; (void)y; (void)fStyle;
    return 0; /* FALSE */
}
