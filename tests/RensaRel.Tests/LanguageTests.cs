using System.IO;
using TellaZo;
using Xunit;

namespace RensaRel.Tests
{
    // The shipped dat/Language.Json must be in the order of Zenvorix_Language's binary search,
    // or keys go missing and get appended with placeholders.
    public class LanguageTests
    {
        [Fact]
        public void EveryShippedKeyIsFoundInEachLanguage()
        {
            ushort iSaved = Zenvorix_Language.iLanguage;
            Zenvorix_Language.Initial(Directory.GetCurrentDirectory() + "\\dat\\");
            try
            {
                for (ushort l = 0; l < Zenvorix_Language.MAX_Language; l++)
                {
                    Zenvorix_Language.iLanguage = l;
                    foreach (LanguageMapping m in Zenvorix_Language.Language)
                        Assert.Equal(m.sLanguage[l], Zenvorix_Language.sLanguageBinarySearch(m.sKey));
                }
            }
            finally { Zenvorix_Language.iLanguage = iSaved; }
        }
    }
}
