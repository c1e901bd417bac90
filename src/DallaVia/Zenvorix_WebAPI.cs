/*
 * Resolves a service base address at construction and then posts JSON requests to WebAPI.php under
 * it. The constructor synchronously downloads a bootstrap page and stores the body in sURL. The
 * bootstrap address is one of two built-in addresses, or the sBootURL value from WebAPI.Json in
 * the data folder when that value is set. If the download fails, sURL is empty. The three async
 * void request methods return without sending when sURL is empty or either serial is zero, and
 * they pick the server operation through the fName field. PCMCUCTR and UPDA_TPSTSUM ignore the
 * reply. CHECK_PROG_VER parses the reply and hands it to a callback.
 */
using System;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json;
using System.Windows.Forms;
using GarleDor;

namespace DallaVia
{
    public class Zenvorix_WebAPI
    {
        /// <summary>
        /// Body of the bootstrap download, used verbatim as the prefix of every request. An empty
        /// value makes each request method return before sending.
        /// </summary>
        public string sURL;

        /// <summary>
        /// bServerAtChina selects the second built-in bootstrap address unless the settings file
        /// overrides it. The download runs synchronously, so construction blocks the calling thread
        /// until the request completes or fails.
        /// </summary>
        public Zenvorix_WebAPI(bool bServerAtChina)
        {
            string lURL = "https://service.example/sURL.html";

            if (bServerAtChina)
                lURL = "https://service-cn.example/sURL.html";

            // dat\WebAPI.Json may point the bootstrap at another address; an empty sBootURL keeps the above.
            string sSetting = new SolvaTo.ETB_Path().sdatPath + "WebAPI.Json";
            if (File.Exists(sSetting))
            {
                string sBootURL = (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(sSetting))["sBootURL"];
                if (!string.IsNullOrEmpty(sBootURL)) lURL = sBootURL;
            }


            using (WebClient WC = new WebClient())
            {
                WC.Encoding = Encoding.UTF8;
                try
                {
                    sURL = WC.DownloadString(lURL);
                }
                catch
                {
                    // Any download failure leaves sURL empty, which turns every later request into
                    // a no-op rather than an exception.
                    sURL = "";
                }
            }

        }

        /// <summary>
        /// Posts the PC and MCU serial pair. Because the method is async void, the caller cannot
        /// await it, and the reply and any failure are both discarded.
        /// </summary>
        public async void PCMCUCTR(uint lPCIDSN, uint lMCUIDSN)
        {
            if (sURL.Length == 0) return;
            if (lPCIDSN == 0 || lMCUIDSN == 0) return;

            using (HttpClient Hc = new HttpClient())
            {
                string lURI = sURL + "//WebAPI.php";
                // Serials go out as decimal strings, so 305419896u becomes "305419896". fName
                // tells the server which operation to run.
                string lPostData = JsonConvert.SerializeObject(new
                {
                    sAPIkey = "YOUR_API_KEY",
                    fName = "PCMCUCTR",
                    lPCIDSN = lPCIDSN.ToString(),
                    lMCUIDSN = lMCUIDSN.ToString()
                });

                var lContent = new StringContent(lPostData, Encoding.UTF8, "application/json");

                string sResponse = "";
                try
                {
                    HttpResponseMessage lResponse = await Hc.PostAsync(lURI, lContent);
                    // A non-success status throws here and lands in the empty catch, so failures
                    // are silent.
                    lResponse.EnsureSuccessStatusCode();
                    sResponse = await lResponse.Content.ReadAsStringAsync();

                }
                catch (Exception)
                {

                }
            }
        }

        public async void UPDA_TPSTSUM(uint lPCIDSN, TubePrinter tp)
        {
            if (sURL.Length == 0) return;
            if (tp == null) return;
            if (lPCIDSN == 0 || tp.MCU.lMCUIDSN == 0) return;

            // Refreshes the statistics first, so the TP_S payload serialized below reflects this
            // read.
            tp.Read_Statistics_Summary();

            using (HttpClient Hc = new HttpClient())
            {

                string lURI = sURL + "//WebAPI.php";
                string lPostData = JsonConvert.SerializeObject(new
                {
                    sAPIkey = "YOUR_API_KEY",
                    fName = "UPDA_TPSTSUM",
                    TP_S = tp.TP_Statistics_Summary,
                    lPCIDSN = lPCIDSN.ToString(),
                    lMCUIDSN = tp.MCU.lMCUIDSN.ToString()
                });

                var lContent = new StringContent(lPostData, Encoding.UTF8, "application/json");

                string sResponse = "";
                try
                {
                    HttpResponseMessage lResponse = await Hc.PostAsync(lURI, lContent);
                    lResponse.EnsureSuccessStatusCode();
                    sResponse = await lResponse.Content.ReadAsStringAsync();

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Sends the same serials as UPDA_TPSTSUM plus the firmware id sFWID, and hands the parsed
        /// reply to the optional callback.
        /// </summary>
        public async void CHECK_PROG_VER(uint lPCIDSN, TubePrinter tp, Callback_CHECK_PROG_VER Callback_CHECK_PROG_VER = null)
        {
            if (sURL.Length == 0) return;
            if (tp == null) return;
            if (lPCIDSN == 0 || tp.MCU.lMCUIDSN == 0) return;

            using (HttpClient Hc = new HttpClient())
            {

                string lURI = sURL + @"//WebAPI.php";
                string lPostData = JsonConvert.SerializeObject(new
                {
                    sAPIkey = "YOUR_API_KEY",
                    fName = "CHECK_PROG_VER",
                    lPCIDSN = lPCIDSN.ToString(),
                    lMCUIDSN = tp.MCU.lMCUIDSN.ToString(),
                    sFWID = tp.MCU.sFWID
                });

                var lContent = new StringContent(lPostData, Encoding.UTF8, "application/json");

                string sResponse = "";
                WebAPI_UpdateFW _WebAPI_UpdateFW;
                try
                {
                    HttpResponseMessage lResponse = await Hc.PostAsync(lURI, lContent);
                    lResponse.EnsureSuccessStatusCode();
                    sResponse = await lResponse.Content.ReadAsStringAsync();

                    // A body holding the JSON literal null deserializes to null, which is still
                    // passed on to the callback.
                    _WebAPI_UpdateFW = JsonConvert.DeserializeObject<WebAPI_UpdateFW>(sResponse);

                    Callback_CHECK_PROG_VER?.Invoke(_WebAPI_UpdateFW);
                }
                catch (Exception EX)
                {
                    // Network errors, a non-success status, malformed JSON and exceptions thrown
                    // by the callback itself all end here as a message box.
                    MessageBox.Show(EX.Message);
                }
            }
        }

        /// <summary>
        /// Builds a URL-safe token. The 32 random bytes encode to 44 Base64 characters with one '='
        /// pad; the pad is stripped, leaving 43 characters, and '+' and '/' become '-' and '_'.
        /// </summary>
        private string sGenerateApiKey()
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes).Replace("+", "-").Replace("/", "_").Replace("=", "");
        }
    }
}
