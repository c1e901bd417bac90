/*
 * Pairs an array of category names with its matching text data, both exposed through plain
 * get-and-set properties.
 */
namespace RensaRel
{
    public class SpecChar
    {
        string[] sName; //種類   
        public string[] Name
        {
            get { return sName; }
            set { sName = value; }
        }

        string sData; //對應的文字資料
        public string Data
        {
            get { return sData; }
            set { sData = value; }
        }
    }
}
