/* Stand-in for shlwapi's SHAutoComplete, which Mono lacks off Windows: the client's folder and file
 * boxes (shortcut, open project, data store folders) ask it to complete typed paths. Autocomplete is a
 * feature of the Windows shell's edit controls, which Mono's text boxes are not, so this does nothing
 * and answers S_OK, as the call does when the shell accepts the box. Mapped in by 033's App.config. */
#include <stdint.h>

int32_t SHAutoComplete(void *hwndEdit, uint32_t flags)
{
    (void)hwndEdit;
    (void)flags;
    return 0; /* S_OK */
}
