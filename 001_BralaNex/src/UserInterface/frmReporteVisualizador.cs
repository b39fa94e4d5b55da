using System.Windows.Forms;

namespace BralaNex.UserInterface
{
    public class frmReporteVisualizador : Form
    {
        public static System.Data.DataTable dtRecibos;
    }
}
