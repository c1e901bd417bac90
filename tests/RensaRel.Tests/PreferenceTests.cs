/*
 * Checks that Preference gives defaults when its JSON file is missing, and that Save writes
 * changes a fresh Preference on the same directory reads back. It also checks that out-of-range,
 * partial, empty and unreadable files fall back to defaults. xUnit builds a new instance for each
 * test, so each test gets its own temporary directory, made in the constructor and deleted in
 * Dispose.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GarleDor;
using Xunit;

namespace RensaRel.Tests
{
    public class PreferenceTests : IDisposable
    {
        /// <summary>
        /// Ends with a separator so that file names can be added by plain string concatenation.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public PreferenceTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void MissingFileGivesDefaults_SavedValuesReadBack()
        {
            Preference p = new Preference(dir);
            Preference_File pf = p.PF;
            // Nothing is on disk yet, so every value here comes from Preference's own defaults, in
            // the order this array lists the fields.
            Assert.Equal(new ushort[] { 0, 0, 2, 1, 1, 2, 1, 200, 3, 4, 1, 3, 9999 }, new[] { pf.iCore, pf.iMaterial, pf.iMTSize, pf.iHCutMethod,
                pf.iDuplMethod, pf.iMultiple, pf.iAlignAL, pf.iSegLength, pf.iCharVSpace, pf.iFontSize, pf.iCharWidth, pf.iCharSpace, pf.iLanguage });
            Assert.Equal(new Size(1400, 991), pf.MainWindowSize);

            pf.iCore = 3; pf.iMTSize = 5; pf.iSegLength = 355; pf.iLanguage = 2;
            pf.MainWindowSize = new Size(800, 600);
            pf.EditorWindowState = FormWindowState.Maximized;
            pf.RecentFiles.Add("/tmp/a.ETB");
            pf.ColumnCheckStates["col_Copies"] = false;
            p.Save();

            // A second Preference over the same directory sees only what Save wrote, not the first
            // object's memory.
            Preference_File r = new Preference(dir).PF;
            Assert.Equal(new ushort[] { 3, 5, 355, 2 }, new[] { r.iCore, r.iMTSize, r.iSegLength, r.iLanguage });
            Assert.Equal(new Size(800, 600), r.MainWindowSize);
            Assert.Equal(FormWindowState.Maximized, r.EditorWindowState);
            Assert.Equal(new[] { "/tmp/a.ETB" }, r.RecentFiles);
            Assert.False(r.ColumnCheckStates["col_Copies"]);
        }

        // iCore above 3 loads as 0, missing keys keep their defaults, an empty file gives the
        // defaults; an unreadable file is deleted.
        [Theory]
        [InlineData("{ \"iCore\": 7, \"iMaterial\": 2 }", 2, true)]
        [InlineData("{ \"iCore\": ", 0, false)]
        [InlineData("", 0, true)]
        public void BadValuesAndFilesGiveDefaults(string sJson, ushort iMaterial, bool bFileKept)
        {
            // The directory starts empty for each case, so this file is the only input the
            // constructor reads.
            File.WriteAllText(dir + "Preference.Json", sJson);
            Preference_File pf = new Preference(dir).PF;
            // iMTSize 2 and iSegLength 200 are the defaults, so they show that keys missing from a
            // partial file were filled in.
            Assert.Equal(new ushort[] { 0, iMaterial, 2, 200 }, new[] { pf.iCore, pf.iMaterial, pf.iMTSize, pf.iSegLength });
            Assert.Equal(bFileKept, File.Exists(dir + "Preference.Json"));
        }
    }
}
