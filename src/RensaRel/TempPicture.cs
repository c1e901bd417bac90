/*
 * Holds one image as its file name and Base64-encoded file bytes, with an optional full source
 * path.
 */
namespace RensaRel
{
    public class TempPicture
    {
        public string FileName { get; set; }
        public string Base64 { get; set; }
        public string FullPath { get; set; }

        public TempPicture(string fileName, string base64)
        {
            FileName = fileName;
            Base64 = base64;
        }
    }
}
