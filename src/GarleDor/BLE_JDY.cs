/*
 * Holds four string values, ID, MAC, RSSI and NAME, each behind a plain get/set property with no
 * validation or conversion.
 */
namespace GarleDor
{
    public class BLE_JDY
    {
        /// <summary>
        /// Each field stays null until its property is set, since nothing in this class assigns it.
        /// </summary>
        private string id;
        private string mac;
        private string rssi;
        private string name;

        public string ID
        {
            get => id;
            set => id = value;
        }

        public string MAC
        {
            get => mac;
            set => mac = value;
        }

        public string RSSI
        {
            get => rssi;
            set => rssi = value;
        }

        public string NAME
        {
            get => name;
            set => name = value;
        }
    }
}
