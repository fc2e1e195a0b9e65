/* Stands in for the Windows common file dialog (comdlg32.dll) that WindowDll imports: no window is
   shown; the host names the chosen file in the environment variable OPEN_FILE_DIALOG_ANSWER, and
   with none named the dialog counts as cancelled. On non-Windows systems .NET marshals the
   CharSet.Auto strings of OpenFileName as UTF-8 char*. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    uint32_t structSize;
    void *dlgOwner, *instance;
    const char *filter;
    char *customFilter;
    uint32_t maxCustFilter, filterIndex;
    char *file;
    uint32_t maxFile;
    char *fileTitle;
    uint32_t maxFileTitle;
    const char *initialDir, *title;
    uint32_t flags;
    uint16_t fileOffset, fileExtension;
    const char *defExt;
    intptr_t custData;
    void *hook;
    const char *templateName;
    void *reservedPtr;
    uint32_t reservedInt, flagsEx;
} OPENFILENAME;

int GetOpenFileName(OPENFILENAME *ofn)
{
    const char *answer = getenv("OPEN_FILE_DIALOG_ANSWER");
    if (answer == NULL || answer[0] == '\0' || ofn->maxFile == 0)
        return 0;
    strncpy(ofn->file, answer, ofn->maxFile - 1);
    ofn->file[ofn->maxFile - 1] = '\0';
    return 1;
}
