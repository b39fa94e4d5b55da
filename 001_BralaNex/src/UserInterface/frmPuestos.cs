using System.Windows.Forms;

namespace BralaNex.UserInterface
{
    public class frmPuestos : Form
    {
        public static string iIdRiesgo;
    }
}
