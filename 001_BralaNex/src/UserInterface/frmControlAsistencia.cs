using System.Windows.Forms;

namespace BralaNex.UserInterface
{
    public class frmControlAsistencia : Form
    {
        public frmControlAsistencia(bool bLicencia, string sTitulo)
        {
        }
    }
}
