using System.Drawing;
using System.Windows.Forms;

namespace ProgressDialog
{
    /// <summary>
    /// Small window that shows a message while a longer job runs; the caller shows it with Show()
    /// and closes it with Dispose().
    /// </summary>
    public class ProgressDialog : Form
    {
        public ProgressDialog(string message, Form owner)
        {
            Owner = owner;
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 60);
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
