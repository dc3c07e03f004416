/*
 * Numbered root hives, counting up from HKEY_CLASSES_ROOT at zero.
 */
namespace Evritra.Portal.Settings
{
    public enum RegistryRootType : int
    {
        HKEY_CLASSES_ROOT = 0,
        HKEY_CURRENT_USER,
        HKEY_LOCAL_MACHINE,
        HKEY_USERS,
        HKEY_CURRENT_CONFIG,
    }
}
