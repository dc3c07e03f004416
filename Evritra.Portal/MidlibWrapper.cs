/*
 * Exposes the native MID_GetPSN export of Midlib.dll to managed code through platform invoke.
 */
namespace Evritra.Portal
{
    public static class MidlibWrapper
    {
        [System.Runtime.InteropServices.DllImport("Midlib.dll", EntryPoint = "MID_GetPSN")]
        public static extern int MID_GetPSN(ref STRINGPARAM StringParam);
    }
}
