using System.Windows.Forms;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
    }
}
