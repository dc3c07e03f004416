using System;

namespace Evritra.Portal {
    public class CommandLineParser {
        //"C:\Program Files (x86)\Passware Kit\bin\pwdefUI.exe" /gui
        public static void ParseFileNameArgs(string commandline, out string filename, out string args) {
            filename = commandline;
            args = null;
            try {
                // Quotes are stripped first, so a quoted path containing spaces still splits after
                // the extension.
                string s = commandline.Replace("\"", "").Trim();
                int pos = s.LastIndexOfAny(new char[] { '\\' });
                if (pos == -1) {
                    return;
                }
                int posDot = s.IndexOf('.', pos);
                if (posDot == -1) {
                    return;
                }
                int posSplit = s.IndexOf(' ', posDot);
                if (posSplit == -1) {
                    return;
                }
                filename = s.Substring(0, posSplit);
                args = s.Substring(posSplit + 1);
            } catch {

            }
        }
    }
}
