using System.Drawing;
using System.Windows.Forms;

namespace BrameVoMain
{
    /// <summary>
    /// Progress of a long capture of the equivalent sampling.
    /// </summary>
    public class LongcapProgress : Form
    {
        private ProgressBar progressBar;
        private Label label;

        public LongcapProgress()
        {
            Text = "LongCap";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(300, 56);
            label = new Label { Location = new Point(8, 6), AutoSize = true };
            progressBar = new ProgressBar { Location = new Point(8, 26), Size = new Size(284, 20) };
            Controls.Add(label);
            Controls.Add(progressBar);
        }

        public void ShowProgress(int elapsedMs, int totalMs)
        {
            progressBar.Maximum = System.Math.Max(1, totalMs);
            progressBar.Value = System.Math.Max(0, System.Math.Min(elapsedMs, progressBar.Maximum));
            label.Text = string.Format("{0:f1} / {1:f1} s", elapsedMs / 1000.0, totalMs / 1000.0);
        }
    }
}
