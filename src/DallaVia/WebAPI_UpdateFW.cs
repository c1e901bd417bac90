/*
 * Carries two matching groups of string settings, each holding a version, an MDB5 value and a URL.
 */
namespace DallaVia
{
    public class WebAPI_UpdateFW
    {
        public string FWDB_sFirmwareVer { get; set; }
        public string FWDB_sMDB5 { get; set; }
        public string FWDB_sURL { get; set; }
        /// <summary>
        /// Mirrors the FWDB group above, for BMPDB.
        /// </summary>
        public string BMPDB_sFirmwareVer { get; set; }
        public string BMPDB_sMDB5 { get; set; }
        public string BMPDB_sURL { get; set; }
    }
}
