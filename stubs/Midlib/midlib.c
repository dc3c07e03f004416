/* Stand-in for the native Midlib.dll: MID_GetPSN fills the caller's 256-byte buffer with this
   machine's id, read from /etc/machine-id (else the host name). Returns 0, or -1 when no id is found.
   Built by gcc into the portal's output folder as libMidlib.so. */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

typedef struct { char StringParam[256]; } STRINGPARAM;

int MID_GetPSN(STRINGPARAM *param)
{
    FILE *f = fopen("/etc/machine-id", "r");
    param->StringParam[0] = '\0';
    if (f != NULL) {
        if (fgets(param->StringParam, sizeof param->StringParam, f) == NULL)
            param->StringParam[0] = '\0';
        fclose(f);
    }
    if (param->StringParam[0] == '\0')
        gethostname(param->StringParam, sizeof param->StringParam - 1);
    param->StringParam[strcspn(param->StringParam, "\r\n")] = '\0';
    return param->StringParam[0] != '\0' ? 0 : -1;
}
