/*
 * Holds a frm_TP_Editor form reference and three integer indexes, each exposed through a plain
 * read/write property with no checks.
 */
namespace RensaRel
{
    public class MDIEditor
    {
        private frm_TP_Editor mdi_form;
        /// <summary>
        /// These ints start at 0, and the setters accept any value, negatives included.
        /// </summary>
        private int mdiIndex;
        private int TPSelected;
        private int ToolStripItemIndex;


        #region public_methods
        public frm_TP_Editor mdi
        {
            get { return mdi_form; }
            set { mdi_form = value; }
        }

        public int imdiIndex
        {
            get { return mdiIndex; }
            set { mdiIndex = value; }
        }
        public int iTPSelected
        {
            get { return TPSelected; }
            set { TPSelected = value; }
        }

        public int iToolStripItemIndex
        {
            get { return ToolStripItemIndex; }
            set { ToolStripItemIndex = value; }
        }
        #endregion

    }//class
}
