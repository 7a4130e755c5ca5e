using System.Windows.Forms;

namespace BrameVoMain
{
    public class FormInProgressCapture : Form
    {
    }
}
