/*
 * Resolves a Windows shortcut file to its target path through the Shell link COM object. The file
 * is loaded via `IPersistFile`, then `IShellLinkW.GetPath` writes the target into a buffer of
 * `MAX_PATH` characters.
 */
using System.Text;
using System.Runtime.InteropServices.ComTypes;

namespace Evritra.Portal
{
    /// <summary>
    /// 扩展ShellLinkBase类的功能实现
    /// </summary>
    public class ShellLinkEx
    {
        private const int MAX_PATH = 260;

        public static string ResolveShortcut(string filename)
        {
            ShellLink link = new ShellLink();
            ((IPersistFile)link).Load(filename, 0);
            // 获取Shell的默认路径    

            StringBuilder sb = new StringBuilder(MAX_PATH);
            WIN32_FIND_DATAW wfd = new WIN32_FIND_DATAW();
            ((IShellLinkW)link).GetPath(sb, sb.Capacity, out wfd, 0);
            // Returns whatever `GetPath` wrote into the buffer, which is an empty string if it
            // wrote nothing.
            return sb.ToString();
        }
    }
}
