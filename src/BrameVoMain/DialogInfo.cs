using System.Drawing;
using System.Windows.Forms;

namespace BrameVoMain
{
    /// <summary>
    /// Shows a multi-line text.
    /// </summary>
    public class DialogInfo : Form
    {
        public DialogInfo(string text)
        {
            Text = "Info";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 300);
            MinimizeBox = false;
            var close = new Button { Text = "閉じる", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var box = new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9f), Text = text
            };
            Controls.Add(box);
            Controls.Add(close);
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
