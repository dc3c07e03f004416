using System;

namespace Evritra.Portal {
    public class CommandLineParser {
        //"C:\Program Files (x86)\Passware Kit\bin\pwdefUI.exe" /gui
        public static void ParseFileNameArgs(string commandline, out string filename, out string args) {
            filename = commandline;
            args = null;
            try {
                // A quoted file name ends at its closing quote, and the arguments keep their own
                // quotes.
                string s = commandline.Trim();
                if (s.StartsWith("\"")) {
                    int posQuote = s.IndexOf('"', 1);
                    if (posQuote == -1) {
                        return;
                    }
                    filename = s.Substring(1, posQuote - 1);
                    args = s.Substring(posQuote + 1).Trim();
                    return;
                }
                int pos = s.IndexOf('\\');
                if (pos == -1) {
                    return;
                }
                // Otherwise the file name ends at the first space after a backslash part with an
                // extension, so a backslash path among the arguments is not part of it.
                int posSplit = s.IndexOf(' ', pos);
                while (posSplit != -1 && s.LastIndexOf('.', posSplit) < s.LastIndexOf('\\', posSplit)) {
                    posSplit = s.IndexOf(' ', posSplit + 1);
                }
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
