using System.Windows.Forms;

namespace BralaNex.UserInterface
{
    public class frmDepartamentos : Form
    {
        
    }
}
