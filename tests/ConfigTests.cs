/*
 * xUnit tests that check Config round-trips its settings through the .cfg file beside the test
 * host executable. Loaded writes given XML and then calls Reloaded, which builds a fresh Config
 * and calls Load. xUnit calls Dispose after each test, so the file is deleted before the next test
 * writes its own.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace visitka.Tests
{
    // Every test here writes the .cfg beside the running executable (the test host), so they all
    // stay in this one class and never run in parallel.
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// Lower-casing comes before the replace so that ".EXE" is matched too. For example,
        /// Host.EXE becomes host.cfg in the same folder.
        /// </summary>
        private readonly string mFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
            Path.GetFileName(Application.ExecutablePath).ToLower().Replace(".exe", ".cfg"));

        /// <summary>
        /// Whole and fractional values written with a dot let the first test compare each field
        /// exactly.
        /// </summary>
        private const string Sample =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<config>\n" +
            "  <margin type=\"face\" left=\"1.5\" top=\"2\" />\n" +
            "  <margin type=\"back\" left=\"3\" top=\"4.25\" />\n" +
            "  <margin type=\"space\" left=\"0.5\" top=\"0.75\" />\n" +
            "  <connection url=\"localhost\" uid=\"user\" pwd=\"secret\" />\n</config>\n";

        public void Dispose()
        {
            File.Delete(mFileName);
        }

        private Config Loaded(string xml)
        {
            File.WriteAllText(mFileName, xml);
            return Reloaded();
        }

        private Config Reloaded()
        {
            Config config = new Config();
            config.Load();
            return config;
        }

        [Fact]
        public void LoadReadsTheCfgBesideTheExecutable()
        {
            Config config = Loaded(Sample);
            Assert.Equal(new[] { 1.5, 2, 3, 4.25, 0.5, 0.75 }, new[] { config.FaceLeft, config.FaceTop,
                config.BackLeft, config.BackTop, config.SpaceHorz, config.SpaceVert });
            Assert.Equal("localhost user secret", config.Conn.URL + " " + config.Conn.UID + " " + config.Conn.PWD);
        }

        [Fact]
        public void MarginsAreSavedWithADotAndReadBack()
        {
            // Only the setters run under ru-RU, whose decimal separator is a comma. Save runs
            // after the finally block restores the culture, so the left="2.5" check shows a value
            // set under the comma culture still reaches the file with a dot.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Config config = Loaded(Sample);
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
                config.FaceLeft = 2.5;
                config.FaceTop = 3.5;
                config.BackLeft = 4;
                config.BackTop = 5;
                config.SpaceHorz = 0.25;
                config.SpaceVert = 1.125;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            config.Save();

            Assert.Contains("left=\"2.5\"", File.ReadAllText(mFileName));
            // A new Config reads the file back, so the next assertion checks what was written
            // rather than values held in memory.
            config = Reloaded();
            Assert.Equal(new[] { 2.5, 3.5, 4, 5, 0.25, 1.125 }, new[] { config.FaceLeft, config.FaceTop,
                config.BackLeft, config.BackTop, config.SpaceHorz, config.SpaceVert });
        }

        [Fact]
        public void ConnectionSetThroughTheCopyIsSavedAndReadBack()
        {
            Config config = Loaded(Sample);
            Config.Connection conn = config.Conn;
            conn.URL = "db.local";
            conn.UID = "admin";
            conn.PWD = "new";
            config.Conn = conn;
            // Checking UID before Save shows the setter accepted the edited copy.
            Assert.Equal("admin", config.Conn.UID);
            config.Save();

            config = Reloaded();
            Assert.Equal("db.local admin new", config.Conn.URL + " " + config.Conn.UID + " " + config.Conn.PWD);
        }

        [Fact]
        public void LoadSkipsUnknownElementsAndKeepsTheLastOfARepeat()
        {
            Config config = Loaded("<config>\n" +
                "  <margin type=\"face\" left=\"1\" top=\"1\" />\n" +
                "  <margin type=\"face\" left=\"7\" top=\"8\" />\n" +
                "  <margin type=\"edge\" left=\"9\" top=\"9\" />\n" +
                "  <printer name=\"none\" />\n" +
                "  <connection url=\"first\" uid=\"a\" pwd=\"b\" />\n" +
                "  <connection url=\"last\" uid=\"c\" pwd=\"d\" />\n</config>\n");

            // The second face margin wins, so 7 and 8 replace 1 and 1. The unknown edge type and
            // the printer element do not stop the load. Back and space stay at 0, which shows edge
            // was not stored in either of them.
            Assert.Equal(7, config.FaceLeft);
            Assert.Equal(8, config.FaceTop);
            Assert.Equal(0, config.BackLeft);
            Assert.Equal(0, config.SpaceHorz);
            Assert.Equal("last c d", config.Conn.URL + " " + config.Conn.UID + " " + config.Conn.PWD);
        }
    }
}
