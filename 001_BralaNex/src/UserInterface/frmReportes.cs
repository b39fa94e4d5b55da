using System.Windows.Forms;

namespace BralaNex.UserInterface
{
    public class frmReportes : Form
    {
        
    }
}
