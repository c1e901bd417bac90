/*
 * Bundles a TubePrinter object with the string, flag and number values kept alongside it; every
 * property reads or writes its backing field directly, with no validation and no link between
 * fields.
 */
using GarleDor;
using System.Management;

namespace RensaRel
{
    public class TPInfo
    {
        /// <summary>
        /// Stays null until tp is assigned; nothing here opens or reads the printer.
        /// </summary>
        private TubePrinter _tp;
        /// <summary>
        /// Kept apart from _sTPSNPR, so setting one property never updates the other.
        /// </summary>
        private string _sTPSNPR_Show;
        private string _sTPSNPR;
        private string _sFWID;
        private string _sFWVER;
        private string _sPortName;
        /// <summary>
        /// Starts false and changes only when bIsOpen is set; it does not follow the state of _tp.
        /// </summary>
        private bool _bIsOpen;
        private string _sAlias;
        /// <summary>
        /// Unsigned, so it cannot hold a negative value; starts at 0.
        /// </summary>
        private uint _lTPSN;
        private int _iMIDWindowsNumber;

        public TubePrinter tp
        {
            get { return _tp; }
            set { _tp = value; }
        }
        public string sTPSNPR_Show
        {
            get { return _sTPSNPR_Show; }
            set { _sTPSNPR_Show = value; }
        }
        public string sTPSNPR
        {
            get { return _sTPSNPR; }
            set { _sTPSNPR = value; }
        }

        public string sFWID
        {
            get { return _sFWID; }
            set { _sFWID = value; }
        }

        public string sFWVER
        {
            get { return _sFWVER; }
            set { _sFWVER = value; }
        }

        public string sPortName
        {
            get { return _sPortName; }
            set { _sPortName = value; }
        }

        public bool bIsOpen
        {
            get { return _bIsOpen; }
            set { _bIsOpen = value; }
        }

        public string sAlias
        {
            get { return _sAlias; }
            set { _sAlias = value; }
        }

        public uint lTPSN
        {
            get { return _lTPSN; }
            set { _lTPSN = value; }
        }

        public int iMIDWindowsNumber
        {
            get { return _iMIDWindowsNumber; }
            set { _iMIDWindowsNumber = value; }
        }
    }
}
