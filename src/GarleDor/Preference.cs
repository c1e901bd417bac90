/*
 * Keeps user settings in a Preference_File whose field initializers supply every default. The
 * constructor loads Preference.Json when it exists. An unreadable file is deleted and replaced by
 * defaults in memory, and Save later rewrites the whole file as indented JSON. Only iCore and
 * iMaterial check their values; the other properties keep whatever they are given.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;

namespace GarleDor
{
    /// <summary>
    /// Loads and saves Preference_File as JSON. When sPath lies under the roaming RensaRel folder,
    /// the file sits three directories above sPath.
    /// </summary>
    public class Preference
    {
        /// <summary>
        /// Built by plain concatenation, so sPath must end with a separator, and in the roaming
        /// case the ..\ segments stay unresolved in the string.
        /// </summary>
        public string sPreferenceJson;
        public Preference_File PF;

        /// <summary>
        /// The roaming-folder test is a case-sensitive substring match anywhere in sPath.
        /// </summary>
        public Preference(string sPath)
        {
            if (sPath.Contains(
                @"AppData\Roaming\Zenvorix\Program Files\RensaRel"))
                sPreferenceJson = sPath + @"..\..\..\Preference.Json";
            else
                sPreferenceJson = sPath + @"Preference.Json";
            if (File.Exists(sPreferenceJson))
            {
                StreamReader reader = null;
                try
                {
                    reader = new StreamReader(sPreferenceJson);
                    string json = reader.ReadToEnd();
                    reader.Close();
                    // Json.NET keeps the field initializers for any key missing from the file, so
                    // a file missing newer keys loads them as defaults.
                    // An empty file deserializes to null and gives the defaults.
                    PF = JsonConvert.DeserializeObject<Preference_File>(json) ?? new Preference_File();
                }
                catch (Exception)
                {
                    // The reader is closed first so its handle no longer holds the file open when
                    // the file is deleted.
                    reader?.Close();
                    // The corrupt file is removed so the defaults apply now and the next Save
                    // writes a fresh file. A failed delete is ignored.
                    try { File.Delete(sPreferenceJson); } catch { }
                    try { PF = new Preference_File(); } catch { }
                }
            }
            else
            {
                PF = new Preference_File();
            }
        }

        /// <summary>
        /// Rewrites the whole file from PF. FileMode.Create truncates before serializing, so a
        /// throw during serialization leaves the file empty, and a failure to open the file
        /// propagates to the caller.
        /// </summary>
        public void Save()
        {
            FileStream FSPreference = null;
            FSPreference = new FileStream(sPreferenceJson, FileMode.Create, FileAccess.Write);
            StreamWriter SWPreference = new StreamWriter(FSPreference, Encoding.UTF8);
            try
            {
                string SPreference = JsonConvert.SerializeObject(PF, Formatting.Indented);
                // WriteLine appends a line break after the JSON, and Encoding.UTF8 makes the
                // writer emit a byte order mark, which StreamReader recognizes on load.
                SWPreference.WriteLine(SPreference);
            }
            finally
            {
                SWPreference.Close();
                FSPreference.Close();
            }
        }
    }

    public class Preference_File
    {
        private ushort _iCore = 0;
        public ushort iCore
        {
            get { return _iCore; }
            set
            {
                // A ushort is never negative, so only the upper bound matters, and an out-of-range
                // value becomes 0 rather than 3, so 5 is stored as 0. Json.NET loads through this
                // setter, so a bad value in the file also loads as 0.
                if ((value >= 0) && (value <= 3))
                    _iCore = value;
                else
                    _iCore = 0;
            }
        }

        private ushort _iMaterial = 0;
        public ushort iMaterial
        {
            get { return _iMaterial; }
            set
            {
                // Same rule as iCore: 0 to 3 is kept and anything else is stored as 0.
                if ((value >= 0) && (value <= 3))
                    _iMaterial = value;
                else
                    _iMaterial = 0;
            }
        }
        private ushort _iMTSize = 2;
        public ushort iMTSize
        {
            get { return _iMTSize; }
            // Neither this setter nor the plain setters below check a range, so any ushort from
            // the file is kept.
            set { _iMTSize = value; }
        }
        private ushort _iHCutMethod = 1;
        public ushort iHCutMethod
        {
            get { return _iHCutMethod; }
            set { _iHCutMethod = value; }
        }
        private ushort _iDuplMethod = 1;
        public ushort iDuplMethod
        {
            get { return _iDuplMethod; }
            set { _iDuplMethod = value; }
        }
        private ushort _iCS69 = 0;
        public ushort iCS69
        {
            get { return _iCS69; }
            set { _iCS69 = value; }
        }
        private ushort _iCSIJ = 0;
        public ushort iCSIJ
        {
            get { return _iCSIJ; }
            set { _iCSIJ = value; }
        }
        private ushort _iMultiple = 2;
        public ushort iMultiple
        {
            get { return _iMultiple; }
            set { _iMultiple = value; }
        }
        private ushort _iAlignAL = 1;
        public ushort iAlignAL
        {
            get { return _iAlignAL; }
            set { _iAlignAL = value; }
        }

        private Dictionary<string, bool> _columnCheckStates = new Dictionary<string, bool>();

        public Dictionary<string, bool> ColumnCheckStates
        {
            get { return _columnCheckStates; }
            set { _columnCheckStates = value; }
        }

        private List<string> _recentFiles = new List<string>(); // 최근 파일 경로 저장

        public List<string> RecentFiles
        {
            get { return _recentFiles; }
            set { _recentFiles = value; }
        }

        /// <summary>
        /// Saved and loaded in list order, like RecentFiles.
        /// </summary>
        private List<string> _recentPictures = new List<string>();

        public List<string> RecentPictures
        {
            get { return _recentPictures; }
            set { _recentPictures = value; }
        }

        private ushort _iSegLength = 200;
        public ushort iSegLength
        {
            get { return _iSegLength; }
            set { _iSegLength = value; }
        }
        private ushort _iCharVSpace = 3;
        public ushort iCharVSpace
        {
            get { return _iCharVSpace; }
            set { _iCharVSpace = value; }
        }
        private ushort _iFontSize = 4;
        public ushort iFontSize
        {
            get { return _iFontSize; }
            set { _iFontSize = value; }
        }
        private ushort _iCharWidth = 1;
        public ushort iCharWidth
        {
            get { return _iCharWidth; }
            set { _iCharWidth = value; }
        }
        private ushort _iCharSpace = 3;
        public ushort iCharSpace
        {
            get { return _iCharSpace; }
            set { _iCharSpace = value; }
        }
        private ushort _iLanguage = 9999;
        public ushort iLanguage
        {
            get { return _iLanguage; }
            set { _iLanguage = value; }
        }


        private Size _MainWindowSize = new Size(1400, 991);
        public Size MainWindowSize
        {
            get { return _MainWindowSize; }
            set { _MainWindowSize = value; }
        }

        /// <summary>
        /// Json.NET writes enums as numbers by default, so the saved value is the FormWindowState
        /// integer, with Maximized stored as 2.
        /// </summary>
        private FormWindowState _MainWindowState = FormWindowState.Normal;
        public FormWindowState MainWindowState
        {
            get { return _MainWindowState; }
            set { _MainWindowState = value; }
        }


        /// <summary>
        /// Used as is when the loaded file has no EditorWindowSize key.
        /// </summary>
        private Size _EditorWindowSize = new Size(1070, 630);
        public Size EditorWindowSize
        {
            get { return _EditorWindowSize; }
            set { _EditorWindowSize = value; }
        }

        private FormWindowState _EditorWindowState = FormWindowState.Normal;
        public FormWindowState EditorWindowState
        {
            get { return _EditorWindowState; }
            set { _EditorWindowState = value; }
        }
    }
}
