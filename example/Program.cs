/*
 * Reads the saved settings, optionally replaces one pair of margins or the connection details from
 * exactly four arguments and saves them, then prints every setting. With no arguments it only
 * prints. Any other argument shape prints usage and exits with 1 without saving.
 */
using System;
using System.Globalization;

namespace visitka.Example
{
    // Loads example.cfg beside example.exe, changes a margin or the connection when asked, saves,
    // and prints the settings.
    public class Program
    {
        public static int Main(string[] args)
        {
            using (Config config = new Config())
            {
                config.Load();

                if (args.Length == 4 && args[0] == "margin")
                {
                    // Invariant culture makes "1.5" parse the same under any machine locale. A
                    // malformed number throws before any property is assigned.
                    double left = double.Parse(args[2], CultureInfo.InvariantCulture);
                    double top = double.Parse(args[3], CultureInfo.InvariantCulture);
                    // An unknown margin kind returns before Save, so the file stays as it was
                    // loaded.
                    if (args[1] == "face") { config.FaceLeft = left; config.FaceTop = top; }
                    else if (args[1] == "back") { config.BackLeft = left; config.BackTop = top; }
                    else if (args[1] == "space") { config.SpaceHorz = left; config.SpaceVert = top; }
                    else return Usage();
                    config.Save();
                }
                else if (args.Length == 4 && args[0] == "connection")
                {
                    // Conn is read, edited and assigned back as a whole, so the edits reach config
                    // even if the getter hands out a copy.
                    Config.Connection conn = config.Conn;
                    conn.URL = args[1];
                    conn.UID = args[2];
                    conn.PWD = args[3];
                    config.Conn = conn;
                    config.Save();
                }
                else if (args.Length != 0)
                {
                    return Usage();
                }

                // Invariant formatting prints a dot, such as "face 1.5 2", which is the same form
                // the margin command parses.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "face {0} {1}", config.FaceLeft, config.FaceTop));
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "back {0} {1}", config.BackLeft, config.BackTop));
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "space {0} {1}", config.SpaceHorz, config.SpaceVert));
                Console.WriteLine("connection {0} {1} {2}", config.Conn.URL, config.Conn.UID, config.Conn.PWD);
            }
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: example [margin face|back|space LEFT TOP | connection URL UID PWD]");
            return 1;
        }
    }
}
