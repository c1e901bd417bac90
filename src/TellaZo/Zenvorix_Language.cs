/*
 * Loads a JSON array of key-to-translations records and returns the translation for the current
 * language index on lookup. Initial must run first: it reads the file, picks a column from the
 * current culture, and exits the process if the file is missing or unreadable. sLang finds keys by
 * binary search over the sorted array. An unknown key gets a placeholder record, and the array is
 * re-sorted and the whole file rewritten.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Management;
using Newtonsoft.Json;

namespace TellaZo
{
    public static class Zenvorix_Language
    {
        static string sLangPath = "";
        /// <summary>
        /// Before Initial(string) runs, this resolves to Language.Json relative to the current
        /// directory.
        /// </summary>
        static string sLanguageJson = sLangPath + "Language.Json";
        public static int MAX_Language = 3;
        public static UInt16 iLanguage = 0;
        public static LanguageMapping[] Language = new LanguageMapping[MAX_Language];


        public static void Initial(string sPath)
        {
            sLangPath = sPath;
            // Rebuilt here because the field initializer ran with the empty path.
            sLanguageJson = sLangPath + "Language.Json";
            Initial();
        }
        public static void Initial()
        {
            if (File.Exists(sLanguageJson))
            {
                StreamReader objReader = null;
                try
                {
                    objReader = new StreamReader(sLanguageJson);
                    string sLine = objReader.ReadToEnd();
                    objReader.Close();

                    Language = JsonConvert.DeserializeObject<LanguageMapping[]>(sLine);

                    // Any other culture leaves iLanguage unchanged, so it stays 0 by default and
                    // column 2 is never picked here.
                    if (System.Globalization.CultureInfo.CurrentCulture.Name.ToUpper() == "ZH-TW") iLanguage = 0;
                    if (System.Globalization.CultureInfo.CurrentCulture.Name.ToUpper() == "ZH-CN") iLanguage = 1;
                }
                catch (Exception e)
                {
                    MessageBox.Show(sLanguageJson + " 讀取錯誤 或" + Environment.NewLine + Environment.NewLine + e.Message);
                    Environment.Exit(0);
                }
            }
            else
            {
                MessageBox.Show(sLanguageJson + " 檔案不存在");
                Environment.Exit(0);
            }
        }

        public static string sLang(string target)
        {
            string sLanguage = sLanguageBinarySearch(target);
            if (sLanguage == null)
            {
                // Appends one record whose three texts carry a per-column prefix, so untranslated
                // keys are easy to spot in the JSON.
                Array.Resize(ref Language, Language.Length + 1);
                Language[Language.Length - 1] = new LanguageMapping();
                Language[Language.Length - 1].sLanguage = new string[MAX_Language];
                Language[Language.Length - 1].sKey = target;
                Language[Language.Length - 1].sLanguage[0] = "繁" + target;
                Language[Language.Length - 1].sLanguage[1] = "简" + target;
                Language[Language.Length - 1].sLanguage[2] = "En_" + target;

                // Sorts with the same CompareTo the binary search uses, which the search relies
                // on.
                Array.Sort(Language, delegate (LanguageMapping x, LanguageMapping y)
                {
                    return x.sKey.CompareTo(y.sKey);
                });

                // Every new key rewrites the full file, so it accumulates each key requested at
                // runtime.
                string sJson = JsonConvert.SerializeObject(Language, Formatting.Indented);
                StreamWriter file = new StreamWriter(sLanguageJson);
                file.WriteLine(sJson);
                file.Close();

                // The first request for a new key returns the bare key, not the prefixed
                // placeholder.
                return target;
            }
            else return sLanguage;
        }
        public static string sLanguageBinarySearch(string target)
        {
            // Narrows lo..hi and returns early on an exact match; otherwise the remaining slot lo
            // is checked. Example: with keys A, B, C, searching B gives lo 0, hi 2, mid 1, a hit.
            int lo = 0, hi = Language.Length - 1;
            if (hi < 0) return null;

            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (Language[mid].sKey.CompareTo(target) > 0)
                {
                    hi = mid - 1;
                }
                else if (Language[mid].sKey.CompareTo(target) < 0)
                {
                    lo = mid + 1;
                }
                else
                {
                    // Each record's sLanguage needs at least iLanguage+1 entries.
                    return Language[mid].sLanguage[iLanguage];
                }
            }
            if (Language[lo].sKey == target) return Language[lo].sLanguage[iLanguage]; else return null;
        }
    }


    /// <summary>
    /// One JSON record: the lookup key plus texts indexed by column, with 0 used for ZH-TW and 1
    /// for ZH-CN.
    /// </summary>
    public class LanguageMapping
    {
        public string sKey { get; set; }
        public string[] sLanguage { get; set; }
    }
}
