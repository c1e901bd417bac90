/*
 * Builds folder paths at construction: a Zenvorix folder under roaming application data, created
 * if missing, plus dat and bin under the current directory.
 */
using System.IO;

namespace SolvaTo
{
    public class ETB_Path {
        public ETB_Path()
        {
            sAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Zenvorix";
            if (!Directory.Exists(sAppDataPath)) Directory.CreateDirectory(sAppDataPath);
            // Only sdatPath keeps a trailing backslash, so file names can be appended to it
            // directly.
            sdatPath = System.Environment.CurrentDirectory + "\\dat\\";
            sbinPath = System.Environment.CurrentDirectory + "\\bin";
        }

        public string sAppDataPath { get; set; }
        public  string sdatPath { get; set; } 
        public  string sbinPath { get; set; }
    }
}
