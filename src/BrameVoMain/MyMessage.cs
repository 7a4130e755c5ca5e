using System.Windows.Forms;

namespace BrameVoMain
{
    public static class MyMessage
    {
        public static DialogResult Show(string message)
        {
            return MessageBox.Show(message, Application.ProductName);
        }
    }
}
