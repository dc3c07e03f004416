/*
 * Enumerations naming resource kinds, such as connection and registration states, an icon and an
 * access URI, and submenu actions.
 */
namespace Evritra.Portal.Models
{
    public enum SpResource
    {
        ConnUnReg = 0,
        UnConnReg = 1,
        UnConnUnReg = 2,
        Icon = 3,
        AccessUri = 4,
    }

    public enum YangtianSubMenuActions
    {
        File = 0,
        Registry = 1,
        ShowVersion = 2,
    }
}
