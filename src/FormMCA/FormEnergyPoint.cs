using System.Drawing;
using System.Windows.Forms;
using BrameVoHdr;

namespace FormMCA
{
    /// <summary>
    /// Asks for the energy (keV) and the label of an energy point at the cursor of an MCA window.
    /// </summary>
    public class FormEnergyPoint : Form
    {
        public double keV;
        public string comment = "";

        private TextBox textBoxKeV;
        private TextBox textBoxComment;

        public FormEnergyPoint()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(240, 100);
            textBoxKeV = new TextBox { Location = new Point(70, 10), Width = 160 };
            textBoxComment = new TextBox { Location = new Point(70, 38), Width = 160 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(74, 68) };
            var cancel = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, Location = new Point(155, 68) };
            Controls.AddRange(new Control[] {
                new Label { Text = "keV", Location = new Point(8, 13), AutoSize = true }, textBoxKeV,
                new Label { Text = "ラベル", Location = new Point(8, 41), AutoSize = true }, textBoxComment, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) =>
            {
                keV = BrameVo.atof(textBoxKeV.Text);
                comment = textBoxComment.Text;
            };
        }
    }
}
