using System;
using System.IO;
using Newtonsoft.Json;
using TellaZo;
using Xunit;

namespace RensaRel.Tests
{
    public class LanguageTests
    {
        // On a copy of the shipped dat/Language.Json: sLang finds every key in each language (the
        // file must be in the order of the binary search, or keys get appended with placeholders);
        // an unknown key comes back as is and is written into the file, which stays sorted.
        [Fact]
        public void ShippedKeysFoundInEachLanguage_UnknownKeyWrittenBackSorted()
        {
            string sShipped = Directory.GetCurrentDirectory() + "\\dat\\";
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.Copy(sShipped + "Language.Json", dir + "Language.Json");
            ushort iSaved = Zenvorix_Language.iLanguage;
            Zenvorix_Language.Initial(dir);
            try
            {
                LanguageMapping[] shipped = Zenvorix_Language.Language;
                for (ushort l = 0; l < Zenvorix_Language.MAX_Language; l++)
                {
                    Zenvorix_Language.iLanguage = l;
                    foreach (LanguageMapping m in shipped)
                        Assert.Equal(m.sLanguage[l], Zenvorix_Language.sLang(m.sKey));
                }

                string sKey = "FontSizeRange_Test";
                Assert.Equal(sKey, Zenvorix_Language.sLang(sKey));
                Assert.Equal("En_" + sKey, Zenvorix_Language.sLang(sKey));
                LanguageMapping[] file = JsonConvert.DeserializeObject<LanguageMapping[]>(File.ReadAllText(dir + "Language.Json"));
                Assert.Equal(shipped.Length + 1, file.Length);
                for (int i = 1; i < file.Length; i++) Assert.True(file[i - 1].sKey.CompareTo(file[i].sKey) < 0, file[i].sKey);
                Assert.Equal(new[] { "繁" + sKey, "简" + sKey, "En_" + sKey }, Array.Find(file, m => m.sKey == sKey).sLanguage);
            }
            finally
            {
                Zenvorix_Language.Initial(sShipped);
                Zenvorix_Language.iLanguage = iSaved;
                Directory.Delete(dir, true);
            }
        }
    }
}
